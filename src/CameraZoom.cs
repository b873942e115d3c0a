/*
 * Slides a camera along a fixed local direction by an amount driven by another transform's x
 * position. That amount is clamped, reshaped by a curve and then eased toward at a speed that
 * depends on the remaining distance.
 */
using UnityEngine;

public class CameraZoom : MonoBehaviour 
{
	public Transform PlayerDistance;
	public Transform Camera;
	public Vector3 ZoomVector;
	public float Offsett = 0f;
	public float Scale;
	public AnimationCurve SpeedCurve;
	public AnimationCurve ZoomCurve;
	public float Speed;
	[SerializeField] float _tempZoom = 0;
	public float maxZoom = 5;
	public float minZoom = -1;

	float zoomDistance => maxZoom - minZoom;

	void LateUpdate()
	{
		// Example with minZoom -1 and maxZoom 5: an input of 2 stays 2 after clamping and
		// normalizes to 0.5. The curve's output at 0.5 is then mapped back into the range -1 to 5.
		_tempZoom = Mathf.Clamp((PlayerDistance.position.x + Offsett) * Scale, minZoom, maxZoom);
		// make zoom distance float 0 - 1
		_tempZoom = ((_tempZoom - minZoom) / zoomDistance);
		// fix it to be the normalized _tempZoom
		_tempZoom = ZoomCurve.Evaluate(_tempZoom) * zoomDistance + minZoom;

		var dest = ZoomVector * _tempZoom;
		var diffMagnitude = (dest - Camera.localPosition).magnitude;
		// This uses the same easing rule as the path camera. It snaps when the curve gives zero or
		// less or when one step would reach dest, and otherwise moves one step toward it.
		if(diffMagnitude > 0)
		{
			var speedMod = SpeedCurve.Evaluate(diffMagnitude);
			if(speedMod <= 0) Camera.localPosition = dest;
			else if(speedMod * Speed * Time.deltaTime >= diffMagnitude) Camera.localPosition = dest;
			else Camera.localPosition = Camera.localPosition + ((dest - Camera.localPosition).normalized * speedMod * Speed * Time.deltaTime);
		}
	}
}
