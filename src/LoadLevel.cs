/*
 * Shows a loading canvas and loads a scene asynchronously in a coroutine, refreshing a slider and
 * a percentage text each frame until the load is done.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadLevel : MonoBehaviour
{

    public GameObject LoadingScreenCanvas;
    public Text LoadingText;
    public Slider LoadingSlider;

    private int _loadProgress;
    // Use this for initialization
    void Start()
    {
        LoadingScreenCanvas.SetActive(false);
    }

    public void Load(string levelName)
    {
        StartCoroutine(StartLoading(levelName));
    }
    public void Exit()
    {
        Application.Quit();
    }
    void UpdateProgress()
    {
        LoadingSlider.value = _loadProgress;
        LoadingText.text = "Loading " + _loadProgress + "%";
    }

    IEnumerator StartLoading(string levelName)
    {
        LoadingScreenCanvas.SetActive(true);
        UpdateProgress();
        var async = Application.LoadLevelAsync(levelName);
        do
        {
            // Converts the 0–1 progress to a whole percentage by truncation, so 0.456 shows as 45.
            _loadProgress = (int)(async.progress * 100);
            UpdateProgress();
            yield return null;
        } while (!async.isDone);
    }

}
