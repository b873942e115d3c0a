/*
 * Snaps to the target's position every physics step; rotation is untouched.
 */
using UnityEngine;

public class followObject : MonoBehaviour {

    public Transform Target;

    void FixedUpdate() {
        if (Target != null) transform.position = Target.position;
    }
}
