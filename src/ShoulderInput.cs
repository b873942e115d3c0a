/*
 * Each frame, sends ActivateL1 or ActivateR1 to the Switcher's object when player one presses a
 * shoulder button.
 */
using UnityEngine;

public class ShoulderInput : MonoBehaviour
{
    public Component Switcher;

    void Update()
    {
        if (Input.GetButtonDown("L11"))
        {
            Switcher.SendMessage("ActivateL1");
        }

        if (Input.GetButtonDown("R11"))
        {
            Switcher.SendMessage("ActivateR1");
        }
    }

}
