/*
 * Describes one shop promotion: shop item type, granted items and amounts, target hero type and
 * level range, timing values and a price in funds. It is built from arguments or parsed from
 * "Key=Value, ..." text. Displayed price, title and description are not stored but looked up on
 * every read from PromotionManager or Language using Type. CanUseForHero decides eligibility, and
 * Funds extracts currency amounts from ItemIds.
 */
using System;
using Common.Helpers;
using System.Collections.Generic;
using System.Text;

namespace Common.Types
{
    public class PromotionData
    {


        public PromotionData(
            ResourcesShopItemType type,
            Dictionary<BaseItemType, int> itemIds,
            int minLevel,
            int maxLevel,
            HeroType heroType,
            PromotionType promotionType,
            string price,
            int duration,
            int regenerationTime = 24, // по умолчанию генерация раз в сутки.
            DevicePlatformType platform = DevicePlatformType.None,
            Funds priceInFunds = null,
            bool isByMaxHeroRange = false
            )
        {
            Type = type;
            ItemIds = itemIds;
            MinLevel = minLevel;
            MaxLevel = maxLevel;
            HeroType = heroType;
            PromotionType = promotionType;
            DevicePlatform = platform;
            Duration = duration;
            RegenerationInterval = regenerationTime;
            // A null priceInFunds becomes new Funds(0, 0, 0), so PriceInFunds is non-null after
            // this constructor. The string constructor does not set it.
            PriceInFunds = priceInFunds ?? new Funds(0, 0, 0);
            IsByMaxHeroRange = isByMaxHeroRange;
        }


        /// <summary>
        /// Shortcut for a promotion open to any hero from level 1 to 255, of unknown promotion
        /// type, with zero duration. It also takes the remaining defaults: regeneration 24,
        /// platform None, zero funds, not by max hero range.
        /// </summary>
        public PromotionData(ResourcesShopItemType type, Dictionary<BaseItemType, int> itemIds, string price)
            : this(type, itemIds, 1, byte.MaxValue, HeroType.Any, PromotionType.Unknown, price, 0)
        { }


        /// <summary>
        /// Parses comma-separated Key=Value pairs, with keys matched exactly after trimming.
        /// Unknown keys and Price are ignored, and fields with no key keep their defaults, so
        /// ItemIds and PriceInFunds can stay null.
        /// </summary>
        public PromotionData(string s)
        {
            string[] arr = s.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < arr.Length; i++)
            {
                // An entry with nothing after '=' leaves pair with one element, and pair[1] then
                // throws.
                string[] pair = arr[i].Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
                string key = pair[0].Trim();
                string val = pair[1].Trim();

                switch (key)
                {
                    case "Type":
                        Type = (ResourcesShopItemType)System.Enum.Parse(typeof(ResourcesShopItemType), val);
                        break;

                    case "ItemIds":
                        ItemsFromString(val);
                        break;

                    case "MinLevel":
                        int a;
                        // An unparsable number leaves the field unchanged instead of throwing. The
                        // enum keys, by contrast, throw through Enum.Parse.
                        if (int.TryParse(val, out a)) MinLevel = a;
                        break;

                    case "MaxLevel":
                        int b;
                        if (int.TryParse(val, out b)) MaxLevel = b;
                        break;

                    case "HeroType":
                        HeroType = (HeroType)System.Enum.Parse(typeof(HeroType), val);
                        break;

                    case "PromotionType":
                        PromotionType = (PromotionType)System.Enum.Parse(typeof(PromotionType), val);
                        break;

                    case "Price":
                        break;

                    case "Duration":
                        int c;
                        if (int.TryParse(val, out c)) Duration = c;
                        break;

                    case "RegenerationInterval":
                        int d;
                        if (int.TryParse(val, out d)) RegenerationInterval = d;
                        break;
                }
            }
        }


        public ResourcesShopItemType Type { get; private set; }

        public Dictionary<BaseItemType, int> ItemIds { get; private set; }

        public int MinLevel { get; private set; }

        public int MaxLevel { get; private set; }

        public HeroType HeroType { get; private set; }

        public PromotionType PromotionType { get; private set; }

        public int Duration { get; private set; }

        public int RegenerationInterval { get; private set; }

        public DevicePlatformType DevicePlatform { get; private set; }

        public Funds PriceInFunds { get; private set; }

        public bool IsByMaxHeroRange { get; private set; }

        public string PriceString
        {
            get
            {
                // Recomputed on every read by PromotionManager from Type, with "0.99 $" passed as
                // the second argument.
                return Common.Helpers.PromotionManager.GetPromotionFullPrice(Type, "0.99 $");
            }
        }

        public float Price
        {
            get
            {
                // Same lookup as PriceString, converted to a float by
                // StringHelper.GetFloatFromCustomString.
                return StringHelper.GetFloatFromCustomString(Common.Helpers.PromotionManager.GetPromotionFullPrice(Type, "0.99 $"));
            }
        }

        public string Title
        {
            get
            {
                // MagePackage uses the StarterPack keys; every other type builds its key from the
                // numeric Type code. For example, code 7 reads
                // "Screens:Promotions.Details.7.Title".
                if (Type == ResourcesShopItemType.MagePackage)
                    return Language.Get("Screens:Promotions.StarterPack.Title");

                return Language.Get(string.Format("Screens:Promotions.Details.{0}.Title", (byte)Type));
            }
        }

        public string Description
        {
            get
            {
                // Follows the same key choice as Title, using the Description suffix.
                if (Type == ResourcesShopItemType.MagePackage)
                    return Language.Get("Screens:Promotions.StarterPack.Description");

                return Language.Get(string.Format("Screens:Promotions.Details.{0}.Description", (byte)Type));
            }
        }

        public Funds Funds
        {
            get
            {
                // A new Funds is built on each read. Only Gold, Crystals and Teeth amounts from
                // ItemIds are copied in, converted through GameParams.GetAmountTypeByBaseItemType,
                // and other item types are ignored. A null ItemIds makes TryGetValue throw.
                var funds = new Funds(0, 0, 0);

                BaseItemType[] baseTypes = new BaseItemType[]
                {
                    BaseItemType.Gold,
                    BaseItemType.Crystals,
                    BaseItemType.Teeth
                };

                for (int i = 0; i < baseTypes.Length; i++)
                {
                    int amount;
                    if (ItemIds.TryGetValue(baseTypes[i], out amount))
                    {
                        funds.Set(GameParams.GetAmountTypeByBaseItemType(baseTypes[i]), amount);
                    }
                }

                return funds;
            }
        }


        /// <summary>
        /// The hero type must match unless the promotion targets HeroType.Any. The inclusive level
        /// range is then checked against maxHeroLevel when IsByMaxHeroRange is set, otherwise
        /// against heroLevel. Example: range 10–20, hero level 25 and max level 15 give true only
        /// with IsByMaxHeroRange.
        /// </summary>
        public bool CanUseForHero(HeroType heroType, int heroLevel, int maxHeroLevel)
        {
            if (HeroType != HeroType.Any && HeroType != heroType)
                return false;

            if (IsByMaxHeroRange)
                return MinLevel <= maxHeroLevel && (MaxLevel >= maxHeroLevel);

            return MinLevel <= heroLevel && (MaxLevel >= heroLevel);
        }


        public override string ToString()
        {
            // Reading PriceString and Funds here runs the PromotionManager lookup and builds a
            // Funds object, and a null ItemIds makes this throw.
            return string.Format("Type={0}, ItemIds=[{1}], MinLevel={2}, MaxLevel={3}, HeroType={4}, PromotionType={5}, Price={6}, Duration={7}, RegenerationInterval={8}, Funds={9}",
                Type, ItemsToString(), MinLevel, MaxLevel, HeroType, PromotionType, PriceString, Duration, RegenerationInterval, Funds);
        }


        /// <summary>
        /// Writes each entry as "[Key: Value]" with no separator between entries, e.g. "[Gold:
        /// 100][Crystals: 5]".
        /// </summary>
        private string ItemsToString()
        {
            var sb = new StringBuilder();

            foreach (var i in ItemIds)
            {
                sb.AppendFormat("[{0}: {1}]", i.Key, i.Value);
            }

            return sb.ToString();
        }

        private void ItemsFromString(string s)
        {
            ItemIds = new Dictionary<BaseItemType, int>();

            // Strips two characters from each end, so "[[Gold: 100][Crystals: 5]]" becomes "Gold:
            // 100][Crystals: 5". Splitting on the brackets then yields "Gold: 100" and "Crystals:
            // 5". Input shorter than four characters makes Substring throw.
            var t = s.Substring(2, s.Length - 4);
            var arr = t.Split(new[] { ']', '[' }, StringSplitOptions.RemoveEmptyEntries);

            for (int i = 0; i < arr.Length; i++)
            {
                string[] nums = arr[i].Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);

                int value;
                // Entries whose amount is not an integer are skipped, and the key is parsed only
                // after the amount succeeds. A repeated item type makes Dictionary.Add throw.
                if (int.TryParse(nums[1].Trim(), out value))
                {
                    BaseItemType key = (BaseItemType)Enum.Parse(typeof(BaseItemType), nums[0].Trim());
                    ItemIds.Add(key, value);
                }
            }
        }
    }
}
