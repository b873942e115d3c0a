/*
 * Lets you test a listener by hand: pressing Submit sends the configured button event to it as the
 * given player.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputListenerTester : MonoBehaviour
{
    public InputListener ListenerToTest;
    public InputEventButton Id;
    public BaseEventData EventData;
    public int Player = 1;

     void Start ()
    {
    }

    void Update() {
        if (Input.GetButtonDown("Submit")) {
            Debug.Log("Testing inputlistener:");
            ListenerToTest.Execute(Id, Player);

        }
    }
}
