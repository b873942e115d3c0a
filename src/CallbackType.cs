/// <summary>
/// Which of SwitchAnimate's callbacks to run: after the positive or the negative animation.
/// </summary>
public enum CallbackType
{
    Positive,
    Negative
}
