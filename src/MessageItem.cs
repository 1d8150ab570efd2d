using UnityEngine;

/// <summary>
/// A message's row in the mailbox: who or what it is about, its text and how long ago it came; its
/// ReplyButton opens a news item or a game event, or the chat with a personal message's contact.
/// </summary>
public class MessageItem : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel textLabel;
    public UILabel timeLabel;

    public PersonalMessagesUI messagesUI;
    public ReplyButton replyButton;

    private BaseMessage message;

    public void Set(BaseMessage message, PersonalMessagesUI messagesUI)
    {
        this.message = message;
        this.messagesUI = messagesUI;
        replyButton.messageUI = messagesUI;
        replyButton.message = message;
        ChatMessage chat = message as ChatMessage;
        titleLabel.text = chat != null ? chat.ContactName : message is EventMessage ? ((EventMessage)message).Subject : message.subject;
        textLabel.text = message.text;
        UpdateTimeLabel();
    }

    public void UpdateTimeLabel()
    {
        timeLabel.text = message.TimeAgoText();
    }
}
