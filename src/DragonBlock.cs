using UnityEngine;

/// <summary>
/// Represents in-game HUD with information about dragon.
/// While dragon is awake player can see his health bar. Once he is down, time until he
/// spawns will be shown instead.
/// </summary>
public class DragonBlock : MonoBehaviour
{
    public UISlider healthBar;
    public UILabel timeLabel;

    private TweenColor tweenColor;

    private void Awake()
    {
        // May be null; BlinkEffect checks it before use.
        tweenColor = timeLabel.GetComponent<TweenColor>();
    }

    /// <summary>
    /// Activates color tween on time label
    /// </summary>
    /// <param name="active">If true - will activate tweening. Otherwise
    /// label color will be assigned to tween's from-value</param>
    public void BlinkEffect(bool active)
    {
        if (tweenColor != null)
        {
            tweenColor.enabled = active;
            if (!active)
                timeLabel.color = tweenColor.from;
        }
    }
}
