/*
 * Tests that fill an in-memory store with the server's table rows and then check what the game's
 * helpers read back from them. Each test writes its rows through Put, which packs the given values
 * by the row type's field types and stores the bytes under a storage key. A grid row is stored
 * under the key with no inner index, and its rows under the keys that add one. The constructor
 * installs the memory store and a log capture before each test, and the assertions then read only
 * through the helpers and Storage.Get.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Helpers;
using Common.Models.StorageModels;
using Common.Models.StorageModels.GridStorageItems;
using Common.Types;
using Epic.DataCommon.Types;
using Game.Tests.Library;
using Obravel.ClientServerAPI.Models;
using Obravel.ClientServerAPI.Models.Storage;
using Obravel.ClientServerAPI.Utils.Parser;
using Xunit;
using StorageKey = Obravel.ClientServerAPI.Models.Storage.StorageKey;

namespace Game.Tests.Data
{
    using Storage = Obravel.ClientServerAPI.Models.Storage.Storage;

    /// <summary>
    /// The server's tables as the versioned store holds them, and the rules read from them.
    /// </summary>
    public class GridTablesTests
    {
        /// <summary>
        /// Collects the log lines so that a test can look for a helper's error message among them.
        /// </summary>
        private readonly MemoryLog _log = MemoryLog.Install();

        public GridTablesTests()
        {
            MemoryStorage.Install(1);
        }

        /// <summary>
        /// Init has to run first, because BaseDataTypes and Data are read from the values it was
        /// given and turned into the stored bytes.
        /// </summary>
        private static void Put(StorageKey key, DataTypesToBytesBinder row, params object[] data)
        {
            row.Init(data);
            Storage.Set(key, ByteParser.ToByteArray(row.BaseDataTypes, row.Data));
        }

        private static void PutHeroProgress()
        {
            // The grid row comes first, then one row for each of levels 1 to 3, with experience
            // 100, 200 and 400 and a coefficient each.
            Put(new HeroProgressStorageKey(), new HeroProgressGSI(), (byte)3);
            Put(new HeroProgressStorageKey(1), new HeroProgressGRSI(), 100, 1f);
            Put(new HeroProgressStorageKey(2), new HeroProgressGRSI(), 200, 1.1f);
            Put(new HeroProgressStorageKey(3), new HeroProgressGRSI(), 400, 1.2f);
        }

        [Fact]
        public void GridReadsOneRowPerInnerKeyUnderItsStorageKey()
        {
            PutHeroProgress();

            var grid = Storage.Get<HeroProgressGSI>(new HeroProgressStorageKey());

            Assert.Equal(new byte[] { 1, 2, 3 }, grid.Values.Keys.ToArray());
            Assert.Equal(1.1f, grid.Values[2].IncreaseCoof);
            // Values and BaseValues hold the same row object: the first is keyed by the inner key,
            // the second by the full storage key.
            Assert.Same(grid.Values[3], grid.BaseValues[new HeroProgressStorageKey(3)]);
            Assert.Equal(3, grid.BaseInnerKeys.Count());
        }

        [Fact]
        public void ExperienceLevelsFollowTheHeroProgressTable()
        {
            PutHeroProgress();

            var range = ExpHelper.Calc(250);
            Assert.Equal(new[] { 2, 200, 600 }, new[] { range.level, range.previous, range.next });
            Assert.Equal(600, ExpHelper.GetExp(3));
            Assert.Equal(600, ExpHelper.DeltaExp(0, 5));
            // Level 9 lies past the table's last row, level 3, and still gets that row's
            // experience of 400.
            Assert.Equal(400, ExpHelper.GetRowStorageItem(9).Experience);
        }

        [Fact]
        public void MissingTableGivesADefaultRowAndLogsIt()
        {
            // No rows are put here, so the read finds no table and falls back to a row whose
            // experience is 0.
            Assert.Equal(0, ExpHelper.GetRowStorageItem(2).Experience);

            Assert.Contains(_log.Lines, l => l.StartsWith("E [ExpHelper] GetRowStorageItem failed by level: 0"));
        }

        [Fact]
        public void KillExperienceComesFromTheMobStatsAtTheMobsLevel()
        {
            // The ogre's factor of 0.7 is the grid row's 0.5 plus 0.1 for each of the two levels
            // above the hero.
            Put(new MobStatsStorageKey(), new MobStatsGSI(), 0.5f, 0.05f, 0.1f);
            Put(new MobStatsStorageKey(MobType.Ogre), new UnitStatsGRSI(), 100f, 0f, 0f, 0f, 5f, 1f, 1f, 10f, 0f, 0f, 0f, 0f);

            // A level 5 ogre has 140 HP; two of them, two levels above the hero: 140 * 2 * 0.7.
            Assert.Equal(196, FinishLevelHelper.GetExp(new Dictionary<MobTypeLevel, ushort> { { new MobTypeLevel(MobType.Ogre, 5), 2 } }, 3));
            // One level below the hero: 100 HP * (0.5 - 0.05).
            Assert.Equal(45, FinishLevelHelper.GetExp(new Dictionary<MobTypeLevel, ushort> { { new MobTypeLevel(MobType.Ogre, 1), 1 } }, 2));
        }

        [Fact]
        public void MobCheckDropsUnknownMobsAndLevelsAndCapsCounts()
        {
            Put(new LocationSK(), new LocationsGSI());
            Put(new LocationSK(LevelProgressType.Forest1), new LocationsGRSI(), (byte)2, (byte)1, (byte)0, (ushort)500, (byte)3, new[] { MobType.Wolf });
            Put(new LocationMobsSK(LevelProgressType.Forest1, MobType.Wolf), new LocationsMobsGRSI(), (ushort)10, (ushort)5, 0.5f, (byte)1, (byte)3, (sbyte)0);
            var kills = new Dictionary<MobTypeLevel, ushort>();
            var wolf = new MobTypeLevel(MobType.Wolf, 2);
            kills[wolf] = 12;
            // The level 7 wolf and the bear are removed, and the 12 level 2 wolves are cut to 10.
            kills[new MobTypeLevel(MobType.Wolf, 7)] = 1;
            kills[new MobTypeLevel(MobType.Bear, 2)] = 1;

            // CheckMobs returns true when it had to change the kills; the call further down, on
            // counts already within the limit, returns false.
            Assert.True(FinishLevelHelper.CheckMobs(kills, LevelProgressType.Forest1));

            Assert.Equal(new[] { wolf }, kills.Keys.ToArray());
            Assert.Equal(10, kills[wolf]);
            // The bag count of 3 and the gold cap of 500 are read from the Forest1 row put above.
            Assert.Equal(3, FinishLevelHelper.GetBagCount(LevelProgressType.Forest1));
            Assert.Equal(500, FinishLevelHelper.GetMaxGold(LevelProgressType.Forest1));
            Assert.False(FinishLevelHelper.CheckMobs(new Dictionary<MobTypeLevel, ushort> { { wolf, 10 } }, LevelProgressType.Forest1));
            // The limit holds for a type's kills at all its levels together.
            var split = new Dictionary<MobTypeLevel, ushort> { { new MobTypeLevel(MobType.Wolf, 1), 6 }, { wolf, 6 } };
            Assert.True(FinishLevelHelper.CheckMobs(split, LevelProgressType.Forest1));
            Assert.Equal(10, split.Values.Sum(count => count));
        }

        [Fact]
        public void DarkTowerGivesEachWavesMobsAndSumsTheFloorsRewards()
        {
            Put(new DarkTowerSK(), new DarkTowerGSI(), (byte)2);
            Put(new DarkTowerSK(1), new DarkTowerGRSI(), BagType.BagNone, (byte)0, (ushort)100, (byte)1, (byte)0, (byte)2, new[] { MobType.Skeleton, MobType.Bat }, (byte)30);
            Put(new DarkTowerSK(2), new DarkTowerGRSI(), BagType.BagNone, (byte)0, (ushort)150, (byte)0, (byte)2, (byte)1, new[] { MobType.Skeleton }, (byte)30);
            Put(new DarkTowerMobsSK(1, MobType.Skeleton), new DarkTowerMobsGRSI(), (byte)1, (byte)2, (sbyte)0, new byte[] { 4, 6 });
            Put(new DarkTowerMobsSK(1, MobType.Bat), new DarkTowerMobsGRSI(), (byte)1, (byte)2, (sbyte)0, new byte[] { 0, 3 });

            // The second index picks one entry from each mob's byte array. At index 0 that gives 4
            // skeletons and 0 bats, and the zero count is left out.
            Assert.Equal(new Dictionary<MobType, byte> { { MobType.Skeleton, 4 } }, DarkTowerHelper.GetMobs(0, 0));
            Assert.Equal(new Dictionary<MobType, byte> { { MobType.Skeleton, 6 }, { MobType.Bat, 3 } }, DarkTowerHelper.GetMobs(1, 1));
            // Index 5 lies past both arrays' ends, so no mob is returned.
            Assert.Empty(DarkTowerHelper.GetMobs(1, 5));

            Funds funds;
            Dictionary<BagType, byte> bags;
            // Given 9, both floors' rewards are summed: 100 + 150 gold, 1 + 0 and 0 + 2 for the
            // other two funds. BagNone adds no bag.
            DarkTowerHelper.GetReward(9, out funds, out bags);
            Assert.Equal(new Funds(250, 1, 2), funds);
            Assert.Empty(bags);
        }
    }
}
