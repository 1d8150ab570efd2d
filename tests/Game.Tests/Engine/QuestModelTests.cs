/*
 * Checks how quest models are built and how they stand. Record encodes a server quest record with
 * its data in the types of the values given, BaseQuest.Create picks the model from the quest type,
 * and Made reduces each result to one comparable line. Server quests take their status from the
 * record's Available time. Local quests take theirs from the bits of AccountState.LocalQuestStatus
 * and are built from templates by AccountState.UpdateLocalQuests. The constructor registers the
 * two mission entries that mission objectives name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Epic.Data.Common.QuestModel;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Utils.Parser;
using UnityEngine;
using Xunit;

namespace Game.Tests.Engine
{
    /// <summary>
    /// The quest models: a quest of each kind as the server's record makes it (its status, objective and reward),
    /// the local quests made from their templates, and how the quests stand.
    /// </summary>
    public class QuestModelTests : GameTest
    {
        /// <summary>
        /// Only Desert4 and Swamp3 are registered, the two missions the records below refer to;
        /// each stringId is the enum's name.
        /// </summary>
        public QuestModelTests()
        {
            // The mission titles that the mission quests' objectives name.
            MissionDetailsContainer container = new GameObject("Quests").AddComponent<MissionDetailsContainer>();
            foreach (LevelProgressType level in new[] { LevelProgressType.Desert4, LevelProgressType.Swamp3 })
            {
                MissionDetails details = new MissionDetails();
                details.levelNumber = (int)level;
                details.stringId = level.ToString();
                container.missions.Add(details);
            }
        }

        /// <summary>The server's record of a quest, its data written in the types of the values given.</summary>
        private static QuestResponseData Record(QuestType type, int rewardLevel, params object[] data)
        {
            // Each value's runtime type picks its DataType. Anything that is not a byte, int,
            // string or byte[] is taken as an int array, as the int[] values of the kill and gift
            // records are.
            List<DataType> description = data.Select(value => value is byte ? DataType.Byte : value is int ? DataType.Int
                : value is string ? DataType.String : value is byte[] ? DataType.ByteArray : DataType.IntArray).ToList();
            // Id, text id, NPC and hero are the same in every record; only the type, reward level
            // and data vary.
            return new QuestResponseData
            {
                Id = 1, QuestType = (byte)type, TextId = 7, RewardLevel = rewardLevel, NPCType = (byte)NpcType.Mage,
                ForHero = (byte)HeroType.Any, Data = ByteParser.ToByteArray(description, data)
            };
        }

        private static string Made(QuestResponseData record)
        {
            // Create works from the record alone, so reward and objective depend only on its
            // fields and the registered missions.
            BaseQuest quest = BaseQuest.Create(record);
            // The scroll quest's objective names the scroll from the item database, which this test has not.
            string objective = quest is DailyScrollQuestModel ? "-" : quest.Objective;
            // string.Join formats each value with ToString, so enum values appear by name and the
            // line can be compared as text.
            return string.Join(" | ", quest.GetType().Name, quest.Type, quest.Status, quest.GetRewardStr(), objective);
        }

        [Fact]
        public void EachQuestKindIsMadeFromItsRecordWithItsStatusRewardAndObjective()
        {
            // Each data list is laid out the way its quest kind reads it. For example, the kill
            // quest takes a byte array of mob types, two int arrays and a sub type.
            var made = new[]
            {
                Made(Record(QuestType.DailyMission, 10, (int)LevelProgressType.Desert4, (byte)DailyMissionSubType.GoldPatrol)),
                Made(Record(QuestType.NextMission, 0, (int)LevelProgressType.Desert4)),
                Made(Record(QuestType.NextLevel, 0, (byte)HeroType.Archer, 31)),
                Made(Record(QuestType.DailyBonus, 35, (byte)9, 0)),
                Made(Record(QuestType.OnceMonsterKill, 5, new[] { (byte)MobType.Bat }, new[] { 0 }, new[] { 10 }, (byte)KillMobSubType.Count2)),
                Made(Record(QuestType.OnceMission, 17, (int)LevelProgressType.Swamp3)),
                Made(Record(QuestType.OnceNpcTalk, (int)QuestRewardType.Gold, (byte)NpcType.WeaponTrader)),
                Made(Record(QuestType.DailyRaid, 0, (byte)RaidType.Dragon)),
                Made(Record(QuestType.DailyScroll, 0, (byte)RaidType.Dragon)),
                Made(Record(QuestType.DailyTavernBonus, 0, 3, 600)),
                Made(Record(QuestType.OffLineBonus, 0, (int)PushNotificationType.StartGift)),
                Made(Record(QuestType.GameEvent, 0, 5, 0, 2, 0)),
                Made(Record(QuestType.FreeGift, 0, "Gift", "Hello", new[] { (int)BaseItemType.Gold, 575 }, new[] { 300, 1 })),
                Made(Record(QuestType.DailyTower, 12)),
                // A kind that the client does not know is made a daily bonus.
                Made(Record(QuestType.None, 0, (byte)0, 0)),
            };

            // The expected lines show which kinds start accepted or completed and how the reward
            // level sets amounts. For example, reward level 10 on the daily mission gives Gold
            // 1225 and Experience 2400.
            Assert.Equal(new[]
            {
                "DailyMissionQuestModel | DailyMission | Available | Gold:1225; Experience:2400;  | Win Desert IV today.",
                "NextMissionQuestModel | NextMission | Accepted | Crystal:2; Gold:1100; Reputation:55;  | Win Desert IV.",
                "NextLevelQuestModel | NextLevel | Accepted | Gold:1600; Teeth:50; Sword:1;  | Raise the Archer's level to 31.",
                "DailyBonusQuestModel | DailyBonus | Accepted | Crystal:7;  | None.",
                "NpcKillMobQuestModel | OnceMonsterKill | Available | Gold:132; Experience:352;  | Defeat the monsters.",
                "NpcMissionQuestModel | OnceMission | Available | Gold:850; Experience:1620;  | Win Swamp III.",
                "NpcTalkQuestModel | OnceNpcTalk | Available | Gold:250;  | Speak to the Armourer (Town).",
                "DailyRaidQuestModel | DailyRaid | Available | HealthPotion:2;  | Defeat the dragon in its lair.",
                "DailyScrollQuestModel | DailyScroll | Completed | Item:33;  | -",
                "TavernHireQuestModel | DailyTavernBonus | Accepted | Gold:600;  | None.",
                "OfflineQuestModel | OffLineBonus | Accepted | Gold:500; Crystal:1; HealthPotion:1; ManaPotion:1; Item:182; Item:28;  | None.",
                "GameEventQuestModel | GameEvent | Completed | Crystal:2; Reputation:5;  | Quests:7.Objective",
                "GiftQuestModel | FreeGift | Completed | Gold:300; Item:1;  | None.",
                "DailyTowerQuestModel | DailyTower | Available | Gold:500; Reputation:7;  | Climb the dark tower.",
                "DailyBonusQuestModel | DailyBonus | Accepted | Gold:100;  | None.",
            }, made);
        }

        [Fact]
        public void QuestStandsByItsAvailableTimeAndOnlyOneTakenFromTheAvailableCanBeRefused()
        {
            // Builds a quest at reward level 0 from a record whose Available field is set to the
            // given time.
            BaseQuest Quest(QuestType type, int availableTime, params object[] data)
            {
                QuestResponseData record = Record(type, 0, data);
                record.Available = availableTime;
                return BaseQuest.Create(record);
            }
            // A time an hour ahead makes the quest not yet available and 0 makes it available. The
            // two BaseQuest constants mark it accepted or completed.
            BaseQuest later = Quest(QuestType.OnceNpcTalk, Util.Now + 3600, (byte)NpcType.WeaponTrader);
            BaseQuest available = Quest(QuestType.OnceNpcTalk, 0, (byte)NpcType.WeaponTrader);
            BaseQuest accepted = Quest(QuestType.OnceNpcTalk, BaseQuest.AvailableTimeAccepted, (byte)NpcType.WeaponTrader);
            BaseQuest completed = Quest(QuestType.OnceNpcTalk, BaseQuest.AvailableTimeCompleted, (byte)NpcType.WeaponTrader);
            // A quest that starts accepted.
            BaseQuest tavern = Quest(QuestType.DailyTavernBonus, 0, 3, 600);

            // Only the quest accepted through its Available time can be refused. The tavern quest
            // starts accepted but is not refusable.
            Assert.Equal(new[] { QuestStatus.NotAvailable, QuestStatus.Available, QuestStatus.Accepted, QuestStatus.Completed, QuestStatus.Accepted },
                new[] { later.Status, available.Status, accepted.Status, completed.Status, tavern.Status });
            Assert.Equal(new[] { false, false, true, false, false },
                new[] { later.CanRefuse, available.CanRefuse, accepted.CanRefuse, completed.CanRefuse, tavern.CanRefuse });
        }

        [Fact]
        public void LocalQuestsAreMadeFromTheirTemplatesAndStandByTheirStatusBits()
        {
            // Clearing the status bits and rebuilding gives 13 local quests of five kinds. The
            // kinds are listed in the order they first appear.
            AccountState.LocalQuestStatus = 0;
            AccountState.UpdateLocalQuests(false);
            List<BaseQuest> local = AccountState.localQuests;
            Assert.Equal(13, local.Count);
            Assert.Equal(new[] { QuestType.ChangeLeader, QuestType.UpgradeItem, QuestType.PurchaseQuest, QuestType.UpgradeSkill, QuestType.Elevator },
                local.Select(quest => quest.Type).Distinct());
            // The scroll purchase takes text id 104 from its template, accepts the DamageX10 item
            // and rewards 100 gold.
            PurchaseQuestModel buyScroll = (PurchaseQuestModel)local.Single(quest => quest.Id == (int)LocalQuests.BuyScroll);
            Assert.Equal(104, buyScroll.TextId);
            Assert.True(buyScroll.AcceptsItem((int)BaseItemType.DamageX10));
            Assert.Equal("Gold:100; ", buyScroll.GetRewardStr());
            Assert.Equal(HeroType.Archer, ((UpgradeSkillQuestModel)local.Single(quest => quest.Id == (int)LocalQuests.UpgradeSkillArcher)).Hero);

            // Each status has a group of 21 bits, a quest's bit at its id: accepted, completed, rewarded.
            int id = (int)LocalQuests.BuyScroll;
            Assert.Equal(QuestStatus.Available, buyScroll.Status);
            // Setting bit id makes BuyScroll accepted, bit 21 + id completed and bit 42 + id
            // rewarded. The earlier bits stay set, so the highest group that is set decides the
            // status.
            AccountState.LocalQuestStatus = 1L << id;
            Assert.Equal(QuestStatus.Accepted, buyScroll.Status);
            AccountState.LocalQuestStatus |= 1L << (21 + id);
            Assert.Equal(QuestStatus.Completed, buyScroll.Status);
            AccountState.LocalQuestStatus |= 1L << (42 + id);
            Assert.Equal(QuestStatus.Rewarded, buyScroll.Status);
            // Rebuilding after the rewarded bit is set drops that quest from the list.
            AccountState.UpdateLocalQuests(false);
            Assert.DoesNotContain(AccountState.localQuests, quest => quest.Id == id);

            // A template of a kind that is no local quest is made a purchase quest.
            Assert.IsType<PurchaseQuestModel>(LocalQuest.CreateFromTemplate(new LocalQuestTemplate { id = 20, type = QuestType.DailyBonus }));
        }
    }
}
