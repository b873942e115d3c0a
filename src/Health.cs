/*
 * Basic health component: raises DamageEvent with the amount before subtracting it, and DeadEvent
 * once health first drops to zero or below.
 */
using UnityEngine;
using UnityEngine.Events;

public class Health : IHealth
{
    public override void Reset()
    {
        CurrentHealth = MaxHealth;
    }

    public override void TakeDamage(float damage)
    {
        if (damage <= 0 || (CurrentHealth <= 0))
            return;

        DamageEvent.Invoke(damage);

        CurrentHealth -= damage;

        if (CurrentHealth <= 0)
        {
            DeadEvent.Invoke();
        }
    }
}
