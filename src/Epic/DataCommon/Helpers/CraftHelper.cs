/*
 * Handles upgrading items with gems. One int item level packs three numbers in groups of three
 * decimal digits: the max craft level, the current craft level and the accumulated stat bonus.
 * CraftParamsFromItemLevel and CraftParamsToItemLevel convert between the packed form and the
 * parts, and the other methods unpack, change and repack through them. Each gem type maps to a
 * fixed GemParams entry. CanCraft checks that the item has craft levels left and that the gem fits
 * the hero. CraftLevel rolls against the gem's success rate and, on success, adds one level and
 * the gem's bonus. GetFunds prices a gem use as a percentage of the item's buy price, with that
 * price converted to gold.
 */
using System.Collections.Generic;
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers
{
    public class CraftHelper
    {
        // Левел - количество улучшений
        public const int DefaultLevel = 0;
        public const int DefaultCraftBonus = 0;
        public const int DefaultMaxCraftLevel = 5;
        /// <summary>
        /// Each crystal of an item's price counts as 400 gold when a craft is priced.
        /// </summary>
        public const int CrystalToGoldRateForCraft = 400;

        public static SlotType[] CraftableSlots = { SlotType.Armor, SlotType.Weapon };

        /// <summary>
        /// Settings for one gem, which can't be changed once constructed. Type is the hero the gem
        /// fits, with Any fitting every hero. SuccessRate is the percent chance that CraftLevel
        /// succeeds, and StatBonus is added to the item's bonus on success and also serves as the
        /// price percent. The two chest chances are percents that this class does not read.
        /// </summary>
        public class GemParams
        {
            public GemParams(HeroType heroType, int success, int bonus, float chestRegular, float chestCrystal)
            {
                Type = heroType;
                SuccessRate = success;
                StatBonus = bonus;
                ChestChanceRegular = chestRegular;
                ChestChanceCrystal = chestCrystal;
            }
            public HeroType Type { get; private set; }
            public int SuccessRate { get; private set; }
            public int StatBonus { get; private set; }
            public float ChestChanceRegular { get; private set; }
            public float ChestChanceCrystal { get; private set; }
        }

// ReSharper disable once InconsistentNaming
        private static readonly Dictionary<BaseItemType, GemParams> GemsSettings = new Dictionary<BaseItemType, GemParams>
        {
            { BaseItemType.GemTutorial, new GemParams(HeroType.Any, 100, 20, 0f, 0f) },  // s= 100%, bonus = 20, chest = 0%, chestCrystal = 0%
            // SwordsMan
            { BaseItemType.GemSword01, new GemParams(HeroType.SwordsMan, 50, 10, 40f, 0f ) },  // s= 50%, bonus = 10, chest = 40%, chestCrystal = 0%
            { BaseItemType.GemSword02, new GemParams(HeroType.SwordsMan, 40, 15, 25f, 0f ) },  // s= 40%, bonus = 15, chest = 25%, chestCrystal = 0%
            { BaseItemType.GemSword03, new GemParams(HeroType.SwordsMan, 30, 20, 15f, 0f ) },  // s= 30%, bonus = 20, chest = 15%, chestCrystal = 0%
            { BaseItemType.GemSword04, new GemParams(HeroType.SwordsMan, 20, 25, 10f, 0f ) },  // s= 20%, bonus = 25, chest = 10%, chestCrystal = 0%
            { BaseItemType.GemSword05, new GemParams(HeroType.SwordsMan, 10, 30, 5f, 0f ) },   // s= 10%, bonus = 30, chest = 5%, chestCrystal = 0%

            { BaseItemType.Gem04P, new GemParams(HeroType.SwordsMan, 100, 15, 2f, 66f ) },   // s= 100%, bonus = 15, chest = 2%, chestCrystal = 66%
            { BaseItemType.Gem03P, new GemParams(HeroType.SwordsMan, 100, 20, 1.5f, 24f ) },   // s= 100%, bonus = 20, chest = 1.5%, chestCrystal = 24%
            { BaseItemType.Gem02P, new GemParams(HeroType.SwordsMan, 100, 25, 0.75f, 6f ) },   // s= 100%, bonus = 25, chest = 0.75%, chestCrystal = 6%
            { BaseItemType.Gem01P, new GemParams(HeroType.SwordsMan, 100, 30, 0.5f, 3f ) },   // s= 100%, bonus = 30, chest = 0.5%, chestCrystal = 3%
            { BaseItemType.GemScroll, new GemParams(HeroType.SwordsMan, 100, 40, 0.25f, 1f ) },   // s= 100%, bonus = 40, chest = 0.25%, chestCrystal = 1%

            // AxeMan
            { BaseItemType.GemAxe01, new GemParams(HeroType.AxeMan, 50, 10, 40f, 0f ) },  // s= 50%, bonus = 10, chest = 40%, chestCrystal = 0%
            { BaseItemType.GemAxe02, new GemParams(HeroType.AxeMan, 40, 15, 25f, 0f ) },  // s= 40%, bonus = 15, chest = 25%, chestCrystal = 0%
            { BaseItemType.GemAxe03, new GemParams(HeroType.AxeMan, 30, 20, 15f, 0f ) },  // s= 30%, bonus = 20, chest = 15%, chestCrystal = 0%
            { BaseItemType.GemAxe04, new GemParams(HeroType.AxeMan, 20, 25, 10f, 0f ) },  // s= 20%, bonus = 25, chest = 10%, chestCrystal = 0%
            { BaseItemType.GemAxe05, new GemParams(HeroType.AxeMan, 10, 30, 5f, 0f ) },   // s= 10%, bonus = 30, chest = 5%, chestCrystal = 0%

            { BaseItemType.Gem04A, new GemParams(HeroType.AxeMan, 100, 15, 2f, 66f ) },   // s= 100%, bonus = 15, chest = 2%, chestCrystal = 66%
            { BaseItemType.Gem03A, new GemParams(HeroType.AxeMan, 100, 20, 1.5f, 24f ) },   // s= 100%, bonus = 20, chest = 1.5%, chestCrystal = 24%
            { BaseItemType.Gem02A, new GemParams(HeroType.AxeMan, 100, 25, 0.75f, 6f ) },   // s= 100%, bonus = 25, chest = 0.75%, chestCrystal = 6%
            { BaseItemType.Gem01A, new GemParams(HeroType.AxeMan, 100, 30, 0.5f, 3f ) },   // s= 100%, bonus = 30, chest = 0.5%, chestCrystal = 3%
            { BaseItemType.GemScroll2, new GemParams(HeroType.AxeMan, 100, 40, 0.25f, 1f ) },   // s= 100%, bonus = 40, chest = 0.25%, chestCrystal = 1%

            // Archer
            { BaseItemType.GemBow01, new GemParams(HeroType.Archer, 50, 10, 40f, 0f ) },  // s= 50%, bonus = 10, chest = 40%, chestCrystal = 0%
            { BaseItemType.GemBow02, new GemParams(HeroType.Archer, 40, 15, 25f, 0f ) },  // s= 40%, bonus = 15, chest = 25%, chestCrystal = 0%
            { BaseItemType.GemBow03, new GemParams(HeroType.Archer, 30, 20, 15f, 0f ) },  // s= 30%, bonus = 20, chest = 15%, chestCrystal = 0%
            { BaseItemType.GemBow04, new GemParams(HeroType.Archer, 20, 25, 10f, 0f ) },  // s= 20%, bonus = 25, chest = 10%, chestCrystal = 0%
            { BaseItemType.GemBow05, new GemParams(HeroType.Archer, 10, 30, 5f, 0f ) },   // s= 10%, bonus = 30, chest = 5%, chestCrystal = 0%

            { BaseItemType.Gem04B, new GemParams(HeroType.Archer, 100, 15, 2f, 66f ) },   // s= 100%, bonus = 15, chest = 2%, chestCrystal = 66%
            { BaseItemType.Gem03B, new GemParams(HeroType.Archer, 100, 20, 1.5f, 24f ) },   // s= 100%, bonus = 20, chest = 1.5%, chestCrystal = 24%
            { BaseItemType.Gem02B, new GemParams(HeroType.Archer, 100, 25, 0.75f, 6f ) },   // s= 100%, bonus = 25, chest = 0.75%, chestCrystal = 6%
            { BaseItemType.Gem01B, new GemParams(HeroType.Archer, 100, 30, 0.5f, 3f ) },   // s= 100%, bonus = 30, chest = 0.5%, chestCrystal = 3%
            { BaseItemType.GemScroll3, new GemParams(HeroType.Archer, 100, 40, 0.25f, 1f ) },   // s= 100%, bonus = 40, chest = 0.25%, chestCrystal = 1%

            // Mage
            { BaseItemType.GemStaff01, new GemParams(HeroType.Mage, 50, 10, 40f, 0f ) },  // s= 50%, bonus = 10, chest = 40%, chestCrystal = 0%
            { BaseItemType.GemStaff02, new GemParams(HeroType.Mage, 40, 15, 25f, 0f ) },  // s= 40%, bonus = 15, chest = 25%, chestCrystal = 0%
            { BaseItemType.GemStaff03, new GemParams(HeroType.Mage, 30, 20, 15f, 0f ) },  // s= 30%, bonus = 20, chest = 15%, chestCrystal = 0%
            { BaseItemType.GemStaff04, new GemParams(HeroType.Mage, 20, 25, 10f, 0f ) },  // s= 20%, bonus = 25, chest = 10%, chestCrystal = 0%
            { BaseItemType.GemStaff05, new GemParams(HeroType.Mage, 10, 30, 5f, 0f ) },   // s= 10%, bonus = 30, chest = 5%, chestCrystal = 0%

            { BaseItemType.Gem04M, new GemParams(HeroType.Mage, 100, 15, 2f, 66f ) },   // s= 100%, bonus = 15, chest = 2%, chestCrystal = 66%
            { BaseItemType.Gem03M, new GemParams(HeroType.Mage, 100, 20, 1.5f, 24f ) },   // s= 100%, bonus = 20, chest = 1.5%, chestCrystal = 24%
            { BaseItemType.Gem02M, new GemParams(HeroType.Mage, 100, 25, 0.75f, 6f ) },   // s= 100%, bonus = 25, chest = 0.75%, chestCrystal = 6%
            { BaseItemType.Gem01M, new GemParams(HeroType.Mage, 100, 30, 0.5f, 3f ) },   // s= 100%, bonus = 30, chest = 0.5%, chestCrystal = 3%
            { BaseItemType.GemScroll4, new GemParams(HeroType.Mage, 100, 40, 0.25f, 1f ) },   // s= 100%, bonus = 40, chest = 0.25%, chestCrystal = 1%
        };

        /// <summary>
        /// Gives null for item types missing from the table. Callers treat that as a type that
        /// can't be used for crafting and that costs nothing.
        /// </summary>
        public static GemParams GetGemParams(BaseItemType baseItemType)
        {
            GemParams gemParams;
            return GemsSettings.TryGetValue(baseItemType, out gemParams) ? gemParams : null;
        }

        public static Funds GetFunds(BaseItemType baseItemType, Funds buyItemFunds)
        {
            // The tutorial gem is free, even though its table bonus of 20 would otherwise price it
            // at 20%.
            if (baseItemType == BaseItemType.GemTutorial)
            {
                return new Funds(0, 0, 0);
            }

            GemParams gemParams = GetGemParams(baseItemType);
            // The price percent is the gem's StatBonus, so a bonus-30 gem costs 30% of the item's
            // price.
            return gemParams != null ? GetFunds(gemParams.StatBonus, buyItemFunds) : new Funds(0, 0, 0);
        }

        public static Funds GetFunds(int upgradePercent, Funds buyItemFunds)
        {
            // For example, an item priced at 1000 gold plus 2 crystals comes to 1000 + 2 × 400 =
            // 1800. At 15% that is 270. At very small prices the rounding lifts the result: 10
            // gold at 5% is 0.5, which BaseHelper.Round turns into 1. The result is returned in
            // the first Funds component.
            float priceConvertedInGold = buyItemFunds.Gold + buyItemFunds.Crystal * CrystalToGoldRateForCraft;
            priceConvertedInGold = priceConvertedInGold * upgradePercent * 0.01f;
            return new Funds(BaseHelper.Round(priceConvertedInGold), 0, 0);
        }

        /// <summary>
        /// Prices the whole accumulated bonus unpacked from the item level as one percentage of the
        /// buy price. For example, bonus 45 on a 1000-gold item gives 450.
        /// </summary>
        public static Funds GetSumFundsByLevel(Funds buyItemFunds, int itemLevel)
        {
            int craftLevel, craftBonus, craftMaxLevel;
            CraftParamsFromItemLevel(itemLevel, out craftLevel, out craftBonus, out craftMaxLevel);
            return GetFunds(craftBonus, buyItemFunds);
        }

        public static void CraftParamsFromItemLevel(int itemLevel, out int craftLevel, out int craftBonus, out int craftMaxLevel)
        {
            // itemLevel equals max × 1,000,000 + level × 1000 + bonus. For example, 5,002,025
            // unpacks to bonus 25, level 2 and max 5.
            craftBonus = itemLevel % 1000;
            int temp = itemLevel / 1000;
            craftLevel = temp % 1000;
            craftMaxLevel = temp / 1000;
        }

        public static void CraftParamsToItemLevel(int craftLevel, int craftBonus, int craftMaxLevel, out int itemLevel)
        {
            // This is the inverse of CraftParamsFromItemLevel. The bonus and the level must each
            // stay within 0 to 999, or they carry into the next group when the value is unpacked
            // again.
            itemLevel = (craftMaxLevel * 1000 + craftLevel) * 1000 + craftBonus;
        }

        public static bool CanCraft(int itemLevel, BaseItemType gemBaseItemType, HeroType heroType)
        {
            int craftLevel, craftBonus, craftMaxLevel;
            CraftParamsFromItemLevel(itemLevel, out craftLevel, out craftBonus, out craftMaxLevel);

            // An item whose max craft level is 0 can never be crafted. An item stops being
            // craftable once its level reaches its max, as with 5,005,xxx.
            if (craftLevel >= craftMaxLevel)
            {
                return false;
            }

            var gemParams = GetGemParams(gemBaseItemType);
            if (gemParams == null)
            {
                return false;
            }
            // A gem for Any fits every hero; any other gem must match the given hero type exactly.
            if (gemParams.Type != HeroType.Any && gemParams.Type != heroType)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Doesn't check the max level or the hero type, since those checks are in CanCraft. On
        /// failure, or for a type that isn't a gem, itemLevel is left unchanged and false is
        /// returned.
        /// </summary>
        public static bool CraftLevel(BaseItemType baseItemType, ref int itemLevel)
        {
            var gemParams = GetGemParams(baseItemType);
            if (gemParams != null)
            {
                // The roll is compared with SuccessRate as a percent, so a rate-40 gem succeeds
                // when the roll is 40 or lower.
                var chanceDice = Util.RandomRange(1, 101);
                if (chanceDice <= gemParams.SuccessRate)
                {
                    int craftLevel, craftBonus, craftMaxLevel;
                    CraftParamsFromItemLevel(itemLevel, out craftLevel, out craftBonus, out craftMaxLevel);
                    // For example, item 5,002,025 with GemSword02 (bonus 15) becomes level 3 with
                    // bonus 40, which repacks as 5,003,040. The max level is untouched.
                    craftLevel++;
                    craftBonus += (int)gemParams.StatBonus;
                    CraftParamsToItemLevel(craftLevel, craftBonus, craftMaxLevel ,out itemLevel);
                    return true;
                }
            }
            // в случае неудачи CraftLevel вернет false            
            return false;
        }
    }
}
