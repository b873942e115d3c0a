using System;
using UnityEngine;

/// <summary>
/// Animate switching options with animations.
/// The character classes change with animations and triggers
/// specified functions based on the callback type
/// </summary>
public class SwitchAnimate : MonoBehaviour
{
    public Animation AnimationComponent;

    // These are the names of animations in the animation component
    public string AnimationNamePositive;
    public string AnimationNameNegative;

    // The speed of each animation
    public float AnimationSpeedPositive = 1;
    public float AnimationSpeedNegative = -1;

    public UnityEngine.Events.UnityEvent CallBackFunctionsPositive;
    public UnityEngine.Events.UnityEvent CallBackFunctionsNegative;

    private CallbackType _currentType;
    private bool _isPlaying;

    /// <summary>
    /// Play the positive animation and let the UnityEvent CallBackFunctionsPositive trigger functions on this
    /// object depending on the type (animate positive)
    /// </summary>
    public void AnimatePositive()
    {
        FinishPrevAnimation();

        SetAnimationSpeed(AnimationSpeedPositive, AnimationNamePositive);
        AnimationComponent.Play(AnimationNamePositive);
        _currentType = CallbackType.Positive;
        _isPlaying = true;
    }

    /// <summary>
    /// Play the negative animation and let the UnityEvent CallBackFunctionsNegative trigger functions on this
    /// object depending on the type (animate negative)
    /// </summary>
    public void AnimateNegative()
    {
        FinishPrevAnimation();

        SetAnimationSpeed(AnimationSpeedNegative, AnimationNameNegative);
        AnimationComponent.Play(AnimationNameNegative);
        _currentType = CallbackType.Negative;
        _isPlaying = true;
    }

    public void SetAnimationSpeed(float speed, string animationName)
    {
        if (speed < 0)
        {
            AnimationComponent[animationName].time = AnimationComponent[animationName].length;
            AnimationComponent[animationName].speed = speed;
        }
        else
        {
            AnimationComponent[animationName].speed = speed;
        }
    }

    /// <summary>
    /// Finishes the previous animation
    /// </summary>
    private void FinishPrevAnimation()
    {
        if (!_isPlaying)
        {
            return;
        }

        AnimationComponent.Stop();
        ResetAnimation();
        DoCallback();
        _isPlaying = false;
    }


    /// <summary>
    /// Resets the animation
    /// </summary>
    private void ResetAnimation()
    {
        AnimationComponent.gameObject.SampleAnimation(AnimationComponent[AnimationNamePositive].clip,
            AnimationSpeedPositive < 0 ? AnimationComponent[AnimationNamePositive].length : 0);
        AnimationComponent.gameObject.SampleAnimation(AnimationComponent[AnimationNameNegative].clip,
            AnimationSpeedNegative < 0 ? AnimationComponent[AnimationNameNegative].length : 0);
    }

    /// <summary>
    /// Checks the type so it can do the designated UnityEvents
    /// </summary>
    private void DoCallback()
    {
        switch (_currentType)
        {
            case CallbackType.Negative:
                CallBackFunctionsNegative.Invoke();
                break;
            case CallbackType.Positive:
                CallBackFunctionsPositive.Invoke();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // Check if it's still playing the animation
        if (!_isPlaying)
        {
            return;
        }

        // Check if we're not playing
        if (AnimationComponent.isPlaying)
        {
            return;
        }

        _isPlaying = false;
        DoCallback();
        ResetAnimation();
    }
}
