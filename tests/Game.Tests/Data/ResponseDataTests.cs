/*
 * Checks how user and quest records convert between typed objects and byte-keyed dictionaries. A
 * user record should survive Serialize and Deserialize field for field and then fill a UserInfo.
 * Keys missing from older replies should fall back to defaults, while a missing required key
 * should throw. A quest with no hero key should apply to any hero.
 */
using System.Collections.Generic;
using Epic.DataCommon.Types;
using Xunit;

namespace Game.Tests.Data
{
    public class ResponseDataTests
    {
        /// <summary>
        /// Each field gets a different value, so a key read into the wrong field shows up as a
        /// mismatch.
        /// </summary>
        private static UserResponseData User()
        {
            return new UserResponseData
            {
                Id = 7, PartyName = "Band", LevelProgress = 12, Reputation = 30, Teeth = 4, Gold = 500, Crystal = 9,
                HealthPotionCount = 2, ManaPotionCount = 3, Promotions = 5, DailyPromotions = 6, LocalQuests = 8,
                TowerInfo = 45012, DungeonInfo = new byte[] { 1 }, HeroId = 11, MagicBoxCount = 1, IsSyncClientLog = true
            };
        }

        [Fact]
        public void UserRecordKeepsEveryFieldUnderItsOwnKeyAndFillsTheUserInfo()
        {
            var dict = User().Serialize();
            var got = UserResponseData.Deserialize(dict);

            // There are 17 keys for the 17 fields set in User(), so no two fields share a key.
            Assert.Equal(17, dict.Count);
            // The numeric fields are compared as longs, so fields of narrower integer types are
            // widened and checked together in one array.
            Assert.Equal(new long[] { 7, 12, 30, 4, 500, 9, 2, 3, 5, 6, 8, 45012, 11, 1 },
                new long[] { got.Id, got.LevelProgress, got.Reputation, got.Teeth, got.Gold, got.Crystal, got.HealthPotionCount, got.ManaPotionCount, got.Promotions, got.DailyPromotions, got.LocalQuests, got.TowerInfo, got.HeroId, got.MagicBoxCount });
            Assert.Equal("Band", got.PartyName);
            Assert.True(got.IsSyncClientLog);

            var info = new UserInfo();
            info.SetResponceData(got);
            // The funds equal Funds(500, 9, 4), which are the record's Gold, Crystal and Teeth.
            // FinishedLevel comes from LevelProgress 12 and ManaPotions from ManaPotionCount 3.
            Assert.Equal(new Funds(500, 9, 4), info.Funds);
            Assert.Equal(12, (short)info.FinishedLevel);
            Assert.Equal(3, (int)info.ManaPotions);
        }

        [Fact]
        public void OlderRepliesMayLackTheLaterKeysButNotTheRequiredOnes()
        {
            var dict = User().Serialize();
            dict.Remove((byte)PX.Teeth);
            dict.Remove((byte)PX.DungeonInfo);
            var got = UserResponseData.Deserialize(dict);
            // Teeth and DungeonInfo are optional: when absent they stay at 0 and null.
            Assert.Equal(0, got.Teeth);
            Assert.Null(got.DungeonInfo);

            dict.Remove((byte)PX.Gold);
            // Gold is required, so its absence throws instead of defaulting.
            Assert.Throws<KeyNotFoundException>(() => UserResponseData.Deserialize(dict));
        }

        [Fact]
        public void QuestRecordDefaultsToAnyHeroWhenItNamesNone()
        {
            // Seven keys are given, none of them for a hero; QuestID is passed as a long.
            var quest = QuestResponseData.Deserialize(new Dictionary<byte, object>
            {
                { (byte)PX.QuestID, 3L }, { (byte)PX.Type, (byte)QuestType.DailyRaid }, { (byte)PX.QuestList, 1 }, { (byte)PX.Text, 40 },
                { (byte)PX.QuestRewardLevel, 2 }, { (byte)PX.Data, new byte[0] }, { (byte)PX.NPCType, (byte)NpcType.Mage }
            });

            // With no hero named, ForHero falls back to HeroType.Any. The Text value 40 is read as
            // TextId, and ToString names the quest type.
            Assert.Equal((byte)HeroType.Any, quest.ForHero);
            Assert.Equal(40, quest.TextId);
            Assert.Contains("DailyRaid", quest.ToString());
        }
    }
}
