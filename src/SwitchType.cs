/// <summary>
/// The direction SwitchUpDown slides its items.
/// </summary>
public enum SwitchType
{
    Up,
    Down
}
