/*
 * Blinks the colour of the Infinity Tower timer label through the label's TweenColor.
 */
using UnityEngine;

public class InfinityTowerBlock : MonoBehaviour 
{
    public UILabel timeLabel;
    public GameObject timerIcon;

    TweenColor tweenColor;

    void Awake()
    {
        tweenColor = timeLabel.GetComponent<TweenColor>();
    }

    /// <summary>
    /// Stopping resets the label to the tween's start colour; nothing happens if the label has no
    /// TweenColor.
    /// </summary>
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
