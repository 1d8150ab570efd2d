using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;

namespace Game.Tests.Social
{
    /// <summary>
    /// P27: the game events, opened from one's own profile: the list, an event's standings, its reward claimed
    /// once it ended.
    /// </summary>
    public class EventsTests : SocialTest
    {
        /// <summary>A monster hunt that the server runs (it ended when ended), with two hunters in it.</summary>
        private void Hunt(bool ended)
        {
            server.GameEvents.Add(new GameServer.GameEvent
            {
                Id = 7, Type = GameEventType.Mob, Created = Util.Now - 3600, Finished = ended ? Util.Now - 60 : Util.Now + 3600
            });
            Accounts[Other("Merlin").Id].Ratings[(int)RatingType.MobKillers] = 3100;
            Accounts[AccountState.Id].Ratings[(int)RatingType.MobKillers] = 2500;
            Play();
        }

        private static EventDetails OpenHunt()
        {
            OwnProfile();
            Press("Events");
            EngineHost.tapHandler(Find<EventListItem>().transform.Find("Button").gameObject);
            EngineHost.RunFor(1);
            return Find<EventDetails>();
        }

        [Fact]
        public void EventsListShowsTheServersEvents()
        {
            Hunt(false);
            OwnProfile();

            Press("Events");

            EventListItem row = Find<EventListItem>();
            Assert.Equal(Language.Get("Events.EventTitle.Mob", "Screens"), row.titleLabel.text);
            Assert.Equal(Language.Get("General.Details"), row.buttonLabel.text);
        }

        [Fact]
        public void EventDetailsShowItsStandingsAndPrizes()
        {
            Hunt(false);

            EventDetails details = OpenHunt();

            Assert.Equal(new[] { "1. Merlin", "2. Arthur (" + Language.Get("Events.Details.Standing.Item.Self", "Screens") + ")" },
                System.Array.ConvertAll(details.standingTable.GetComponentsInChildren<EventStandingItem>(), row => row.userLabel.text));
            Assert.Equal(5, details.prizesBlock.GetComponentsInChildren<EventPrizeItem>().Length);
            Assert.True(details.infoBlock.gameObject.activeSelf);
            Assert.False(details.rewardButton.activeSelf);
        }

        [Fact]
        public void RewardOfAnEndedEventIsClaimedOnce()
        {
            Hunt(true);
            int reputation = AccountState.ReputationAmount;
            EventDetails details = OpenHunt();
            Assert.True(details.rewardButton.activeSelf);

            Press("Reward");

            // The second place's prize of a monster hunt for 2500 kills: a dragon tooth for each 225 and
            // 0.013 reputation a kill, 11 teeth and 32 reputation.
            Assert.Equal(11, AccountState.Funds.Teeth);
            Assert.Equal(reputation + 32, AccountState.ReputationAmount);
            Assert.NotNull(Find<UIItemsAlert>());
            Assert.False(details.rewardButton.activeSelf);
            Assert.True(EventsListController.IsRewardReceived(7));
        }
    }
}
