namespace Common.Utils.Parser.DataTypes {
    using System.IO;
    using Common.Models.StorageModels;
    using Common.Types;
    using Epic.DataCommon.Types;
    using Obravel.ClientServerAPI.Utils.Parser.DataTypes;

    /// <summary>
    /// The game's column types: its enums, each written as its byte, and arrays of mobs and of
    /// item id and level pairs, written as an int count followed by their elements.
    /// </summary>
    public static class CustomLibrary {
        public static readonly BaseDataType Hero = new BaseDataType<HeroType>("Hero", r => (HeroType)r.ReadByte(), (w, v) => w.Write((byte)v), () => default(HeroType));
        public static readonly BaseDataType Bag = new BaseDataType<BagType>("Bag", r => (BagType)r.ReadByte(), (w, v) => w.Write((byte)v), () => default(BagType));
        public static readonly BaseDataType Amount = new BaseDataType<AmountType>("Amount", r => (AmountType)r.ReadByte(), (w, v) => w.Write((byte)v), () => default(AmountType));
        public static readonly BaseDataType Quality = new BaseDataType<QualityType>("Quality", r => (QualityType)r.ReadByte(), (w, v) => w.Write((byte)v), () => default(QualityType));
        public static readonly BaseDataType ItemShop = new BaseDataType<ItemShopType>("ItemShop", r => (ItemShopType)r.ReadByte(), (w, v) => w.Write((byte)v), () => default(ItemShopType));
        public static readonly BaseDataType Promotion = new BaseDataType<PromotionType>("Promotion", r => (PromotionType)r.ReadByte(), (w, v) => w.Write((byte)v), () => default(PromotionType));
        public static readonly BaseDataType MobArray = new BaseDataType<MobType[]>("MobArray", ReadMobs, WriteMobs, () => new MobType[0]);
        public static readonly BaseDataType BaseItemIdLevelArray = new BaseDataType<BaseItemIdLevel[]>("BaseItemIdLevelArray", ReadItems, WriteItems, () => new BaseItemIdLevel[0]);

        private static MobType[] ReadMobs(BinaryReader reader) {
            var result = new MobType[reader.ReadInt32()];
            for (var i = 0; i < result.Length; i++) {
                result[i] = (MobType)reader.ReadByte();
            }
            return result;
        }

        private static void WriteMobs(BinaryWriter writer, MobType[] mobs) {
            mobs = mobs ?? new MobType[0];
            writer.Write(mobs.Length);
            foreach (var mob in mobs) {
                writer.Write((byte)mob);
            }
        }

        private static BaseItemIdLevel[] ReadItems(BinaryReader reader) {
            var result = new BaseItemIdLevel[reader.ReadInt32()];
            for (var i = 0; i < result.Length; i++) {
                result[i] = new BaseItemIdLevel(reader.ReadInt32(), reader.ReadInt32());
            }
            return result;
        }

        private static void WriteItems(BinaryWriter writer, BaseItemIdLevel[] items) {
            items = items ?? new BaseItemIdLevel[0];
            writer.Write(items.Length);
            foreach (var item in items) {
                writer.Write(item.BaseItemId);
                writer.Write(item.Level);
            }
        }
    }
}
