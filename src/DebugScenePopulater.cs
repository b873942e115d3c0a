/*
 * At runtime, builds one level-select button per entry in levelNames by cloning a prefab under
 * this object, and each button asks LoadLevel to load its level. The component runs in edit mode,
 * but Awake only populates while the application is playing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Populates the Scene with a level select button for each level name
/// </summary>
[ExecuteInEditMode]
public class DebugScenePopulater : MonoBehaviour
{
    public LoadLevel LoadingScreen;
    public GameObject ButtonPrefab;
    [SerializeField] private List<string> levelNames;

    private void Populate()
    {
        // The prefab is activated so the clones start active, then hidden again afterwards so only
        // the clones show.
        ButtonPrefab.SetActive(true);
        for (var i = 0; i < levelNames.Count; i++)
        {
            var newButton = Instantiate(ButtonPrefab) as GameObject;
            newButton.transform.SetParent(transform);
            // Copies the loop index so each listener captures its own value instead of the single
            // loop variable shared by all iterations.
            var idx = i;

            // Set the button listener
            newButton.GetComponent<Button>().onClick.RemoveAllListeners();
            newButton.GetComponent<Button>().onClick.AddListener(() => LoadingScreen.Load(levelNames[idx]));

            // Change the text
            newButton.GetComponentInChildren<Text>().text = levelNames[i];
        }
        ButtonPrefab.SetActive(false);
    }

    void Awake()
    {
        if (LoadingScreen == null)
        {
            LoadingScreen = FindObjectOfType<LoadLevel>();
        }

        if (Application.isPlaying)
        {
            Populate();
        }
    }

    void Update()
    {

    }
}
