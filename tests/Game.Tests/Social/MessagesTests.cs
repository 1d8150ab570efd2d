/*
 * Personal messages are tested both ways between the player and another connected player. One test
 * opens the chat from the other player's profile. It sends text, then checks the chat label, the
 * cleared input field and the event that reaches the other player's connection. The other opens
 * the mailbox's personal category. There it sends a message as the other player and checks the row
 * that appears and the chat it opens.
 */
using Common.Operations.RequestAndResponse;
using Game.Tests.Network;
using UnityEngine;
using Xunit;

namespace Game.Tests.Social
{
    /// <summary>
    /// P26: personal messages: one written in the chat with a player, opened from his profile; one that
    /// another player sends, in the open mailbox.
    /// </summary>
    public class MessagesTests : SocialTest
    {
        [Fact]
        public void MessageWrittenInTheChatIsInTheConversationAndReachesThePlayer()
        {
            OtherPlayer merlin = Other("Merlin");
            Play();
            Profile(merlin.Id);
            Press("Message");
            PersonalMessagesUI chat = Find<PersonalMessagesUI>();
            Assert.True(chat.messageSenderBlock.activeSelf);

            // The text is typed into the input before the Send button is pressed.
            chat.messageInput.text = "Meet me at the tavern.";
            Press("Send");

            Assert.Contains("Meet me at the tavern.", chat.sendersLabel.text);
            // After a send, the input field is emptied.
            Assert.Equal(string.Empty, chat.messageInput.text);
            merlin.peer.Service();
            // The event's parameter keyed 177 must carry the sent text.
            Assert.Contains(merlin.events, message => (string)message[177] == "Meet me at the tavern.");
        }

        [Fact]
        public void MessageFromAnotherPlayerShowsInTheOpenMailboxAndItsChat()
        {
            OtherPlayer merlin = Other("Merlin");
            Play();
            // The mailbox opens from the main UI's message button.
            Tap("MessageButton.OnClick");
            PersonalMessagesUI mailbox = Find<PersonalMessagesUI>();
            // The personal category's row is tapped, and it is empty before anyone writes.
            MessageCategoryItem personal = System.Array.Find(FindAll<MessageCategoryItem>(), row => row.readMessages.messageType == GameMessageType.Personal);
            EngineHost.tapHandler(personal.gameObject);
            EngineHost.RunFor(1);
            Assert.True(mailbox.noMessagesBlock.activeSelf);

            // The message comes in while the mailbox is open and must show without reopening it.
            merlin.Send(OperationCode.SendMessage, new SendMessageRequest(AccountState.Id, "The dragon is awake.").ToDictionary());
            EngineHost.RunFor(1);

            MessageItem row = Find<MessageItem>();
            Assert.Equal("Merlin", row.titleLabel.text);
            Assert.Equal("The dragon is awake.", row.textLabel.text);
            Assert.False(mailbox.noMessagesBlock.activeSelf);
            // Tapping the row opens that conversation's chat block.
            EngineHost.tapHandler(row.gameObject);
            EngineHost.RunFor(1);
            Assert.True(mailbox.messageSenderBlock.activeSelf);
            Assert.Contains("The dragon is awake.", mailbox.sendersLabel.text);
        }
    }
}
