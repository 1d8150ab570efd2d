/*
 * Shows a progress value by setting the foreground sprite's fill amount directly.
 */
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
    public UISlicedSprite background;
    public UIFilledSprite foreground;

    public void SetProgress(float progress)
    {
        foreground.fillAmount = progress;
    }
}
