/*
 * Fires EnterEvent and ExitEvent when objects with a CharacterMotor enter or leave this trigger,
 * disabling their jump while they are inside. Unless RepeatEvents is set, a counter makes enter
 * fire only for the first arrival and exit only when the last one leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class Interactable : MonoBehaviour {
    public bool RepeatEvents = false;

    public UnityEngine.Events.UnityEvent EnterEvent;
    public UnityEngine.Events.UnityEvent ExitEvent;

    private bool _active = false;
    private int _interactorCount = 0;

    void OnTriggerEnter(Collider other) 
    {
        CharacterMotor targetMotor;
        if (targetMotor = other.GetComponent<CharacterMotor>())
        {
            targetMotor.DisableStatus(CharacterMotor.ControllStatus.CanJump);
            _interactorCount += 1;
            if (RepeatEvents || !_active)
            {
                _active = true;
                EnterEvent.Invoke();
            }
        }
    }
    void OnTriggerExit(Collider other) 
    {
        CharacterMotor targetMotor;
        if (targetMotor = other.GetComponent<CharacterMotor>())
        {
            targetMotor.EnableStatus(CharacterMotor.ControllStatus.CanJump);
            _interactorCount -= 1;
            // With RepeatEvents off, two motors entering and one leaving leaves the count at 1, so
            // no exit fires yet.
            if(RepeatEvents || (_active && _interactorCount == 0))
            {
                _active = false;
                ExitEvent.Invoke();
            }
        }

    }

}
