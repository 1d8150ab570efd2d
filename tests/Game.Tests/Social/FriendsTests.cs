/*
 * The friends features are tested through the profile and friends-list screens, against other
 * players made with Other. Relations are either set directly on the server's account records
 * before Play or made by pressing profile buttons. The tests then check three places: the server's
 * record, FriendsManager on the client and the labels the screens show. OpenFriends goes through
 * the player's own profile, and FriendNames reads the list's rows in screen order.
 */
using System.Collections.Generic;
using Epic.DataCommon.Types;
using Game.Tests.Network;
using UnityEngine;
using Xunit;

namespace Game.Tests.Social
{
    /// <summary>
    /// P25: friends and relations: a player added from his profile, the friends' list with who is online,
    /// a friend removed from it, a player blocked.
    /// </summary>
    public class FriendsTests : SocialTest
    {
        /// <summary>
        /// The list is reached from the player's own profile, not loaded directly.
        /// </summary>
        private static FriendsListUI OpenFriends()
        {
            OwnProfile();
            Press("FriendsList");
            return Find<FriendsListUI>();
        }

        private static List<string> FriendNames()
        {
            // The row titles in the order FindAll returns them, which the ordering test relies on.
            return new List<FriendItem>(FindAll<FriendItem>()).ConvertAll(row => row.titleLabel.text);
        }

        [Fact]
        public void PlayerAddedFromHisProfileIsListedOnline()
        {
            OtherPlayer merlin = Other("Merlin");
            Play();
            Profile(merlin.Id);

            // The server's record stores the relation as a byte and the client's FriendsManager
            // agrees with it.
            Press("AddFriend");

            Assert.Equal((byte)RelationType.Friend, Accounts[AccountState.Id].Relations[merlin.Id]);
            Assert.True(FriendsManager.Instance.IsFriend(merlin.Id));
            // The profile's button label switches to the remove text.
            Assert.Equal(Language.Get("Screens:Profile.RemoveFriend"), Find<UIProfile>().addFriendlabel.text);
            // The alert and profile are closed before the list is opened.
            AlertManager.HideAlert();
            ScreenController.Close();

            OpenFriends();
            FriendItem row = Find<FriendItem>();
            Assert.Equal("Merlin", row.titleLabel.text);
            Assert.Contains(Language.Get("General:General.Online"), row.textLabel.text);
        }

        [Fact]
        public void FriendsAreListedOnlineFirstThenByName()
        {
            foreach (string name in new[] { "Tristan", "Gawain", "Lancelot" })
            {
                // Friendships are written into the server's records before Play, so the client
                // learns of them at login.
                Accounts[AccountState.Id].Relations[Other(name).Id] = (byte)RelationType.Friend;
            }
            OtherPlayer percival = Other("Percival");
            Accounts[AccountState.Id].Relations[percival.Id] = (byte)RelationType.Friend;
            // Percival's connection is dropped so that he counts as offline.
            percival.peer.Disconnect();
            Play();

            FriendsListUI friends = OpenFriends();

            // Online friends come first in name order, and the offline Percival comes last.
            Assert.Equal(new[] { "Gawain", "Lancelot", "Tristan", "Percival" }, FriendNames());
            Assert.False(friends.noFriendsBlock.activeSelf);
        }

        [Fact]
        public void FriendRemovedFromTheListIsGone()
        {
            OtherPlayer merlin = Other("Merlin");
            Accounts[AccountState.Id].Relations[merlin.Id] = (byte)RelationType.Friend;
            Play();
            FriendsListUI friends = OpenFriends();

            // The row's Remove child is tapped, and the removal goes through only after the
            // confirming OK.
            EngineHost.tapHandler(Find<FriendItem>().transform.Find("Remove").gameObject);
            EngineHost.RunFor(1);
            Click(AlertButton("General.OK"));
            EngineHost.RunFor(1);

            Assert.False(Accounts[AccountState.Id].Relations.ContainsKey(merlin.Id));
            // The removed friend gets no "added you" message.
            merlin.peer.Service();
            Assert.Empty(merlin.events);
            Assert.Empty(FriendNames());
            Assert.True(friends.noFriendsBlock.activeSelf);
        }

        [Fact]
        public void BlockedPlayerCanSendNoMoreMessages()
        {
            OtherPlayer merlin = Other("Merlin");
            Play();
            Profile(merlin.Id);

            Press("Block");

            Assert.Equal(RelationType.Block, FriendsManager.Instance.GetRelation(merlin.Id));
            Assert.Equal(Language.Get("Screens:Profile.UnblockFriend"), Find<UIProfile>().blockLabel.text);
            // Merlin sends a raw SendMessage after the block, bypassing any screen.
            merlin.Send(OperationCode.SendMessage, new Common.Operations.RequestAndResponse.SendMessageRequest(AccountState.Id, "Hello?").ToDictionary());
            EngineHost.RunFor(1);
            // The blocked sender's message never reaches the client's conversation store.
            Assert.Empty(MessageService.Instance.GetContactMessages(merlin.Id));
        }
    }
}
