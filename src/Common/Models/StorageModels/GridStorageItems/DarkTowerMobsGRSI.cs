/*
 * Holds dark tower mob settings for each pair of floor and mob type. Each row gives a level range,
 * a level delta and the mob count for each wave. Keys are not fixed. They are read from
 * DarkTowerHelper.DarkTower at enumeration time, so they follow whatever floors and mob lists that
 * data currently holds. A key is the prefix 85, then the floor, then the mob type shifted by one.
 */
namespace Common.Models.StorageModels.GridStorageItems {
    using System.Collections.Generic;
    using System.Linq;
    using Common.Types;
    using Epic.DataCommon.Types;
    using Common.Utils.Parser.DataTypes;
    using Obravel.ClientServerAPI.Utils.Parser.DataTypes;

    public class DarkTowerMobsGRSI : GridRowStorageItem {
        protected override IList<BaseDataType> BaseDataTypesSource =>
            new List<BaseDataType>
                {
                    BaseLibrary.Byte, BaseLibrary.Byte, BaseLibrary.SByte, BaseLibrary.ByteArray,
                };

        protected override string[] DescriptionSource => new[]
                                                             {
                                                                 "Min level", "Max level", "Delta",
                                                                 "Waves"
                                                             };

        public byte MinLevel => Get<byte>(0);
        public byte MaxLevel => Get<byte>(1);
        public sbyte Delta => Get<sbyte>(2);
        /// <summary>
        /// Holds one byte per wave, each a mob count.
        /// </summary>
        public byte[] CountPerWave => Get<byte[]>(3);
    }

    public class DarkTowerMobsSK : GridStorageKey {
        public DarkTowerMobsSK() : base(new byte[] { 85 }) {}

        /// <summary>
        /// The mob type is stored as value + 1. ToViewString subtracts the 1 again.
        /// </summary>
        public DarkTowerMobsSK(byte floor, MobType mobType) : base(
            new[]
                {
                    (byte)85, floor,
                    (byte)(mobType + 1),
                }) {}

        public override byte GridPrimaryKeyLength => 2;

        public override string ToViewString() {
            // After the prefix is dropped, the high byte holds mobType + 1 and the low byte holds
            // the floor. For example, value 259 (0x0103) decodes to mob type 0 on floor 3.
            var value = (short)(Key >> 8); // ignore prefix
            var mobType = (MobType)((value >> 8) - 1);
            var floor = (byte)value;
            return $"[{value}] - {new FloorMobType(floor, mobType)}";
        }
    }

    public class DarkTowerMobsGSI : GridStorageItem<FloorMobType, DarkTowerMobsGRSI, DarkTowerMobsSK> {
        protected override IList<BaseDataType> BaseDataTypesSource => new List<BaseDataType>();

        protected override string[] DescriptionSource => new string[0];

        protected override int Count => InnerKeys.Count();

        protected override IEnumerable<FloorMobType> InnerKeys {
            get {
                // Runs on each enumeration, so both Count and every key listing re-read the
                // current helper data.
                var db = Helpers.DarkTowerHelper.DarkTower;
                foreach (var kv in db.Values) {
                    foreach (var mobType in kv.Value.Mobs) {
                        // Yields one key per mob listed on a floor. A mob listed twice on the same
                        // floor yields the same key twice.
                        yield return new FloorMobType(kv.Key, mobType);
                    }
                }
            }
        }

        protected override DarkTowerMobsSK GetStorageKey(FloorMobType key) =>
            new DarkTowerMobsSK(key.Floor, key.MobType);

        /// <summary>
        /// The text format is whatever the FloorMobType string constructor parses.
        /// </summary>
        protected override DarkTowerMobsSK GetStorageKey(string key) {
            var t = new FloorMobType(key);
            return GetStorageKey(t);
        }
    }
}
