using UnityEngine;

/// <summary>
/// A category row of the mailbox: its name and how many of its messages are new; a tap opens it.
/// </summary>
public class MessageCategoryItem : MonoBehaviour
{
    public UILabel nameLabel;
    public UILabel counterLabel;
    public ReadMessages readMessages;

    private GameMessageType type;

    public void Set(PersonalMessagesUI messagesUI, GameMessageType type)
    {
        this.type = type;
        readMessages.messageUI = messagesUI;
        readMessages.messageType = type;
        nameLabel.text = Language.Get("Social:Messages." + type);
        UpdateItem();
    }

    public void UpdateItem()
    {
        int count = AccountState.LocalSettings.GetNewMessages(type);
        counterLabel.text = count > 0 ? count.ToString() : string.Empty;
    }
}
