using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Positions planes on the left and right edges of the main camera's frustum
/// </summary>
[ExecuteInEditMode]
public class FrustrumPlanes : MonoBehaviour
{

    public Transform LeftPlane;
    public Transform LeftTarget;
    public Transform RightPlane;
    public Transform RightTarget;

    void FixedUpdate()
    {
        var planes = GeometryUtility.CalculateFrustumPlanes(Camera.main);
        // Set left plane
        LeftPlane.position = Vector3.ProjectOnPlane(LeftTarget.position, planes[0].normal) - planes[0].normal * planes[0].distance;
        LeftPlane.rotation = Quaternion.FromToRotation(Vector3.up, planes[0].normal);

        // Set right plane
        RightPlane.position = Vector3.ProjectOnPlane(RightTarget.position, planes[1].normal) - planes[1].normal*planes[1].distance;
        RightPlane.rotation = Quaternion.FromToRotation(Vector3.up, planes[1].normal);
    }
}
