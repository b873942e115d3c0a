using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gets all menus
/// </summary>
public class MenuManager : MonoBehaviour
{
    /// <summary>The menu canvases to display.</summary>
    public List<GameObject> Canvases;

    /// <summary>
    /// Deactivates all canvases but the one defined by index (designed to work with buttons)
    /// </summary>
    /// <param name="index">Index of the menu to change tho</param>
    public void SetCanvas(int index)
    {
        if (index >= Canvases.Count)
        {
            return;
        }

        // Deactivate all canvases
        foreach (var canvas in Canvases)
        {
            canvas.SetActive(false);
        }

        // Activate index
        Canvases[index].SetActive(true);
    }
}
