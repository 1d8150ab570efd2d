/*
 * The orderings and records the social screens depend on are checked directly: the quest list's
 * order, remembered event rewards, paging of a rating and a message refused by a player's block.
 * Each test sets up server data before Play, or before reopening a screen. It then reads the
 * result from the screen rows or the client's static state.
 */
using System.Collections.Generic;
using Epic.Data.Common.QuestModel;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using Game.Tests.Network;
using UnityEngine;
using Xunit;

namespace Game.Tests.Social
{
    /// <summary>
    /// The rules the social screens rest on: the order of the quest list, the record of the events' rewards
    /// taken, the ratings' pages, a message to a player who blocks the sender.
    /// </summary>
    public class SocialRulesTests : SocialTest
    {
        [Fact]
        public void QuestListShowsTheFollowedQuestFirstThenTheDoneThenTheTaken()
        {
            Play();
            // Quest 50 starts new, 51 accepted and 52 completed; 50 is then made the followed one.
            Quest<NpcTalkQuestModel>(50, QuestType.OnceNpcTalk, NpcType.Mage, 0, (byte)NpcType.WeaponTrader);
            Quest<NpcTalkQuestModel>(51, QuestType.OnceNpcTalk, NpcType.Mage, BaseQuest.AvailableTimeAccepted, (byte)NpcType.WeaponTrader);
            Quest<NpcTalkQuestModel>(52, QuestType.OnceNpcTalk, NpcType.Mage, BaseQuest.AvailableTimeCompleted, (byte)NpcType.WeaponTrader);
            QuestRouter.RoutedQuest = System.Linq.Enumerable.First(AccountState.Quests, quest => quest.Id == 50);

            ScreenController.LoadScreen(NPC.ScreenNames.Quests);
            EngineHost.RunFor(1);

            // Local quest ids are negated so they cannot be mistaken for server quests 50 to 52.
            List<long> order = new List<QuestListItem>(FindAll<QuestListItem>()).ConvertAll(row => row.quest.IsLocal ? -row.quest.Id : row.quest.Id);
            // The followed quest comes first, then the completed one, then the accepted one. Only
            // the first three rows are checked.
            Assert.Equal(new long[] { 50, 52, 51 }, order.GetRange(0, 3).ToArray());
        }

        [Fact]
        public void RewardTakenIsRememberedForTheAccountWhileItsEventIsListed()
        {
            // Two live events, both marked as rewarded while the list is open.
            server.GameEvents.Add(new GameServer.GameEvent { Id = 7, Type = GameEventType.Mob, Created = Util.Now - 60, Finished = Util.Now + 60 });
            server.GameEvents.Add(new GameServer.GameEvent { Id = 8, Type = GameEventType.Mob, Created = Util.Now - 60, Finished = Util.Now + 60 });
            Play();
            OwnProfile();
            Press("Events");
            EventsListController.SetRewardReceived(7, true);
            EventsListController.SetRewardReceived(8, true);
            ScreenController.Close();

            // Event 8 is removed from the server, and the list is reopened so that it reloads.
            server.GameEvents.RemoveAll(gameEvent => gameEvent.Id == 8);
            OwnProfile();
            Press("Events");

            Assert.True(EventsListController.IsRewardReceived(7));
            // The record of event 7 stays, and the record of event 8 is dropped with its event.
            Assert.False(EventsListController.IsRewardReceived(8));
        }

        [Fact]
        public void FullPageOfARatingLeadsToTheNextOne()
        {
            for (int i = 1; i <= 25; i++)
            {
                // Knight1 to Knight25 score 999 down to 975, so their ranks follow their numbers.
                Accounts[Other("Knight" + i).Id].Ratings[(int)RatingType.GoldMiners] = 1000 - i;
            }
            Play();
            ScreenController.LoadScreen(NPC.ScreenNames.RatingList, RatingType.GoldMiners);
            EngineHost.RunFor(1);
            RatingList rating = Find<RatingList>();
            // A page holds 20 rows, and a full page shows the Next button.
            Assert.Equal(20, rating.grid.transform.childCount);
            Assert.True(rating.nextButton.activeSelf);

            Press("Next");

            List<string> rows = Texts(rating.grid);
            // The second page starts at rank 21 and holds six rows, one more than the five
            // remaining knights. Next is hidden on it.
            Assert.Equal(6, rows.Count);
            Assert.StartsWith("21. Knight21", rows[0]);
            Assert.False(rating.nextButton.activeSelf);
        }

        [Fact]
        public void MessageToAPlayerWhoBlocksTheSenderIsRefusedWithANotice()
        {
            OtherPlayer merlin = Other("Merlin");
            // The block is stored on Merlin's account against the player, so the server refuses
            // the player's message to him.
            Accounts[merlin.Id].Relations[AccountState.Id] = (byte)RelationType.Block;
            Play();
            UIManager.Instance.ShowPrivateMessageWindow(merlin.Id, "Merlin");
            EngineHost.RunFor(1);
            PersonalMessagesUI chat = Find<PersonalMessagesUI>();

            chat.messageInput.text = "Hello?";
            Press("Send");

            // Merlin receives no event. The sender sees an alert, and the chat shows the blocked
            // notice with Merlin's name.
            Assert.Empty(merlin.events);
            Assert.NotNull(Find<AlertView>());
            Assert.Contains(Language.GetFormatted("Social:Messages.MessageBlocked", "Merlin"), chat.sendersLabel.text);
        }
    }
}
