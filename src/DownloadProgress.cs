/*
 * Shows a progress bar and a percentage for downloading a set of scene bundles. Once StartProgress
 * has supplied a non-empty list, DownloadManager is polled every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class DownloadProgress : MonoBehaviour
{
    public UISlider progressBar;
    public UILabel progressLabel;
    public GameObject panel;

    private List<string> scenes = new List<string>();

    public void StartProgress(List<string> scenes)
    {
        progressBar.sliderValue = 0;
        progressLabel.text = "0%";
        this.scenes = scenes;
        panel.SetActive(true);
    }

    private void Update()
    {
        if (scenes.Count > 0)
        {
            float value = DownloadManager.Instance.ProgressOfBundles(scenes.ToArray());
            progressBar.sliderValue = value;
            // The fraction is rounded to a whole percent; for example, 0.456 is shown as "46%".
            progressLabel.text = Mathf.RoundToInt(value * 100) + "%";
        }
    }
}
