/*
 * Passes HUD values to their UI widgets: HP and AP set slider values, the name sets a text, and
 * the color goes through ChangeColorPlayerHUD.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the name, color, HP and AP shown in the character HUD
/// </summary>
public class CharHUDManager : MonoBehaviour
{
    public Text PlayerName;
    public ChangeColorPlayerHUD HUDColor;
    public Slider HpSlider;
    public Slider ApSlider;

    string _currentClass;

    public void SetClassNegative(string className)
    {
    }

    public void SetClassPositive(string className)
    {
    }

    public void SetHP(float value)
    {
        HpSlider.value = value;
    }

    public void SetAP(float value)
    {
        ApSlider.value = value;
    }

    public void SetColor(Color color)
    {
        // PlayerColor is stored as well because ChangeColorPlayerHUD reapplies PlayerColor every
        // Update, which would otherwise overwrite the direct ChangeColor call.
        HUDColor.PlayerColor = color;
        HUDColor.ChangeColor(color);
    }

    public void SetName(string playerName)
    {
        PlayerName.text = playerName;
    }
}
