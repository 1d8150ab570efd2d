/*
 * Describes chest settings as a grid with one row per ChestItemType value. Each row holds three
 * prices, a sale flag and an item list, read by column index through Get<T>. The container stores
 * no columns of its own. It enumerates every enum value as its keys, and turns a key name back
 * into a ChestStorageKey through Enum.Parse.
 */
namespace Common.Models.StorageModels.GridStorageItems {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common.Types;
    using Epic.DataCommon.Types;
    using Common.Utils.Parser.DataTypes;
    using Obravel.ClientServerAPI.Utils;
    using Obravel.ClientServerAPI.Utils.Parser.DataTypes;

    /// <summary>
    /// Column types, DescriptionSource entries and the getter indices below must stay in the same
    /// order, because each getter reads its value by position.
    /// </summary>
    public class ChestGRSI : GridRowStorageItem {
        protected override IList<BaseDataType> BaseDataTypesSource => new List<BaseDataType>
                                                                          {
                                                                              BaseLibrary.Int,
                                                                              BaseLibrary.Int,
                                                                              BaseLibrary.Int,
                                                                              BaseLibrary.Boolean,
                                                                              BaseLibrary.IntArray,
                                                                          };

        protected override string[] DescriptionSource => new[]
                                                             {
                                                                 "price in gold",
                                                                 "price in crystal",
                                                                 "price in teeth",
                                                                 "sale",
                                                                 "items",
                                                             };

        public ChestGRSI() {}

        public int PriceInGold => Get<int>(0);

        public int PriceInCrystal => Get<int>(1);

        public int PriceInTeeth => Get<int>(2);

        public bool IsSale => Get<bool>(3);

        public int[] Items => Get<int[]>(4);

        /// <summary>
        /// Builds Funds from the three price columns in gold, crystal, teeth order. Each access
        /// reads the columns again.
        /// </summary>
        public Funds GetFunds => new Funds(PriceInGold, PriceInCrystal, PriceInTeeth);
    }

    public class ChestGSI : GridStorageItem<ChestItemType, ChestGRSI, ChestStorageKey> {
        /// <summary>
        /// The container has no columns of its own; all data lives in its rows.
        /// </summary>
        protected override IList<BaseDataType> BaseDataTypesSource => new List<BaseDataType>();

        protected override string[] DescriptionSource => new string[0];

        /// <summary>
        /// Every enum value is a key, so adding a ChestItemType member adds a row.
        /// </summary>
        protected override IEnumerable<ChestItemType> InnerKeys => EnumExt.Elements<ChestItemType>();

        protected override ChestStorageKey GetStorageKey(ChestItemType key) => new ChestStorageKey(key);

        /// <summary>
        /// Enum.Parse here is case-sensitive and throws ArgumentException for an unknown name. A
        /// numeric string is accepted even when no member has that value.
        /// </summary>
        protected override ChestStorageKey GetStorageKey(string key) =>
            GetStorageKey((ChestItemType)Enum.Parse(typeof(ChestItemType), key));

        /// <summary>
        /// Re-enumerates the enum on each call instead of caching the result.
        /// </summary>
        protected override int Count { get { return InnerKeys.Count(); } }

        public ChestGSI() {}
    }
}
