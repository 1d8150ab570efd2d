using System;
using System.Collections.Generic;
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers
{
    /// <summary>
    /// The resource packs (crystals 0 to 5, gold 6 to 11, sold for money in the resource shop) and
    /// the promotions on offer, with their store product ids.
    /// </summary>
    public static class ResourcesHelper
    {
        /// <summary>
        /// The store price of each pack tier, the same for crystals and gold (ResourcesShopLoader).
        /// </summary>
        private static readonly float[] PackagePrices = { 1.99f, 4.99f, 9.99f, 19.99f, 49.99f, 99.99f };

        private const int DailyMinutes = 24 * 60;

        private static List<PromotionData> promotions;

        public static bool IsCrystalPack(this ResourcesShopItemType type)
        {
            return type >= ResourcesShopItemType.StackOfCrystals && type <= ResourcesShopItemType.ZeppelinOfCrystals;
        }

        public static bool IsGoldPack(this ResourcesShopItemType type)
        {
            return type >= ResourcesShopItemType.StackOfGold && type <= ResourcesShopItemType.ZeppelinOfGold;
        }

        /// <summary>
        /// A pack's storage record (value, bonus and labels) has the pack's own number.
        /// </summary>
        public static StorageKey ConvertItemToStorageKey(ResourcesShopItemType type)
        {
            return (StorageKey)(byte)type;
        }

        /// <summary>
        /// What a pack gives: its stored value plus its bonus, in crystals or in gold.
        /// </summary>
        public static Funds GetPackageFunds(ResourcesShopItemType type)
        {
            ResourcesShopStorageItem item = Storage.ResourcesShopItem(ConvertItemToStorageKey(type));
            int amount = item.Value + item.Bonus;
            return type.IsCrystalPack() ? new Funds(0, amount, 0) : new Funds(amount, 0, 0);
        }

        public static float GetResourcesPrice(ResourcesShopItemType type)
        {
            return PackagePrices[(byte)type % PackagePrices.Length];
        }

        public static ResourcesShopItemType GetTypeFromId(string productId, bool withPrefix)
        {
            return GetTypeFromId(DevicePlatformType.None, productId, withPrefix);
        }

        /// <summary>
        /// The pack or promotion that a store product id names (the type's name in lower case, a
        /// crystal pack's in the singular, "stackofcrystal"), after the store's prefix
        /// (PurchasesTool.ProductIdPrefix) when withPrefix is set; Invalid for an unknown id. The ids
        /// are the same on every platform here.
        /// </summary>
        public static ResourcesShopItemType GetTypeFromId(DevicePlatformType platform, string productId, bool withPrefix)
        {
            string name = withPrefix ? productId.Substring(productId.LastIndexOf('.') + 1) : productId;
            foreach (ResourcesShopItemType type in Enum.GetValues(typeof(ResourcesShopItemType)))
            {
                string typeName = type.ToString().ToLower();
                if (typeName == name || (type.IsCrystalPack() && typeName == name + "s"))
                {
                    return type;
                }
            }
            return ResourcesShopItemType.Invalid;
        }

        /// <summary>
        /// Null for a type that is no promotion.
        /// </summary>
        public static PromotionData GetPromotion(this ResourcesShopItemType type)
        {
            foreach (PromotionData data in GetAllPromotions())
            {
                if (data.Type == type)
                {
                    return data;
                }
            }
            return null;
        }

        /// <summary>
        /// The promotions: four daily gold, crystal and potion packs each (PromoPkg1 to 12), the
        /// daily pack that is always offered (SummerPkg), and the one-time mage pack (39, which the
        /// starter pack popup sells for crystals). Made on first use, with the store's prices known
        /// by then (PromotionManager.SetPromotions).
        /// </summary>
        public static IEnumerable<PromotionData> GetAllPromotions()
        {
            if (promotions == null)
            {
                promotions = new List<PromotionData>();
                int[] gold = { 10000, 25000, 60000, 150000 };
                int[] crystals = { 20, 50, 120, 300 };
                int[] potions = { 5, 10, 20, 40 };
                string[] prices = { "0.99 $", "1.99 $", "4.99 $", "9.99 $" };
                for (int i = 0; i < 4; i++)
                {
                    AddDaily((ResourcesShopItemType)((int)ResourcesShopItemType.PromoPkg1 + i), Items(BaseItemType.Gold, gold[i]), prices[i]);
                    AddDaily((ResourcesShopItemType)((int)ResourcesShopItemType.PromoPkg5 + i), Items(BaseItemType.Crystals, crystals[i]), prices[i]);
                    Dictionary<BaseItemType, int> potionItems = Items(BaseItemType.LifePotion, potions[i]);
                    potionItems[BaseItemType.ManaPotion] = potions[i];
                    AddDaily((ResourcesShopItemType)((int)ResourcesShopItemType.PromoPkg9 + i), potionItems, prices[i]);
                }
                Dictionary<BaseItemType, int> summer = Items(BaseItemType.Gold, 50000);
                summer[BaseItemType.Crystals] = 100;
                AddDaily(ResourcesShopItemType.SummerPkg, summer, "4.99 $");
                promotions.Add(new PromotionData(ResourcesShopItemType.MagePackage, Items(BaseItemType.Gold, 1000), 1, 35, HeroType.Any,
                    PromotionType.OneTime, "0.99 $", 2 * DailyMinutes, 24, DevicePlatformType.None, new Funds(0, 50, 0)));
            }
            return promotions;
        }

        private static void AddDaily(ResourcesShopItemType type, Dictionary<BaseItemType, int> items, string price)
        {
            promotions.Add(new PromotionData(type, items, 1, 35, HeroType.Any, PromotionType.Daily, price, DailyMinutes));
        }

        private static Dictionary<BaseItemType, int> Items(BaseItemType type, int count)
        {
            Dictionary<BaseItemType, int> items = new Dictionary<BaseItemType, int>();
            items[type] = count;
            return items;
        }
    }
}
