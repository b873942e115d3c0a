/*
 * Faces the target every frame; in edit mode only when RunInEdit is set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class lookat : MonoBehaviour {

    public bool RunInEdit;
    public Transform target;
    void LateUpdate() {
        if (Application.isPlaying || RunInEdit)
            transform.LookAt(target, Vector3.up);

    }
}
