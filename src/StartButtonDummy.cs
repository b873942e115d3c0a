/*
 * Invokes the configured UnityEvent on each frame player one presses Start.
 */
using UnityEngine;
using UnityEngine.Events;
public class StartButtonDummy : MonoBehaviour {

    public UnityEvent Event;

    void Update()
    {
        if (Input.GetButtonDown("Start1"))
        {
            Event.Invoke();
        }
    }
}
