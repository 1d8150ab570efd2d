/*
 * Drives a spinner by stepping a gradient of alphas around the sprite ring every stepTime seconds
 * of unscaled real time. A subTime of -100 means stopped.
 */
using UnityEngine;

public class LoadingAnimator : MonoBehaviour
{
    public UISprite[] lines;
    private float minAlpha = 0.1f;
    private float stepTime = 0.1f;
    private int counter;
    private float deltaAlpha;

    private float subTime = -100;

    public void StartAnimation()
    {
        // With 4 lines and minAlpha 0.1, deltaAlpha is 0.225, giving alphas 0.325, 0.55, 0.775 and
        // 1.0.
        deltaAlpha = (1 - minAlpha) / lines.Length;
        for (int i = 0; i < lines.Length; ++i)
        {
            lines[i].alpha = 1;
        }

        UpdateAnimation();
        
        subTime = Time.realtimeSinceStartup;
    }

    public void StopAnimation()
    {
        subTime = -100;
    }

    public void Update()
    {
        if (subTime > -100 && Time.realtimeSinceStartup - subTime > stepTime)
        {
            UpdateAnimation();
            subTime = Time.realtimeSinceStartup;
        }
    }

    private void UpdateAnimation()
    {
        // Each call shifts the gradient start by one index, so the fully opaque line moves one
        // sprite forward per step.
        for (int i = 0; i < lines.Length; ++i)
            lines[(counter + i) % lines.Length].alpha = minAlpha + (i + 1) * deltaAlpha;
        ++counter;
    }
}
