/*
 * Enemy health that tints the renderer's material from MaxLifeColor toward MinLifeColor as health
 * falls, and pushes the rigidbody away on directional hits.
 */
using UnityEngine;

public class EnemyHealth : IHealth
{
    public Color MaxLifeColor;
    public Color MinLifeColor;

    void Start()
    {
        Reset();
    }

    public override void TakeDamage(float damage)
    {
        if (damage <= 0 || (CurrentHealth <= 0))
            return;

        DamageEvent.Invoke(damage);

        CurrentHealth -= damage;

        // With MaxHealth 50 and 25 left, state is 0.5, halfway between the colours; Color.Lerp
        // clamps, so overkill shows MinLifeColor.
        float state = CurrentHealth / MaxHealth;

        // Change color of object
        GetComponent<Renderer>().material.color = Color.Lerp(MinLifeColor, MaxLifeColor, state);

        if (CurrentHealth <= 0)
        {
            DeadEvent.Invoke();
        }
    }

    public override void TakeDamage(float damage, Vector3 dir)
    {
        TakeDamage(damage);

        GetComponent<Rigidbody>().AddForce(dir.normalized * 500);
    }

    public override void Reset()
    {
        CurrentHealth = MaxHealth;
        GetComponent<Renderer>().material.color = MaxLifeColor;
    }
}
