/*
 * Keeps a UI RectTransform over a world object by converting the target's position to screen space
 * with the main camera in every LateUpdate. SetTargetTween starts a move between two transforms,
 * and once it completes the end transform becomes the new Target.
 */
using UnityEngine;

/// <summary>
/// Makes sure that the screen position stays relative to the target.
/// </summary>
public class HUDScreenPosition : MonoBehaviour
{
    public Transform Target;
    public float TweenSpeed = 1f;

    bool _tween = false;
    private Transform _tweenStart, _tweenEnd;
    private float time = 0;

    void LateUpdate()
    {
        var rectTrans = transform as RectTransform;
        if (rectTrans == null)
        {
            return;
        }

        if (_tween)
        {
            // time runs from 0 to 1 at TweenSpeed per second, so with TweenSpeed 2 the tween takes
            // half a second.
            time += Time.deltaTime * TweenSpeed;

            var lerppedPos = Vector3.Lerp(_tweenStart.position, _tweenEnd.position, time);
            rectTrans.position = Camera.main.WorldToScreenPoint(lerppedPos);

            if (time >= 1)
            {
                time = 0;
                _tween = false;  
                
                Target = _tweenEnd; 
            }
        }
        else if (Target != null)
        {
            rectTrans.position = Camera.main.WorldToScreenPoint(Target.position); 
        }
    }

    public void SetTargetTween(Transform from, Transform to)
    {
        _tween = true;
        time = 0;
        _tweenStart = from;
        _tweenEnd = to;
    }
}
