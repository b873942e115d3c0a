using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Changes the PlayerColor in the PlayerHUD
/// </summary>
[ExecuteInEditMode]
public class ChangeColorPlayerHUD : MonoBehaviour
{
    public Image[] ListOfComponents;
    public Color PlayerColor;

    // Use this for initialization
    private void Start()
    {
        ChangeColor(PlayerColor);
    }

    public void ChangeColor(Color color)
    {
        foreach (var component in ListOfComponents)
        {
            component.color = color;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        ChangeColor(PlayerColor);
    }
}
