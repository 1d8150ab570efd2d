using UnityEngine;

/// <summary>
/// A HUD button that draws the eye: while Blink is set its glow pulses.
/// </summary>
public class BlinkButton : MonoBehaviour
{
    public UIWidget glow;
    /// <summary>
    /// Seconds of one pulse.
    /// </summary>
    public float period = 1f;

    private bool blink;

    public bool Blink
    {
        get { return blink; }
        set
        {
            blink = value;
            glow.alpha = 1f;
        }
    }

    void Update()
    {
        if (blink)
        {
            // Down to nothing and back up in each period.
            glow.alpha = Mathf.Abs(1f - 2f * Mathf.Repeat(Time.time / period, 1f));
        }
    }
}
