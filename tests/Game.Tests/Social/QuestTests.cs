/*
 * The mage's quest screen and the signs and map marks tied to quests are tested. The constructor
 * logs in before each test. Quests are then added with the Quest helper, given an id, type, NPC,
 * availability time and target. OpenQuests opens the screen and taps one row. It treats ids under
 * 20 as local quests, so a local quest and a server quest with the same id are told apart. Listed
 * reads the server quests from AccountState. Each test follows one quest through its states:
 * accepted, refused, completed and claimed. It checks the server call sent and the account's
 * state, as well as the buttons shown.
 */
using Epic.Data.Common.QuestModel;
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;

namespace Game.Tests.Social
{
    /// <summary>
    /// P23: the quests the mage gives, on his quest screen: the list, accepting, refusing and claiming a quest,
    /// a local quest done by a purchase, and the NPCs' signs and the map's marks that tell of them.
    /// </summary>
    public class QuestTests : SocialTest
    {
        /// <summary>
        /// Every test starts logged in and in the home scene.
        /// </summary>
        public QuestTests()
        {
            Play();
        }

        /// <summary>The mage's quest screen, as he opens it, and the quest's row in its list tapped.</summary>
        private QuestScreen OpenQuests(long id)
        {
            ScreenController.LoadScreen(NPC.ScreenNames.Quests);
            EngineHost.RunFor(1);
            // A row matches when its quest id is the one asked for and its IsLocal agrees with the
            // id being under 20.
            QuestListItem row = System.Array.Find(FindAll<QuestListItem>(), item => item.quest.Id == id && item.quest.IsLocal == id < 20);
            EngineHost.tapHandler(row.gameObject);
            EngineHost.RunFor(1);
            return Find<QuestScreen>();
        }

        /// <summary>
        /// FirstOrDefault returns null once a server quest has left the account's list.
        /// </summary>
        private static BaseQuest Listed(long id)
        {
            return System.Linq.Enumerable.FirstOrDefault(AccountState.Quests, quest => !quest.IsLocal && quest.Id == id);
        }

        [Fact]
        public void QuestFromTheServerIsListedAndAcceptedAndTheMapFollowsIt()
        {
            Quest<NpcTalkQuestModel>(40, QuestType.OnceNpcTalk, NpcType.Mage, 0, (byte)NpcType.WeaponTrader);
            // The day's bonus, which no NPC gives, is not a row of the list.
            Quest<DailyBonusQuestModel>(39, QuestType.DailyBonus, NpcType.None, 0, (byte)0, 0);
            // Touching the mage must open the quest screen by itself; it is then closed and
            // reopened through OpenQuests.
            EngineHost.Touch(GameObject.Find("Mage"));
            Assert.True(RunUntil(() => ScreenController.CurrentScreen == NPC.ScreenNames.Quests));
            ScreenController.Close();
            QuestScreen screen = OpenQuests(40);

            // A row's text is the quest's name and objective, on two lines.
            Assert.Contains(Listed(40).Name + "\n" + Listed(40).Objective, Texts(screen.list));
            Assert.DoesNotContain(FindAll<QuestListItem>(), item => item.quest.Id == 39);
            Assert.Equal(Listed(40).Name, screen.nameLabel.text);
            Assert.True(screen.acceptButton.activeSelf);

            Press("Accept");

            // Accepting sends AcceptQuest once and makes this quest the one the router follows.
            Assert.Equal(1, Sent(CustomOperationCode.AcceptQuest));
            Assert.True(Listed(40).IsAccepted);
            Assert.Equal(40, QuestRouter.RoutedQuest.Id);
            Assert.False(screen.acceptButton.activeSelf);
            Assert.True(screen.refuseButton.activeSelf);
        }

        [Fact]
        public void RefusedQuestIsAvailableAgainAndNoLongerFollowed()
        {
            // The availability time AvailableTimeAccepted makes the quest start as already
            // accepted; the router is set to follow it.
            Quest<NpcTalkQuestModel>(41, QuestType.OnceNpcTalk, NpcType.Mage, BaseQuest.AvailableTimeAccepted, (byte)NpcType.WeaponTrader);
            QuestRouter.RoutedQuest = Listed(41);
            QuestScreen screen = OpenQuests(41);

            Press("Refuse");

            // Refusing sends CancelQuest, makes the quest available again and clears the followed
            // quest.
            Assert.Equal(1, Sent(CustomOperationCode.CancelQuest));
            Assert.True(Listed(41).IsAvailable);
            Assert.Null(QuestRouter.RoutedQuest);
            Assert.True(screen.acceptButton.activeSelf);
        }

        [Fact]
        public void CompletedQuestGivesItsRewardWhenClaimedAndLeavesTheList()
        {
            // AvailableTimeCompleted makes the quest start as done, with one reward shown.
            Quest<NpcTalkQuestModel>(42, QuestType.OnceNpcTalk, NpcType.Mage, BaseQuest.AvailableTimeCompleted, (byte)NpcType.WeaponTrader);
            int gold = AccountState.Funds.Gold;
            QuestScreen screen = OpenQuests(42);
            Assert.Single(screen.rewardGrid.GetComponentsInChildren<UIQuestRewardItem>());

            Press("Complete");

            Assert.Equal(1, Sent(CustomOperationCode.CompleteQuest));
            // Claiming adds 250 of the gold, and the quest leaves the account's list.
            Assert.Equal(gold + 250, AccountState.Funds.Gold);
            Assert.NotNull(Find<UIItemsAlert>());
            Assert.Null(Listed(42));
            Assert.False(screen.detailsBlock.activeSelf);
        }

        [Fact]
        public void LocalQuestIsAcceptedDoneByItsPurchaseAndClaimed()
        {
            int buyScroll = (int)LocalQuests.BuyScroll;
            OpenQuests(buyScroll);
            Press("Accept");
            Assert.True(LocalQuestsBase.IsAccepted(buyScroll));
            ScreenController.Close();

            // The scroll is bought through the inventory directly, with an empty callback; the
            // local quest counts it as done.
            AccountState.CurrentHero.HeroInventory.BuyItem(InvDatabase.Instance.GetItem((int)BaseItemType.DamageX10), (response, items) => { });
            EngineHost.RunFor(1);
            // The purchase's alert is hidden before the quest screen opens again.
            AlertManager.HideAlert();
            Assert.True(LocalQuestsBase.IsCompleted(buyScroll));

            OpenQuests(buyScroll);
            Press("Complete");

            // Once claimed, the local quest is marked rewarded and drops out of the account's
            // quests.
            Assert.True(LocalQuestsBase.IsRewarded(buyScroll));
            Assert.DoesNotContain(AccountState.Quests, quest => quest.IsLocal && quest.Id == buyScroll);
        }

        [Fact]
        public void SignsTellOfAQuestToTakeAndOfOneDone()
        {
            NPCSignPanel mageSign = GameObject.Find("Mage").GetComponentInChildren<NPCSignPanel>();
            Assert.False(mageSign.newQuestSprite.activeSelf);

            Quest<NpcTalkQuestModel>(43, QuestType.OnceNpcTalk, NpcType.Mage, 0, (byte)NpcType.WeaponTrader);
            // A new quest lights the mage's new-quest sign and makes the main UI's quests button
            // blink.
            Assert.True(mageSign.newQuestSprite.activeSelf);
            Assert.True(UIManager.TheMainUI.questsButton.Blink);

            Quest<NpcTalkQuestModel>(44, QuestType.OnceNpcTalk, NpcType.Mage, BaseQuest.AvailableTimeCompleted, (byte)NpcType.WeaponTrader);
            // A completed quest shows the done sign in place of the new one.
            Assert.True(mageSign.questCompletedSprite.activeSelf);
            Assert.False(mageSign.newQuestSprite.activeSelf);
        }

        [Fact]
        public void MapMarksTheMissionOfAnAcceptedQuestAndPointsToTheFollowedOne()
        {
            // An accepted mission quest whose target is Forest1.
            Quest<NpcMissionQuestModel>(45, QuestType.OnceMission, NpcType.Mage, BaseQuest.AvailableTimeAccepted, (int)LevelProgressType.Forest1);
            // The teleport loads the map scene, waiting up to 20 run units, and then five more so
            // the flags can settle.
            EngineHost.Touch(GameObject.Find("Teleport"));
            Assert.True(RunUntil(() => Application.loadedLevelName == "MapScene", 20));
            EngineHost.RunFor(5);
            FlagLabel forest1 = GameObject.Find("Forest1").GetComponentInChildren<FlagLabel>();
            Assert.True(forest1.signObject.activeSelf);
            Assert.False(forest1.arrowObject.activeSelf);

            // Following the quest turns Forest1's sign into an arrow without reloading the map.
            QuestRouter.RoutedQuest = Listed(45);

            Assert.True(forest1.arrowObject.activeSelf);
            Assert.False(forest1.signObject.activeSelf);
        }
    }
}
