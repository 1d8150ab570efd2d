/*
 * Each field pairs a reader lambda with a writer lambda, and the single enums also get a maker of
 * their default value. A reader must take bytes in exactly the order and widths that its writer
 * puts them, or the bytes after it are read out of step.
 */
namespace Common.Utils.Parser.DataTypes {
    using Common.Models.StorageModels;
    using Common.Types;
    using Epic.DataCommon.Types;
    using Obravel.ClientServerAPI.Utils.Parser.DataTypes;

    /// <summary>
    /// The game's column types: its enums, each written as its byte, and arrays of mobs and of
    /// item id and level pairs, written as an int count followed by their elements.
    /// </summary>
    public static class CustomLibrary {
        /// <summary>
        /// The writer casts to byte, so an enum value must lie in 0 to 255 to come back unchanged;
        /// a value of 300 would be stored as 44.
        /// </summary>
        public static readonly BaseDataType Hero = new BaseDataType<HeroType>("Hero", r => (HeroType)r.ReadByte(), (w, v) => w.Write((byte)v), () => default(HeroType));
        public static readonly BaseDataType Bag = new BaseDataType<BagType>("Bag", r => (BagType)r.ReadByte(), (w, v) => w.Write((byte)v), () => default(BagType));
        public static readonly BaseDataType Amount = new BaseDataType<AmountType>("Amount", r => (AmountType)r.ReadByte(), (w, v) => w.Write((byte)v), () => default(AmountType));
        public static readonly BaseDataType Quality = new BaseDataType<QualityType>("Quality", r => (QualityType)r.ReadByte(), (w, v) => w.Write((byte)v), () => default(QualityType));
        public static readonly BaseDataType ItemShop = new BaseDataType<ItemShopType>("ItemShop", r => (ItemShopType)r.ReadByte(), (w, v) => w.Write((byte)v), () => default(ItemShopType));
        public static readonly BaseDataType Promotion = new BaseDataType<PromotionType>("Promotion", r => (PromotionType)r.ReadByte(), (w, v) => w.Write((byte)v), () => default(PromotionType));
        public static readonly BaseDataType MobArray = BaseLibrary.ArrayOf<MobType>("MobArray", r => (MobType)r.ReadByte(), (w, v) => w.Write((byte)v));
        /// <summary>
        /// The first Int32 read goes to the constructor's first argument, since C# evaluates
        /// arguments left to right. It must therefore match the value the writer puts first,
        /// BaseItemId, followed by Level.
        /// </summary>
        public static readonly BaseDataType BaseItemIdLevelArray = BaseLibrary.ArrayOf<BaseItemIdLevel>("BaseItemIdLevelArray",
            r => new BaseItemIdLevel(r.ReadInt32(), r.ReadInt32()), (w, v) => { w.Write(v.BaseItemId); w.Write(v.Level); });
    }
}
