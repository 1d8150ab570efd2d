/*
 * Keeps a craftable item's progress (maximum craft level, current craft level and accumulated stat
 * bonus) packed into one int itemLevel. It also decides whether a gem may be applied to that item
 * and rolls the result. The static constructor fills GemsSettings, which GetGemParams reads.
 * CanCraft, CraftLevel and GetFunds all go through GetGemParams. CanCraft checks eligibility, and
 * CraftLevel does the random roll and rewrites itemLevel. GetFunds prices an upgrade as a
 * percentage of the item's purchase cost, with crystals converted to gold first.
 */
using System;
using System.Collections.Generic;
using Common.Types;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;
using Obravel.ClientServerAPI.Utils;

namespace Common.Helpers
{
    public class CraftHelper
    {
        /// <summary>
        /// Per-gem numbers. CraftLevel compares SuccessRate against a roll in the 1..100 style as a
        /// percentage. StatBonus is added to the packed bonus and also serves as the price
        /// percentage in GetFunds.
        /// </summary>
        public class BaseGemParams
        {
            public BaseGemParams(int success, int bonus, float chestRegular, float chestCrystal)
            {
                SuccessRate = success;
                StatBonus = bonus;
                ChestChanceRegular = chestRegular;
                ChestChanceCrystal = chestCrystal;
            }

            public int SuccessRate { get; private set; }
            public int StatBonus { get; private set; }
            public float ChestChanceRegular { get; private set; }
            public float ChestChanceCrystal { get; private set; }
        }
        public class GemParams
        {
            public GemParams(HeroType heroType, BaseGemParams baseParams)
            {
                Type = heroType;
                Params = baseParams;
            }

            public HeroType Type { get; private set; }
            public BaseGemParams Params { get; private set; }
        }

        public const int DefaultLevel               = 0;
        public const int DefaultCraftBonus          = 0;
        public const int DefaultMaxCraftLevel       = 5;
        /// <summary>
        /// Объект заточки (броня, оружие) - объект на котором новые статы
        /// необходимо складывать как сумму (суммрование статов), а не переопределять 
        /// как в случае с баффами/купленными вещами.
        /// </summary>
        public static SlotType[] CraftableSlots = new[] {SlotType.Armor, SlotType.Weapon};
        /// <summary>
        /// In GetFunds each crystal of the purchase price counts as 400 gold before the percentage
        /// is applied.
        /// </summary>
        public const int    CrystalToGoldRateForCraft   = 400;
        private static readonly BaseGemParams BaseGem = new BaseGemParams(100, 20, 0, 0);
        /// <summary>
        /// Rows are taken by index in the static constructor. Each hero's gem range starts again at
        /// row 0 in enum order, so a gem's row depends on its position within its own range.
        /// </summary>
        private static readonly BaseGemParams[] BaseGemParamses = new[]
            {
                new BaseGemParams(50,   10,   40,  0),
                new BaseGemParams(40,   15,   25,  0),
                new BaseGemParams(30,   20,   15,  0),
                new BaseGemParams(20,   25,   10,  0),
                new BaseGemParams(10,   30,   5,   0),
                new BaseGemParams(100,  15,   2,   66),
                new BaseGemParams(100,  20,   1.5f,   24),
                new BaseGemParams(100,  25,   0.75f,   6),
                new BaseGemParams(100,  30,   0.5f,    3),
                new BaseGemParams(100,  40,   0.25f,    1),
            };
        /// <summary>
        /// The tutorial gem uses BaseGem (100% success, +20 bonus) and fits any hero. Each other
        /// gem is added by the static constructor.
        /// </summary>
        private static readonly Dictionary<BaseItemType, GemParams> GemsSettings = new Dictionary<BaseItemType, GemParams>
        {
            { BaseItemType.GemTutorial, new GemParams(HeroType.Any, BaseGem) },
        };
        /// <summary>
        /// Walks each hero's gem enum range in order and assigns table rows from index 0. The
        /// ranges must be disjoint, or Dictionary.Add throws on the repeated key. BaseGemParamses
        /// must also have at least as many rows as the longest range.
        /// </summary>
        static CraftHelper()
        {
            var count = 0;
            for (var gemType = BaseItemType.GemSwordsMan1; gemType <= BaseItemType.GemSwordsMan4; gemType++)
            {
                GemsSettings.Add(gemType, new GemParams(HeroType.SwordsMan, BaseGemParamses[count]));
                count++;
            }

            count = 0;
            for (var gemType = BaseItemType.GemAxeMan1; gemType <= BaseItemType.GemAxeMan4; gemType++)
            {
                GemsSettings.Add(gemType, new GemParams(HeroType.AxeMan, BaseGemParamses[count]));
                count++;
            }

            count = 0;
			for (var gemType = BaseItemType.GemArcher1; gemType <= BaseItemType.GemArcher4; gemType++)
            {
                GemsSettings.Add(gemType, new GemParams(HeroType.Archer, BaseGemParamses[count]));
                count++;
            }

            count = 0;
			for (var gemType = BaseItemType.GemWizard1; gemType <= BaseItemType.GemWizard4; gemType++)
            {
                GemsSettings.Add(gemType, new GemParams(HeroType.Mage, BaseGemParamses[count]));
                count++;
            }
        }

        public static GemParams GetGemParams(BaseItemType baseItemType)
        {
            GemParams result;
            // A type that is not a registered gem yields null. Callers treat null as "not a gem".
            return GemsSettings.TryGetValue(baseItemType, out result) ? result : null;
        }

        public static Funds GetFunds(BaseItemType baseItemType, Funds buyItemFunds)
        {
            // Tutorial gems cost nothing, and unregistered types also return an empty Funds.
            if (baseItemType == BaseItemType.GemTutorial)
                return new Funds();

            var gemParams = GetGemParams(baseItemType);
            if (gemParams != null)
                return GetFunds(gemParams.Params.StatBonus, buyItemFunds);
            return new Funds();
        }

        /// <summary>
        /// Example: a purchase price of 1000 gold and 2 crystals with upgradePercent 15 gives 1000
        /// + 2*400 = 1800, then 1800 * 0.15 = 270. That 270 goes into the one-argument Funds
        /// constructor after BaseHelper.Round.
        /// </summary>
        public static Funds GetFunds(int upgradePercent, Funds buyItemFunds)
        {
            float funds = buyItemFunds.Gold + buyItemFunds.Crystal * CrystalToGoldRateForCraft;
            funds *= upgradePercent * 0.01f;
            return new Funds(BaseHelper.Round(funds));
        }

        /// <summary>
        /// Uses only the bonus part of itemLevel as the percentage, so the price reflects every
        /// bonus accumulated so far.
        /// </summary>
        public static Funds GetSumFundsByLevel(Funds buyItemFunds, int itemLevel)
        {
            int level, bonus, maxLevel;
            CraftParamsFromItemLevel(itemLevel, out level, out bonus, out maxLevel);
            return GetFunds(bonus, buyItemFunds);
        }

        /// <summary>
        /// The layout is itemLevel = maxLevel*1,000,000 + level*1000 + bonus. Example: 5,003,075
        /// decodes to bonus 75, level 3 and maxLevel 5. Bonus and level must stay below 1000 to
        /// survive a round trip.
        /// </summary>
        public static void CraftParamsFromItemLevel(int itemLevel, out int craftLevel, out int craftBonus, out int craftMaxLevel)
        {
            craftBonus = itemLevel % 1000;
            var tmp = itemLevel / 1000;
            craftLevel = tmp % 1000;
            craftMaxLevel = tmp / 1000;
        }

        public static void CraftParamsToItemLevel(int craftLevel, int craftBonus, int craftMaxLevel, out int itemLevel)
        {
            // Inverse of CraftParamsFromItemLevel. A bonus or level of 1000 or more spills into
            // the next field.
            itemLevel = (craftMaxLevel * 1000 + craftLevel) * 1000 + craftBonus;
        }

        /// <summary>
        /// Выполнить проверку, возможно ли вообще точить данный предмет.
        /// </summary>
        public static bool CanCraft(int itemLevel, BaseItemType gemBaseItemType, HeroType heroType)
        {
            int level, bonus, maxLevel;
            CraftParamsFromItemLevel(itemLevel, out level, out bonus, out maxLevel);
            // An itemLevel below 1,000,000 has maxLevel 0, so it can never be crafted.
            if (level >= maxLevel)
                return false;

            // An item that is not a registered gem cannot be used for crafting.
            var gem = GetGemParams(gemBaseItemType);
            if (gem == null)
                return false;
            // A gem bound to a hero type fits only that hero. HeroType.Any fits every hero.
            if (gem.Type != HeroType.Any && gem.Type != heroType)
                return false;
            return true;
        }

        /// <summary>
        /// Does not check the level cap or the hero type, so call CanCraft first. itemLevel changes
        /// only on success: level goes up by one, StatBonus is added to the bonus, and maxLevel is
        /// kept. It returns false, with itemLevel untouched, on a failed roll or an unregistered
        /// gem.
        /// </summary>
        public static bool CraftLevel(BaseItemType baseItemType, ref int itemLevel)
        {
            var gem = GetGemParams(baseItemType);
            if (gem == null)
                return false;

            // The draw is compared against SuccessRate. A gem with SuccessRate 100 therefore
            // succeeds on any roll up to 100.
            var rand = Util.RandomRange(1, 101);
            if (rand <= gem.Params.SuccessRate)
            {
                int level, bonus, maxLevel;
                CraftParamsFromItemLevel(itemLevel, out level, out bonus, out maxLevel);
                level++;
                bonus += gem.Params.StatBonus;
                CraftParamsToItemLevel(level, bonus, maxLevel, out itemLevel);
                return true;
            }
            return false;
        }
    }
}
