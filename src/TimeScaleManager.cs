using UnityEngine;

/// <summary>
/// Owns Time.timeScale: a pause stops time, a scale slows it (slow motion), and the mode speeds the
/// whole game up. The three combine, so ending a slow motion during a pause keeps the game paused.
/// </summary>
public static class TimeScaleManager
{
    public enum TimeMode
    {
        Normal,
        Fast
    }

    private static float scale = 1f;
    private static TimeMode mode = TimeMode.Normal;

    public static bool isPaused { get; private set; }

    public static TimeMode Mode
    {
        get { return mode; }
        set
        {
            mode = value;
            Apply();
        }
    }

    public static void Pause(bool pause)
    {
        isPaused = pause;
        Apply();
    }

    public static void SetScale(float newScale)
    {
        scale = newScale;
        Apply();
    }

    private static void Apply()
    {
        // Fast mode doubles whatever scale is set, slow motion included.
        Time.timeScale = isPaused ? 0f : scale * (mode == TimeMode.Fast ? 2f : 1f);
    }
}
