/*
 * The analogue events InputManager sends to InputListener with their new value.
 */
public enum InputEventAxis
{
    LStickAxisX,
    LStickAxisY,
    RStickAxisX,
    RStickAxisY,
    LTriggerAxis,
    RTriggerAxis,
    DpadHorizontal,
    DPadVertical
}
