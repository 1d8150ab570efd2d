/*
 * Describes dark tower floors as a grid whose size comes from its own single stored column,
 * FloorsCount. Rows are keyed by floor numbers 1 through FloorsCount. Each row gives a reward bag,
 * coin amounts, wave count, mob list and time. Floor keys are byte arrays that start with the
 * prefix 84 and are followed by the raw floor number.
 */
namespace Common.Models.StorageModels.GridStorageItems {
    using System.Collections.Generic;
    using Common.Types;
    using Epic.DataCommon.Types;
    using Common.Utils.Parser.DataTypes;
    using Obravel.ClientServerAPI.Utils.Parser.DataTypes;

    public class DarkTowerGRSI : GridRowStorageItem {
        protected override IList<BaseDataType> BaseDataTypesSource =>
            new List<BaseDataType>
                {
                    CustomLibrary.Bag,
                    BaseLibrary.Byte,
                    BaseLibrary.UShort,
                    BaseLibrary.Byte,
                    BaseLibrary.Byte,
                    BaseLibrary.Byte,
                    CustomLibrary.MobArray,
                    BaseLibrary.Byte,
                };

        protected override string[] DescriptionSource => new[]
                                                             {
                                                                 "Bag type", "Bag count", "Gold", "Crystal", "Teeth",
                                                                 "Wave count", "Mobs", "Time"
                                                             };

        /// <summary>
        /// Indices 0 to 7 follow the order of BaseDataTypesSource and DescriptionSource. Reordering
        /// one list means reordering the other and these getters.
        /// </summary>
        public BagType BagType => Get<BagType>(0);
        public byte BagCount => Get<byte>(1);
        public ushort Gold => Get<ushort>(2);
        public byte Crystal => Get<byte>(3);
        public byte Teeth => Get<byte>(4);
        public byte WaveCount => Get<byte>(5);
        public MobType[] Mobs => Get<MobType[]>(6);
        public byte Time => Get<byte>(7);
        /// <summary>
        /// Combines the three coin columns into one Funds value in gold, crystal, teeth order.
        /// </summary>
        public Funds Reward => new Funds(Gold, Crystal, Teeth);
    }

    public class DarkTowerSK : GridStorageKey<byte> {
        /// <summary>
        /// Holds only the prefix byte, without a floor.
        /// </summary>
        public DarkTowerSK() : base(new byte[] { 84 }) {}

        /// <summary>
        /// The floor is stored as is, with no +1 shift. Floor 3 becomes the bytes {84, 3}.
        /// </summary>
        public DarkTowerSK(byte floor) : base(
            new byte[]
                {
                    84,
                    floor,
                }) {}

        public override string ToViewString() {
            // Shifting right by 8 drops the lowest byte. The remaining value is shown in brackets,
            // for example "[3] ".
            var value = Key >> 8; // ignore prefix
            return $"[{value}] ";
        }
    }

    public class DarkTowerGSI : GridStorageItem<byte, DarkTowerGRSI, DarkTowerSK> {
        protected override IList<BaseDataType> BaseDataTypesSource => new List<BaseDataType>
                                                                          {
                                                                              BaseLibrary.Byte,
                                                                          };

        protected override string[] DescriptionSource => new[]
                                                             {
                                                                 "Floors count",
                                                             };

        public byte FloorsCount => Get<byte>(0);

        /// <summary>
        /// Floors are numbered from 1, not 0.
        /// </summary>
        public const byte FirstFloor = 0x01;

        protected override IEnumerable<byte> InnerKeys {
            get {
                // The bound is inclusive. FloorsCount 3 yields 1, 2, 3, and FloorsCount 0 yields
                // no keys.
                for (var i = FirstFloor; i <= FloorsCount; i++) {
                    yield return i;
                }
            }
        }

        protected override DarkTowerSK GetStorageKey(byte key) => new DarkTowerSK(key);

        /// <summary>
        /// byte.Parse throws on text that is not a number in 0..255.
        /// </summary>
        protected override DarkTowerSK GetStorageKey(string key) => GetStorageKey(byte.Parse(key));

        /// <summary>
        /// Uses the stored column directly rather than enumerating. This gives the same number as
        /// InnerKeys, because floors run 1..FloorsCount.
        /// </summary>
        protected override int Count => FloorsCount;
    }
}
