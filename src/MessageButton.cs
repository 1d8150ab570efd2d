using UnityEngine;

/// <summary>
/// The mailbox button: it shows how many messages are new, counted again when needUpdate is set, and
/// opens the mailbox.
/// </summary>
public class MessageButton : MonoBehaviour
{
    public static bool needUpdate = true;

    public UILabel counterLabel;

    private void Update()
    {
        if (!needUpdate)
        {
            return;
        }
        needUpdate = false;
        int count = 0;
        foreach (GameMessageType type in new[] { GameMessageType.Personal, GameMessageType.Events, GameMessageType.News })
        {
            count += AccountState.LocalSettings.GetNewMessages(type);
        }
        counterLabel.text = count > 0 ? count.ToString() : string.Empty;
    }

    /// <summary>
    /// Opens the mailbox at its categories.
    /// </summary>
    private void OnClick()
    {
        UIManager.AddUIObjectScaled(UIManager.Instance.personalMessagesPrefab, UIManager.Instance.gameObject);
    }
}
