using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Changes the name of the character.
/// </summary>
public class ChangeName : MonoBehaviour
{
    /// <summary>The names of the available characters</summary>
    public string[] Names;

    /// <summary>Text colors for each name.</summary>
    public Color[] Colors;

    /// <summary>Background colors for each text & name.</summary>
    public Color[] BColors;

    /// <summary>Index for the currently selected name/color.</summary>
    private int _currentIndex;

    /// <summary>Text that displays the char. name.</summary>
    public Text CharText;

    /// <summary>Background image for the name.</summary>
    public Image Background;

    /// <summary>
    /// Called when R1 on the controller is pressed.
    /// </summary>
    public void ActivateR1()
    {
        if (_currentIndex - 1 < 0)
        {
            CharText.text = Names[Names.Count() - 1];
            CharText.color = Colors[Colors.Count() - 1];
            Background.color = BColors[Colors.Count() - 1];
        }
        else
        {
            CharText.text = Names[_currentIndex - 1];
            CharText.color = Colors[_currentIndex - 1];
            Background.color = BColors[_currentIndex - 1];
        }

        _currentIndex -= 1;
        if (_currentIndex < 0)
        {
            _currentIndex = Names.Count() - 1;
        }
    }

    /// <summary>
    /// Called when L1 on the controller is pressed.
    /// </summary>
    public void ActivateL1()
    {
        if (_currentIndex + 1 > Names.Count() - 1)
        {
            CharText.text = Names[0];
            CharText.color = Colors[0];
            Background.color = BColors[0];
        }
        else
        {
            CharText.text = Names[_currentIndex + 1];
            CharText.color = Colors[_currentIndex + 1];
            Background.color = BColors[_currentIndex + 1];
        }

        _currentIndex += 1;
        if (_currentIndex > Names.Count() - 1)
        {
            _currentIndex = 0;
        }
    }
}
