/*
    RPGCharacter.cs
    This class joins the health, lock-on, motor and class classes to provide 
    general behaviors that any given RPGCharacter will need when interacting with the 
    gameworld, such as switching classes, using skills and locking onto targets.
*/
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Connects the character's classes, health, lock-on and motor; switching turns off the current
/// class's GameObject before turning on the next, so a switch never turns on more than the newly
/// selected class.
/// </summary>
public class RPGCharacter : MonoBehaviour
{
    /// <summary>
    /// The RPGClasses this character knows. 
    /// </summary>
    [SerializeField] public // we dont need them to use props since we wont modify these at runtime
        List<RPGClass> EquippedClasses;

    public IHealth Health;
    public LockOn Lock;
    public CharacterMotor CharacterMotor;
    /// <summary>
    /// Current class the character is playing.
    /// </summary>
    public RPGClass ActiveClass { get { return EquippedClasses[_activeClassIndex]; } }

    /// <summary>
    /// Switches the current class to the next one available;
    /// </summary>
    public virtual void SwitchClassPositive()
    {
        // ActiveClass reads the index, so the old class must be turned off before the index moves;
        // an empty EquippedClasses throws here.
        SetClassState(ActiveClass,false);
        _activeClassIndex++;
        // Wraps past the end: with three classes, index 2 becomes 3 and then 0.
        _activeClassIndex %= EquippedClasses.Count; 
        SetClassState(ActiveClass, true);
    }

    /// <summary>
    /// Switches the current class to the previous one available.
    /// </summary>
    public virtual void SwitchClassNegative()
    {
        SetClassState(ActiveClass, false);
        // Adding Count - 1 steps back one while keeping the value non-negative: with three
        // classes, index 0 becomes 2, and 2 % 3 stays 2.
        _activeClassIndex += EquippedClasses.Count - 1;
        _activeClassIndex = _activeClassIndex % EquippedClasses.Count;
        SetClassState(ActiveClass, true);
    }

    public virtual void SetClassState(RPGClass Class, bool state)
    {
        Class.gameObject.SetActive(state);
    }


    public virtual void ActivateSkillB()
    {
        // Guards against a null entry in EquippedClasses; the skill itself is not checked.
        if(ActiveClass != null)
            ActiveClass.ActionB.Activate();
    }

    public virtual void ActivateSkillX()
    {
        if (ActiveClass != null)
            ActiveClass.ActionX.Activate();
    }

    public virtual void ActivateSkillY()
    {
        if (ActiveClass != null)
            ActiveClass.ActionY.Activate();
    }

    public virtual void DeactivateSkillB()
    {
        if (ActiveClass != null)
            ActiveClass.ActionB.Deactivate();
    }

    public virtual void DeactivateSkillX()
    {
        if (ActiveClass != null)
            ActiveClass.ActionX.Deactivate();
    }

    public virtual void DeactivateSkillY()
    {
        if (ActiveClass != null)
            ActiveClass.ActionY.Deactivate();
    }

    public virtual void StartLockOn()
    {
        if (Lock == null) return;

        // The lock is activated before a target is picked.
        Lock.Activate();
        GetNewLockOn();
    }

    public virtual void EndLockOn()
    {
        if (Lock == null) return;

        Lock.Deactivate();
        _hasLockOn = false;
        CharacterMotor.DisableLockOn();
    }

    public virtual void ResetLockOn()
    {
        EndLockOn();
        StartLockOn();
    }

    public virtual void GetNewLockOnLeft(float axis)
    {
        Debug.Log(string.Format("la: {0} , a: {1}", _lastAxisValue, axis));

        // Fires only when the axis rises past 0.9: last 0.5 then 0.95 picks a new target, while
        // holding 0.95 next frame does nothing until it drops below 0.9 again.
        if (axis > 0.9f && _lastAxisValue < 0.9f)
            GetNewLockOn();

        _lastAxisValue = axis;
    }

    public virtual void GetNewLockOn()
    {
        if (Lock == null) return;

        _lockOnTarget = Lock.LockOnTarget();
        // The motor receives the result even when no target was found, so it gets null in that
        // case.
        _hasLockOn = _lockOnTarget != null;

        CharacterMotor.SetLockOn(_lockOnTarget);
    }

    // private attributes
    private Transform _lockOnTarget;

    private bool _hasLockOn;

    /// <summary>
    /// Defaults to 0, so the first equipped class is the active one until a switch.
    /// </summary>
    private int _activeClassIndex;

    private float _lastAxisValue;

}
