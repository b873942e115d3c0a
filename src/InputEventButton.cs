/*
 * The button events InputManager sends to InputListener: a press, or a release for the names
 * ending in Up.
 */
public enum InputEventButton
{
    AButton,
    BButton,
    XButton,
    YButton,
    AButtonUp,
    BButtonUp,
    XButtonUp,
    YButtonUp,
    StartButtonUp,
    LbButton,
    LbButtonUp,
    RbButton,
    RbButtonUp,
    LStickButton,
    LStickButtonUp,
    RStickButton,
    RStickButtonUp,
    LTriggerButton,
    LTriggerButtonUp,
    RTriggerButton,
    RTriggerButtonUp
}
