/*
 * Moves a camera along one spline each frame so that it mirrors where a target sits on a second
 * spline. The camera eases toward that spot at a speed shaped by how far away it is, then aims at
 * the target plus an offset. GetPosition computes the eased position, and LateUpdate applies it
 * and turns the camera.
 */
using UnityEngine;

public class CameraDoublePathMovement : MonoBehaviour 
{
	public SplinePath.Path TrackingPath;
	public SplinePath.Path CameraPath;
	public AnimationCurve SpeedCurve; 
	public Vector3 FocusOffsett = Vector3.zero;
	public Transform TargetTransform;
	public float Speed;
	public bool Limit;
	public float MinT = 0;
	public float MaxT;

	public Vector3 GetPosition(Vector3 pos, Vector3 target)
	{
		if(TrackingPath == null || CameraPath == null)
		{
			Debug.LogWarning("Camera path tracking not setup correctly");
			return pos;
		}

		// The target's parameter on the tracking path picks the matching point on the camera path,
		// so both paths are read with the same value.
		var newT = TrackingPath.ClosestPoint(target, Vector3.one);
		if(Limit)
			newT = Mathf.Clamp(newT, MinT, MaxT);
		var dest = CameraPath.Point(newT);
		var diffMagnitude = (dest - pos).magnitude;

		if(diffMagnitude > 0)
		{
			var speedMod = SpeedCurve.Evaluate(diffMagnitude);
			// A curve value of zero or less snaps straight to the destination, and so does a step
			// that would reach or pass it, so the camera never overshoots. Example: Speed 10,
			// curve 0.5 and deltaTime 0.02 give a step of 0.1, so with 0.05 left it returns dest.
			if(speedMod <= 0) return dest;
			if(speedMod * Speed * Time.deltaTime >= diffMagnitude)
				return dest;
			else
				return pos + ((dest - pos).normalized * speedMod * Speed * Time.deltaTime);
		}
		else
		{
			return pos;
		}
	}

	void LateUpdate()
	{
		transform.position = GetPosition(transform.position, TargetTransform.position);
		transform.LookAt(TargetTransform.position + FocusOffsett);
	}
}
