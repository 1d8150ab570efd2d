/*
 * Row click handler: news and event messages open the details pane, while chat messages open the
 * sender panel with their contact.
 */
using UnityEngine;

public class ReplyButton : MonoBehaviour
{
	public PersonalMessagesUI messageUI;
	public BaseMessage message;
	void OnClick()
	{
        if (message.EventOrNews)
        {
            messageUI.ShowDetails(message);
        }
        else
        {
            ChatMessage chatMessage = (ChatMessage)message;
            messageUI.ChatWith(chatMessage.ContactId, chatMessage.ContactName, MessagesParentScreen.PersonalMessages);
        }
    }
}
