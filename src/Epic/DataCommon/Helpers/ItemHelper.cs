/*
 * Prices items and supplies default gear. Buy and sell prices are derived from a base Funds and a
 * packed item level, and there is a default weapon and armor per starting hero plus a cached
 * default craft level. Both price methods first unpack the level through
 * CraftHelper.CraftParamsFromItemLevel, and the craft level they get back scales the price.
 */
using System;
using System.Collections.Generic;
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers
{
    public class ItemHelper
    {
        public static readonly EquippedSlotType[] DefaultEquippedSlotTypes = new[] { EquippedSlotType.Weapon, EquippedSlotType.Armor };

        /// <summary>
        /// Each starting hero type gets one base item for each slot in DefaultEquippedSlotTypes.
        /// </summary>
        public static readonly Dictionary<HeroType, Dictionary<EquippedSlotType, BaseItemType>> DefaultHeroItemsDictionary =
            new Dictionary<HeroType, Dictionary<EquippedSlotType, BaseItemType>>
            {
                {
                    HeroType.SwordsMan,
                    new Dictionary<EquippedSlotType, BaseItemType>
                    {
                        {EquippedSlotType.Weapon, BaseItemType.SwordT0},
                        {EquippedSlotType.Armor, BaseItemType.FabricT1}
                    }
                },
                {
                    HeroType.AxeMan,
                    new Dictionary<EquippedSlotType, BaseItemType>
                    {
                        {EquippedSlotType.Weapon, BaseItemType.AxeT0},
                        {EquippedSlotType.Armor, BaseItemType.LeatherT1}
                    }
                },
                {
                    HeroType.Mage,
                    new Dictionary<EquippedSlotType, BaseItemType>
                    {
                        {EquippedSlotType.Weapon, BaseItemType.StaffT0},
                        {EquippedSlotType.Armor, BaseItemType.RobeT1}
                    }
                }

            };

        public static readonly BaseItemType[] DefaultUserItems = new[]
        {
            BaseItemType.GemTutorial
        };

        public static Funds BuyPrice(Funds basePrice, int itemLevelCount, Int32 id, SlotType slot, QualityType quality)
        {
            int craftLevel, levelOrCount, itemCountInLevel;
            CraftHelper.CraftParamsFromItemLevel(itemLevelCount, out craftLevel, out levelOrCount, out itemCountInLevel);

            // Five item ids have one currency of their base price replaced by a Storage chest
            // price for their key. Ids 191 and 231 also drop crystal and teeth, 192 and 232 keep
            // gold, and 354 keeps gold and crystal.
            switch (id)
            {
                case 191:
                    basePrice = new Funds(Storage.ChestItem(StorageKey.GemChestRegularPrice).GetPrice(basePrice.Gold), 0, 0);
                    break;
                case 192:
                    basePrice = new Funds(basePrice.Gold, Storage.ChestItem(StorageKey.GemChestCrystalPrice).GetPrice(basePrice.Crystal), 0);
                    break;
                case 231:
                    basePrice = new Funds(Storage.ChestItem(StorageKey.GearChestRegularPrice).GetPrice(basePrice.Gold), 0, 0);
                    break;
                case 232:
                    basePrice = new Funds(basePrice.Gold, Storage.ChestItem(StorageKey.GearChestCrystalPrice).GetPrice(basePrice.Crystal), 0);
                    break;
                case 354:
                    basePrice = new Funds(basePrice.Gold, basePrice.Crystal, Storage.ChestItem(StorageKey.GearChestLegendaryPrice).GetPrice(basePrice.Teeth));
                    break;
            }

            if (quality == QualityType.Crystal)
            {
                // Only crystal-quality armor and weapons take the crystal shop multiplier.
                if (slot == SlotType.Armor || slot == SlotType.Weapon)
                {
                    basePrice *= (float)Storage.CrystalShopItem(StorageKey.CrystalShop).PriceMultiplier;
                }
            }

            // Each craft level adds 20 %, so craft level 3 multiplies the price by 1.6.
            return basePrice*(1f + craftLevel*0.2f);
        }


        public static Funds SellFunds(Funds buyItemFunds, int itemLevelCount, QualityType quality, bool isCraftable)
        {
            int craftLevel, levelOrCount, itemCountInLevel;
            CraftHelper.CraftParamsFromItemLevel(itemLevelCount, out craftLevel, out levelOrCount, out itemCountInLevel);

            Funds result = buyItemFunds;

            // Crystal items sell for gold only: crystal*15*coef, plus a tenth of the gold summed
            // over the craft levels, rounded. SellFactor is not applied to the crystal part. With
            // 2 crystal on a non-craftable item, that part is 30 gold.
            if (quality == QualityType.Crystal)
            {
                // A craftable item with 7 items in its level gets a coefficient of 3; 5 or fewer
                // items give 1.
                var itemCountCoef = isCraftable ? Math.Max(itemCountInLevel - 4, 1) : 1;
                return new Funds(result.Crystal*15*itemCountCoef + BaseHelper.Round(CraftHelper.GetSumFundsByLevel(buyItemFunds, craftLevel).Gold*SellFactor), 0, 0);
            }

            if (quality == QualityType.Legendary)
            {
                // For Legendary, 7 items give 3/1.5 = 2 and 8 items give about 2.67. For Normal
                // below, 8 items give 2.
                var itemCountCoef = isCraftable ? Math.Max((itemCountInLevel - 4) / 1.5f, 1) : 1;
                result *= itemCountCoef;
            }
            if (quality == QualityType.Normal)
            {
                var itemCountCoef = isCraftable ? Math.Max((itemCountInLevel - 4) / 2.0f, 1) : 1;
                result *= itemCountCoef;
            }

            // For non-crystal qualities, the summed craft-level Funds are added to the scaled
            // price, and a tenth of the total is paid back.
            result += CraftHelper.GetSumFundsByLevel(buyItemFunds, craftLevel);
            return result*SellFactor;
        }

        public const float SellFactor = 0.1f;

        private static int? _defaultItemCraftLevel = null;

        public static int DefaultItemCraftLevelOrCount(bool isCraftable)
        {
            if (isCraftable)
            {
                // Computed once from CraftHelper.CraftParamsToItemLevel(0, 0, 5) and then reused.
                // Non-craftable items always report 0.
                if (!_defaultItemCraftLevel.HasValue)
                {
                    int levelOrCount;
                    CraftHelper.CraftParamsToItemLevel(0, 0, 5, out levelOrCount);
                    _defaultItemCraftLevel = levelOrCount;
                }

                return _defaultItemCraftLevel.Value;
            }

            return 0;
        }
    }
}
