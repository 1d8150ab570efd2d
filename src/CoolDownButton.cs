using UnityEngine;

/// <summary>
/// A HUD button that works once every coolDown seconds (the health and the mana potion): a click
/// posts its notification and the shade over the button runs down until it can be used again.
/// </summary>
public class CoolDownButton : MonoBehaviour
{
    public float coolDown = 10f;
    public UIFilledSprite shade;
    public UIButton button;
    /// <summary>
    /// Posted on a click that works ("OnRestoreHealth", "OnRestoreMana").
    /// </summary>
    public string notificationName;

    private bool isEnabled = true;
    private float readyTime;

    public void SetEnable(bool enable)
    {
        isEnabled = enable;
        button.isEnabled = enable;
    }

    public void ResetCoolDown()
    {
        readyTime = 0f;
        shade.fillAmount = 0f;
    }

    void Update()
    {
        shade.fillAmount = Time.time < readyTime ? (readyTime - Time.time) / coolDown : 0f;
    }

    void OnClick()
    {
        if (!isEnabled || Time.time < readyTime)
        {
            return;
        }
        readyTime = Time.time + coolDown;
        DelegateNotificationCenter.DefaultCenter.PostNotification(this, notificationName);
    }
}
