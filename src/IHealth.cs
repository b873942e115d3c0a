/*
 * Base health component whose events and values Health and EnemyHealth share; its virtual methods
 * do nothing here, so a bare instance ignores damage. The subclasses invoke DamageEvent with the
 * amount before subtracting it, and DeadEvent once health reaches zero. Positive damage to a
 * living object is the only input they act on. Reset in the subclasses restores CurrentHealth from
 * MaxHealth.
 */
using UnityEngine;
using UnityEngine.Events;

public class IHealth : MonoBehaviour
{
    /// <summary>
    /// Event which gets called when this object dies.
    /// </summary>
    public UnityEvent DeadEvent;

    /// <summary>
    /// UnityEvent wrapping an float.
    /// </summary>
    [System.Serializable]
    public class UnityFloatEvent : UnityEvent<float> { }
    /// <summary>
    /// FloatEvent which gets called whenever this enemy receives damage.
    /// </summary>
    [SerializeField]
    public UnityFloatEvent DamageEvent;

    /// <summary>
    /// Max health of the enemy.
    /// </summary>
    public float MaxHealth = 50.0f;
    /// <summary>
    /// Current health of the enemy.
    /// </summary>
    public float CurrentHealth = 50.0f;


    /// <summary>
    /// Method called by child.
    /// </summary>
    /// <param name="damage">Damage this object receives</param>
    public virtual void TakeDamage(float damage) { }

    /// <summary>
    /// Method called by child. 
    /// </summary>
    /// <param name="damage">Damage this object receives.</param>
    /// <param name="dir">Direction this objects receives damage from.</param>
    public virtual void TakeDamage(float damage, Vector3 dir) { }

    /// <summary>
    /// Method called by child.
    /// </summary>
    public virtual void Reset() { }
}
