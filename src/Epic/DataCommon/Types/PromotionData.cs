/*
 * Describes a shop promotion with read-only properties: its type, a map from base item type to a
 * number, the hero type and level range it applies to, pricing and timing. The price string is
 * turned into a display string by PromotionManager and into a float by StringHelper. Title and
 * Description build localization keys from the type's byte value. Funds collects gold, crystals
 * and teeth from the item map, and CanUseForHero filters by hero type and an inclusive level
 * range.
 */
using System.Collections.Generic;
using System.Text;

namespace Epic.DataCommon.Types {
    public class PromotionData {
        /// <summary>
        /// regenerationTime defaults to 24 and is stored as RegenerationInterval. A null
        /// priceInFunds becomes a zero Funds, so PriceInFunds is never null.
        /// </summary>
        public PromotionData(ResourcesShopItemType type, Dictionary<BaseItemType, int> itemIds, int minLevel, int maxLevel, HeroType heroType, PromotionType promotionType, string price, int duration, int regenerationTime = 24, DevicePlatformType platform = DevicePlatformType.None, Funds priceInFunds = null) {
            Type = type;
            ItemIds = itemIds;
            MinLevel = minLevel;
            MaxLevel = maxLevel;
            HeroType = heroType;
            PromotionType = promotionType;
            DevicePlatform = platform;
            PriceString = PromotionManager.GetPromotionFullPrice(type, price);
            Price = StringHelper.GetFloatFromCustomString( price );
            Duration = duration;
            RegenerationInterval = regenerationTime;
            PriceInFunds = priceInFunds == null ? new Funds(0, 0, 0) : priceInFunds;
        }

        /// <summary>
        /// Short form for plain entries: levels 1 to 35, any hero, no promotion type, zero
        /// duration, default regeneration and platform.
        /// </summary>
        public PromotionData(ResourcesShopItemType type, Dictionary<BaseItemType, int> itemIds, string price)
            : this(type, itemIds, 1, 35, HeroType.Any, PromotionType.None, price, 0) {
        }

        public ResourcesShopItemType Type { get; private set; }
        public Dictionary<BaseItemType, int> ItemIds { get; private set; }
        public int MinLevel { get; private set; }
        public int MaxLevel { get; private set; }
        public HeroType HeroType { get; private set; }
        public PromotionType PromotionType { get; private set; }
        public float Price { get; private set; }
        public int Duration { get; private set; }
        public int RegenerationInterval { get; private set; }
        public string PriceString { get; private set; }
        public DevicePlatformType DevicePlatform { get; private set; }
        public Funds PriceInFunds { get; private set; }

        public string Title {
            // Example: a type with byte value 7 looks up the key
            // Screens:Promotions.Details.7.Title.
            get { return Language.Get( string.Format( "Screens:Promotions.Details.{0}.Title", (byte)Type ) ); }
        }

        public string Description
        {
            get { return Language.Get(string.Format("Screens:Promotions.Details.{0}.Description", (byte)Type)); }
        }

        /// <summary>
        /// A new Funds is built on each read, so changing the returned object does not change the
        /// promotion. Item types other than these three are left out.
        /// </summary>
        public Funds Funds
        {
            get
            {
                var funds = new Funds(0, 0, 0);
                var baseTypes = new[] {BaseItemType.Gold, BaseItemType.Crystals, BaseItemType.Teeth};
                foreach( var baseItemType in baseTypes ) {
                    int value;
                    if( ItemIds.TryGetValue(baseItemType, out value) ) {
                        funds.Set(GameParams.GetAmountTypeByBaseItemType(baseItemType), value);
                    }
                }
                return funds;
            }
        }

        public bool CanUseForHero(HeroType heroType, int heroLevel) {
            var correctHero = HeroType == HeroType.Any || HeroType == heroType;
            // Both bounds are inclusive: with MinLevel 1 and MaxLevel 35, levels 1 and 35 pass and
            // 36 fails.
            if( correctHero && MinLevel <= heroLevel && MaxLevel >= heroLevel ) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Price appears as PriceString, and Funds is rebuilt from ItemIds for the text.
        /// </summary>
        public override string ToString() {
            return string.Format( "Type={0}, ItemIds=[{1}], MinLevel={2}, MaxLevel={3}, HeroType={4}, " +
                "PromotionType={5}, Price={6}, Duration={7}, RegenerationInterval={8}, Funds={9}",
                Type, ItemsToString(), MinLevel, MaxLevel, HeroType, PromotionType, PriceString, Duration, RegenerationInterval, Funds );
        }

        private string ItemsToString() {
            var sb = new StringBuilder();
            foreach( var item in ItemIds ) {
                sb.AppendFormat( "[{0}: {1}]", item.Key, item.Value );
            }
            return sb.ToString();
        }
    }
}
