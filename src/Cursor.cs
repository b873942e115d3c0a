using UnityEngine;

/// <summary>
/// The cursor object for the UI
/// </summary>
public class Cursor : MonoBehaviour
{
    public Transform FocusObjectContainer;

    // The speed to move
    public float Speed = 5;

    // The speed the cursor will magnetically move
    public float MagneticSpeed = 20;
    private Vector3 _velocity = Vector3.zero; // Zero velocity per default

    private Transform _targetFocusObject;

    private void Update()
    {
        var tr = transform as RectTransform;

        // Check if the player has moved the cursor
        if (_velocity.magnitude > 0.1f)
        {
            // Reset
            _targetFocusObject = null;

            var parentRect = transform.parent as RectTransform;

            // The clamped positions
            var min = new Vector3(parentRect.rect.xMin - tr.rect.xMin, parentRect.rect.yMin - tr.rect.yMin, 0);
            var max = new Vector3(parentRect.rect.xMax - tr.rect.xMax, parentRect.rect.yMax - tr.rect.yMax, 0);

            // The target position of this current update
            tr.localPosition =
                Vector3.Min(Vector3.Max(min, tr.localPosition + _velocity*Time.deltaTime*Speed), max);
        }

        // If the player hasn't moved try to find a button to focus on
        else
        {
            // Calculate target focus object
            if (_targetFocusObject == null)
            {
                // Get the closest button
                var closestLength = float.MaxValue;
                foreach (Transform focusObj in FocusObjectContainer)
                {
                    var distVector = focusObj.localPosition - transform.localPosition;
                    var length = distVector.magnitude;

                    if (length < closestLength)
                    {
                        _targetFocusObject = focusObj;
                        closestLength = length;
                    }
                }
            }

            // Magnetic movement towards target button
            var moveDirection = _targetFocusObject.localPosition - transform.localPosition;
            if (moveDirection.magnitude < MagneticSpeed*Time.deltaTime)
            {
                transform.localPosition = _targetFocusObject.localPosition;
            }
            else
            {
                transform.localPosition += moveDirection.normalized*MagneticSpeed*Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Moves acording to input
    /// </summary>
    /// <param name="value">New velocity</param>
    public void MoveX(float value)
    {
        _velocity.x = value;
    }

    /// <summary>
    /// Moves acording to input
    /// </summary>
    /// <param name="value">New velocity</param>
    public void MoveY(float value)
    {
        _velocity.y = value;
    }
}
