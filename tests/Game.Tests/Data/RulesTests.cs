/*
 * Checks the game's rule helpers against fixed inputs and expected outputs. The areas covered are
 * experience curves, mission, raid and tower rewards, crafting codes, dungeon timing, prices, hero
 * and ability unlocks, event rewards, message and dictionary encoding, and Funds arithmetic.
 * Helpers that read stored records get them through the static Storage.persistence, which the
 * constructor points at an in-memory Items table and Dispose clears. A test that needs a stored
 * value writes an object array into Items.Data first. Any other key reads as null, so helpers fall
 * back to the values passed in.
 */
using System;
using System.Collections.Generic;
using Epic.DataCommon;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Helpers.GameEventHelpers;
using Epic.DataCommon.Types;
using Xunit;

namespace Game.Tests.Data
{
    /// <summary>
    /// The game's rules (Epic.DataCommon.Helpers) and the storage items they read.
    /// </summary>
    public class RulesTests : IDisposable
    {
        /// <summary>
        /// The game's storage of server items, which the game hands to Epic.DataCommon.Storage.
        /// </summary>
        private class Items : IStoragePersistence
        {
            /// <summary>
            /// Field values of each stored record, in the order its item type reads them, keyed by
            /// StorageKey. Tests fill it directly before calling a helper.
            /// </summary>
            public readonly Dictionary<StorageKey, object[]> Data = new Dictionary<StorageKey, object[]>();

            /// <summary>
            /// TryGetValue leaves value null for an absent key, so an unset record reaches the item
            /// constructor as null instead of throwing.
            /// </summary>
            private object[] Get(StorageKey key)
            {
                object[] value;
                Data.TryGetValue(key, out value);
                return value;
            }

            /// <summary>
            /// Each call builds a new item from whatever Data holds at that moment. An entry added
            /// partway through a test, such as the chest price further down, is therefore seen by
            /// the next helper call.
            /// </summary>
            public ChestStorageItem ChestItem(StorageKey key) { return new ChestStorageItem(key, Get(key)); }
            public CrystalShopStorageItem CrystalShopItem(StorageKey key) { return new CrystalShopStorageItem(key, Get(key)); }
            public ResourcesShopStorageItem ResourcesShopItem(StorageKey key) { return new ResourcesShopStorageItem(key, Get(key)); }
            public DungeonConstStorageItem DungeonConstItem(StorageKey key) { return new DungeonConstStorageItem(key, Get(key)); }
            public MysteryChestStorageItem MysteryChestItem(StorageKey key) { return new MysteryChestStorageItem(key, Get(key)); }
        }

        private readonly Items _items = new Items();

        public RulesTests()
        {
            // Storage.persistence is static and shared by every helper. xUnit makes a new instance
            // per test, so each test gets an empty table here, and Dispose clears it so it does
            // not reach the next test.
            Storage.persistence = _items;
        }

        public void Dispose()
        {
            Storage.persistence = null;
        }

        [Fact]
        public void ExperienceLevelsFollowTheLevelCurve()
        {
            // 149 is still level 1 and 150 opens level 2, whose band runs from 150 to 400;
            // GetExp(2) returns that lower bound. The last check ties DeltaExp, taken at the exact
            // start of level 34, to the width of that level's band.
            Assert.Equal(1, ExpHelper.Calc(149).level);
            var range = ExpHelper.Calc(150);
            Assert.Equal(new[] { 2, 150, 400 }, new[] { range.level, range.previous, range.next });
            Assert.Equal(150, ExpHelper.GetExp(2));
            Assert.Equal(400, ExpHelper.DeltaExp(140, 2));
            Assert.Equal(ExpHelper.GetExp(35) - ExpHelper.GetExp(34), ExpHelper.DeltaExp(ExpHelper.GetExp(34), 5));
        }

        [Fact]
        public void LevelExperienceDropsToAFifthFromTheLocationsLevelAndBagsGoToBossOrMobs()
        {
            // Forest1 gives 289 at level 9 but 72 at level 14, a fifth of the full 360 that
            // GetFullExp still reports at 14; Home gives nothing. Forest2 puts all 3 bags on the
            // boss and none on mobs.
            Assert.Equal(289, FinishLevelHelper.GetExp((int)LevelProgressType.Forest1, 9));
            Assert.Equal(72, FinishLevelHelper.GetExp((int)LevelProgressType.Forest1, 14));
            Assert.Equal(360, FinishLevelHelper.GetFullExp((int)LevelProgressType.Forest1, 14));
            Assert.Equal(0, FinishLevelHelper.GetExp((int)LevelProgressType.Home, 5));
            Assert.Equal(new[] { 3, 0, 3 }, new[] { FinishLevelHelper.GetBossBagCount(LevelProgressType.Forest2), FinishLevelHelper.GetMobBagCount(LevelProgressType.Forest2), FinishLevelHelper.GetBagCount(LevelProgressType.Forest1) });
            Assert.Equal(1, FinishLevelHelper.GetMaxMobTypeCount(LevelProgressType.Forest2)[MobType.LichGoblin]);
        }

        [Fact]
        public void RaidRewardsGrowByTier()
        {
            // Nazgul pays 285 at level 20 and 400 at level 30 in the first component, with the
            // third rising from 3 to 5. Dragon pays in all three components.
            Assert.Equal(new Funds(285, 0, 3), FinishRaidHelper.GetFunds(RaidType.Nazgul, 20));
            Assert.Equal(new Funds(400, 0, 5), FinishRaidHelper.GetFunds(RaidType.Nazgul, 30));
            Assert.Equal(new Funds(1300, 1, 30), FinishRaidHelper.GetFunds(RaidType.Dragon, 26));
            Assert.Equal(new[] { 1000, 5100, 7, 5 }, new[] { FinishRaidHelper.GetExperience(RaidType.Nazgul, 11), FinishRaidHelper.GetExperience(RaidType.Dragon, 31), FinishRaidHelper.GetReputation(RaidType.Dragon, 24), FinishRaidHelper.GetBagCount(RaidType.Dragon) });
        }

        [Fact]
        public void TowerFloorsPayMoreEveryFifthFloorAndARunEarnsABonus()
        {
            Funds funds;
            int score;
            // With the last flag set, (4, 5) yields 264 in the first component and a score of 624,
            // while (5, 4) yields no funds. score is an out variable that is reused below.
            FinishTowerLevelHelper.GetReward(4, 5, out funds, out score, true);
            Assert.Equal(new Funds(264, 0, 0), funds);
            Assert.Equal(624, score);
            FinishTowerLevelHelper.GetReward(5, 4, out funds, out score);
            Assert.Equal(new Funds(0, 0, 0), funds);

            short level;
            // The packed value holds the score in the thousands and the level below them: 45012 =
            // 45 * 1000 + 12.
            FinishTowerLevelHelper.ParseTowerInfo(45012, out level, out score);
            Assert.Equal(12, level);
            Assert.Equal(45, score);
            Assert.Equal(new Funds(65, 0, 0), FinishTowerLevelHelper.GetEnterFunds(3));
        }

        [Fact]
        public void CraftingPacksItsLevelAndGemsFitTheirHeroUpToTheCap()
        {
            int craftLevel, craftBonus, craftMaxLevel, itemLevel;
            // An item level packs max level, craft level and bonus as max * 1000000 + level * 1000
            // + bonus. So 5002030 gives 5, 2 and 30, and CraftParamsToItemLevel rebuilds the same
            // number.
            CraftHelper.CraftParamsFromItemLevel(5002030, out craftLevel, out craftBonus, out craftMaxLevel);
            Assert.Equal(new[] { 2, 30, 5 }, new[] { craftLevel, craftBonus, craftMaxLevel });
            CraftHelper.CraftParamsToItemLevel(2, 30, 5, out itemLevel);
            Assert.Equal(5002030, itemLevel);

            // A hero's gem fits only that hero, while the tutorial gem fits any hero. 5005030
            // already has level 5 at its max of 5, so it cannot be crafted further.
            Assert.True(CraftHelper.CanCraft(5002030, BaseItemType.GemSword01, HeroType.SwordsMan));
            Assert.True(CraftHelper.CanCraft(5002030, BaseItemType.GemTutorial, HeroType.Mage));
            Assert.False(CraftHelper.CanCraft(5002030, BaseItemType.GemSword01, HeroType.Archer));
            Assert.False(CraftHelper.CanCraft(5005030, BaseItemType.GemSword01, HeroType.SwordsMan));

            // From a base of (100, 1, 0), the sword gem costs 50 in the first component and the
            // tutorial gem costs nothing. A potion has no gem parameters.
            Assert.Equal(new Funds(50, 0, 0), CraftHelper.GetFunds(BaseItemType.GemSword01, new Funds(100, 1, 0)));
            Assert.Equal(new Funds(0, 0, 0), CraftHelper.GetFunds(BaseItemType.GemTutorial, new Funds(100, 1, 0)));
            Assert.Null(CraftHelper.GetGemParams(BaseItemType.LifePotion));

            // itemLevel still holds 5002030 from above. Gem01A raises the level by one and the
            // bonus by 30, giving 5003060. A non-gem returns false and leaves the value as it was.
            Assert.True(CraftHelper.CraftLevel(BaseItemType.Gem01A, ref itemLevel));
            Assert.Equal(5003060, itemLevel);
            Assert.False(CraftHelper.CraftLevel(BaseItemType.LifePotion, ref itemLevel));
            Assert.Equal(5003060, itemLevel);
        }

        [Fact]
        public void DungeonProgressRoundTripsAndPricesFollowTheDungeonsConstants()
        {
            // Two dungeons are encoded as pairs of level number and next start time, then decoded
            // back in order. Null data gives both dungeons at level 1.
            var progress = DungeonLevelHelper.GetDungeonInfo(DungeonLevelHelper.DungeonInfoToBytes(new object[] { 3, 100, 2, 0 }));
            Assert.Equal(new[] { 3, 100, 2, 0 }, new[] { progress[0].LevelNumber, progress[0].NextStartTime, progress[1].LevelNumber, progress[1].NextStartTime });
            Assert.Equal(new[] { 1, 1 }, Array.ConvertAll(DungeonLevelHelper.GetDungeonInfo(null), p => p.LevelNumber));

            // Restarting with a start time an hour ahead costs 5 in the second component; with one
            // already past it costs 1.
            Assert.Equal(new Funds(0, 5, 0), DungeonLevelHelper.GetRestartPrice(Util.Now + 3600));
            Assert.Equal(new Funds(0, 1, 0), DungeonLevelHelper.GetRestartPrice(Util.Now - 60));

            // Each dungeon reads its own constants key, so both keys are set. TimeNextStart gives
            // 40 minutes for 4 and 60 minutes for 9, and the Swamp teeth drop is 4 at level 2 and
            // 5 at level 3. An Invalid dungeon has no storage entry and throws
            // KeyNotFoundException.
            _items.Data[StorageKey.DungeonDesertConst] = new object[] { 10, 60, 2, 5 };
            _items.Data[StorageKey.DungeonSwampConst] = new object[] { 10, 60, 2, 5 };
            Assert.Equal(40 * 60, DungeonLevelHelper.TimeNextStart(4, DungeonType.Desert));
            Assert.Equal(60 * 60, DungeonLevelHelper.TimeNextStart(9, DungeonType.Desert));
            Assert.Equal(new Funds(0, 0, 4), DungeonLevelHelper.GetTeethDrop(DungeonType.Swamp, 2));
            Assert.Equal(new Funds(0, 0, 5), DungeonLevelHelper.GetTeethDrop(DungeonType.Swamp, 3));
            Assert.Throws<KeyNotFoundException>(() => DungeonLevelHelper.GetDungeonStorage(DungeonType.Invalid));
        }

        [Fact]
        public void ItemPricesUseTheStoredChestPricesTheCrystalShopAndTheCraftLevel()
        {
            // With no stored chest record, the given price of 700 is used. Once
            // GemChestRegularPrice holds 900, that stored price replaces it.
            Assert.Equal(new Funds(700, 0, 0), ItemHelper.BuyPrice(new Funds(700, 0, 0), 0, 191, SlotType.GemChest, QualityType.Normal));
            _items.Data[StorageKey.GemChestRegularPrice] = new object[] { 900, false };
            Assert.Equal(new Funds(900, 0, 0), ItemHelper.BuyPrice(new Funds(700, 0, 0), 0, 191, SlotType.GemChest, QualityType.Normal));

            _items.Data[StorageKey.CrystalShop] = new object[] { true, 3 };
            // With the crystal shop record set to (true, 3), a crystal armour of craft level
            // 5002000 and a base of 10 costs 42 in the second component.
            Assert.Equal(new Funds(0, 42, 0), ItemHelper.BuyPrice(new Funds(0, 10, 0), 5002000, 500, SlotType.Armor, QualityType.Crystal));

            // A normal item sells for a tenth of its price. The default craft level 5000000
            // unpacks as max 5, level 0 and bonus 0.
            Assert.Equal(new Funds(10, 0, 0), ItemHelper.SellFunds(new Funds(100, 0, 0), 0, QualityType.Normal, false));
            Assert.Equal(5000000, ItemHelper.DefaultItemCraftLevelOrCount(true));
        }

        [Fact]
        public void HeroAbilityAndMagicBoxRules()
        {
            // The Mage unlocks free from level 20 but not at 19, and otherwise costs 100 in the
            // second component. The AxeMan is not free even at 30. ExpForParty gives 30 for 100
            // and 1 for 1.
            Assert.True(HeroHelper.CanBeUnlockedForFree(HeroType.Mage, 20));
            Assert.False(HeroHelper.CanBeUnlockedForFree(HeroType.Mage, 19));
            Assert.False(HeroHelper.CanBeUnlockedForFree(HeroType.AxeMan, 30));
            Assert.Equal(new Funds(0, 100, 0), HeroHelper.GetHeroPriceUnlock(HeroType.Mage));
            Assert.Equal(new[] { 30, 1 }, new[] { HeroHelper.ExpForParty(100), HeroHelper.ExpForParty(1) });

            // No ability unlocks at level 4; Escape comes at 5 and Buff at 20. Unlocking a locked
            // ability costs 25 in the second component. Level 3 costs are in the first component,
            // with Escape costing twice Directional, and level 6 moves the cost to the second
            // component.
            Assert.Null(AbilityHelper.GetAbilityTypeForUnlockByLevel(4));
            Assert.Equal(AbilityType.Escape, AbilityHelper.GetAbilityTypeForUnlockByLevel(5));
            Assert.Equal(AbilityType.Buff, AbilityHelper.GetAbilityTypeForUnlockByLevel(20));
            Assert.Equal(new Funds(0, 25, 0), AbilityHelper.GetFunds(AbilityHelper.LockAbilityValue, AbilityType.Escape));
            Assert.Equal(new Funds(4000, 0, 0), AbilityHelper.GetFunds(3, AbilityType.Directional));
            Assert.Equal(new Funds(8000, 0, 0), AbilityHelper.GetFunds(3, AbilityType.Escape));
            Assert.Equal(new Funds(0, 37, 0), AbilityHelper.GetFunds(6, AbilityType.Directional));
            Assert.Equal(new[] { 1, 22, 32, 23 }, new[] { AbilityHelper.GetAllowedCharacterLevel(AbilityType.Buff, 0), AbilityHelper.GetAllowedCharacterLevel(AbilityType.Directional, 6), AbilityHelper.GetAllowedCharacterLevel(AbilityType.Escape, 11), AbilityHelper.GetAllowedCharacterLevel(AbilityType.Buff, 3) });

            // The box is available once Pending seconds have passed, and not immediately. No
            // further box is available at MagicBoxMaxCount.
            Assert.True(MagicBoxHelper.IsAvailable(Util.Now - MagicBoxHelper.Pending));
            Assert.False(MagicBoxHelper.IsAvailable(Util.Now));
            Assert.Equal(new[] { 1, 0 }, new[] { MagicBoxHelper.GetCount(BaseItemType.Crystals, LevelProgressType.Forest1), MagicBoxHelper.GetCount(BaseItemType.Gold, LevelProgressType.Forest1) });
            Assert.False(MagicBoxHelper.IsAvailableByCount(MagicBoxHelper.MagicBoxMaxCount));
        }

        [Fact]
        public void EventRewardsFollowThePlaceBracket()
        {
            Funds funds;
            int reputation;
            // First place pays 5 in the third component and 40 reputation; place 500 pays 250 in
            // the first component and 3 reputation. Assert.Throws matches the exact type, so an
            // event kind without a helper must throw a plain Exception.
            HelperLibrary.GetInstance(GameEventType.Mob).Reward(1, 0, out funds, out reputation);
            Assert.Equal(new Funds(0, 0, 5), funds);
            Assert.Equal(40, reputation);
            HelperLibrary.GetInstance(GameEventType.Mob).Reward(500, 0, out funds, out reputation);
            Assert.Equal(new Funds(250, 0, 0), funds);
            Assert.Equal(3, reputation);
            Assert.Throws<Exception>(() => HelperLibrary.GetInstance(GameEventType.DarkTower));
        }

        [Fact]
        public void MessagesAndPairsReadBackAsWrittenAndAmountsRoundToAtLeastOne()
        {
            // Fields are joined in order and the enum is written as its number, so Mob becomes
            // "2". DeSerializeMessage returns every field as a string.
            string message = GameEventHelper.SerializeMessage(7, 1, GameEventType.Mob, 3600, 12, "Arthur");
            Assert.Equal(new[] { "7", "1", "2", "3600", "12", "Arthur" }, AbstractSerializeHelper.DeSerializeMessage(message));
            // An empty field keeps its place on reading.
            Assert.Equal(new[] { "5", "News", "", "1000" }, AbstractSerializeHelper.DeSerializeMessage(GameNewHelper.SerializeMessage(5, "News", "", 1000)));

            var kills = new Dictionary<MobType, int> { { MobType.Wolf, 12 }, { MobType.Bat, 3 } };
            // Each pair is written as the key's enum number, "=", the value and ";". Parsing that
            // text returns an equal dictionary.
            string text = DictionaryVsString.DictionaryToString(kills);
            Assert.Equal((int)MobType.Wolf + "=12;" + (int)MobType.Bat + "=3;", text);
            Assert.Equal(kills, DictionaryVsString.StringToDictionary<MobType, int>(text));

            // Round turns a positive value below 1 into 1 and rounds 2.4 down to 2, while 0 and
            // negative values give 0.
            Assert.Equal(new[] { 1, 2, 0, 0 }, new[] { BaseHelper.Round(0.3), BaseHelper.Round(2.4), BaseHelper.Round(0), BaseHelper.Round(-2) });
        }

        [Fact]
        public void FundsArithmeticRefusesNegativeResults()
        {
            Funds missing;
            // Has reports, per component, only what is short. The first component is covered, and
            // the second lacks 3 - 1 = 2. Subtraction that would go negative throws a plain
            // Exception instead. Addition works per component.
            Assert.False(new Funds(10, 1, 0).Has(new Funds(5, 3, 0), out missing));
            Assert.Equal(new Funds(0, 2, 0), missing);
            Assert.Throws<Exception>(() => new Funds(10, 1, 0) - new Funds(5, 3, 0));
            Assert.Equal(new Funds(15, 2, 1), new Funds(10, 1, 0) + new Funds(5, 1, 1));
        }
    }
}
