/*
 * Defines two grids for game events. The first scales resource and reputation rewards for each
 * pair of event type and period. Its keys come from every GameEventType value, each crossed with
 * periods 0 through GameEventHelper.Intervals.Length. The second holds the level, duration and
 * pending time for each event type. Keys for both grids are byte arrays: prefix 87 or 86, then
 * enum and period values each shifted by one. The ToViewString methods undo the shift for display.
 */
namespace Common.Models.StorageModels.GridStorageItems {
    using System.Collections.Generic;
    using System.Linq;
    using Common.Helpers;
    using Common.Types;
    using Epic.DataCommon.Types;
    using Epic.DataCommon.Helpers.GameEventHelpers;
    using Common.Utils.Parser.DataTypes;
    using Obravel.ClientServerAPI.Utils;
    using Obravel.ClientServerAPI.Utils.Parser.DataTypes;

    /// <summary>
    /// Each row pairs a multiplier with a minimum, once for resources and once for reputation. The
    /// columns stay in the order Amount, Float, Int, Float, Int.
    /// </summary>
    public class GameEventRewardsGRSI : GridRowStorageItem {
        protected override IList<BaseDataType> BaseDataTypesSource => new List<BaseDataType>
                                                                          {
                                                                              CustomLibrary.Amount,
                                                                              BaseLibrary.Float,
                                                                              BaseLibrary.Int,
                                                                              BaseLibrary.Float,
                                                                              BaseLibrary.Int,
                                                                          };

        protected override string[] DescriptionSource => new[]
                                                             {
                                                                 "Amount type",
                                                                 "Multiply resources", "Min resources",
                                                                 "Multiply reputation", "Min reputation",
                                                             };

        public AmountType Type => Get<AmountType>(0);
        public float MultResources => Get<float>(1);
        public int MinResources => Get<int>(2);
        public float MultReputation => Get<float>(3);
        public int MinReputation => Get<int>(4);
    }

    public class GameEventRewardsSK : GridStorageKey {
        public GameEventRewardsSK() : base(new byte[]
                                               {87}) {}

        /// <summary>
        /// Event type and period are both stored as value + 1. Type 0 with period 0 becomes the
        /// bytes {87, 1, 1}.
        /// </summary>
        public GameEventRewardsSK(GameEventType eventType, byte period) : base(new[]
                                                                                   {
                                                                                       (byte)87,
                                                                                       (byte)(eventType + 1),
                                                                                       (byte)(period + 1)
                                                                                   }) {}

        public override byte GridPrimaryKeyLength => 2;

        public override string ToViewString() {
            // The low byte holds eventType + 1 and the high byte holds period + 1. This mirrors
            // the byte order in the constructor.
            var value = (short)(Key >> 8); // ignore prefix
            var period = (byte)((value >> 8) - 1);
            // For example, value 515 (0x0203) gives period 1 and event type 2.
            var eventType = (GameEventType)((byte)value - 1);
            return $"[{value}] - {new GameEventTypePeriod(eventType, period)}";
        }
    }

    public class GameEventRewardsGSI :
        GridStorageItem<GameEventTypePeriod, GameEventRewardsGRSI, GameEventRewardsSK> {

        protected override IList<BaseDataType> BaseDataTypesSource { get { return new List<BaseDataType>(); } }

        protected override string[] DescriptionSource { get { return new string[0]; } }

        /// <summary>
        /// Enumerates all keys on each call. The result is the number of event types times
        /// (Intervals.Length + 1).
        /// </summary>
        protected override int Count => InnerKeys.Count();

        protected override IEnumerable<GameEventTypePeriod> InnerKeys {
            get {
                foreach (var eventType in EnumExt.Elements<GameEventType>()) {
                    // The loop uses <=, so periods run from 0 to Intervals.Length inclusive. With
                    // 3 intervals, each event type gets periods 0, 1, 2 and 3.
                    for (byte i = 0; i <= GameEventHelper.Intervals.Length; i++) {
                        yield return new GameEventTypePeriod(eventType, i);
                    }
                }
            }
        }

        protected override GameEventRewardsSK GetStorageKey(GameEventTypePeriod key) =>
            new GameEventRewardsSK(key.EventType, key.Period);

        /// <summary>
        /// The text format is defined by the GameEventTypePeriod string constructor.
        /// </summary>
        protected override GameEventRewardsSK GetStorageKey(string key) {
            var t = new GameEventTypePeriod(key);
            return GetStorageKey(t);
        }
    }

    /// <summary>
    /// One row per event type. Times are whole seconds.
    /// </summary>
    public class GameEventsGRSI : GridRowStorageItem {
        protected override IList<BaseDataType> BaseDataTypesSource => new List<BaseDataType>
                                                                          {
                                                                              BaseLibrary.Int,
                                                                              BaseLibrary.Int,
                                                                              BaseLibrary.Int,
                                                                          };

        protected override string[] DescriptionSource => new[]
                                                             {
                                                                 "Required level",
                                                                 "Duration in seconds", "Pending in seconds"
                                                             };

        public int RequiredLevel => Get<int>(0);
        public int Duration => Get<int>(1);
        public int Pending => Get<int>(2);
    }

    public class GameEventSK : GridStorageKey<GameEventType> {
        public GameEventSK() : base(new byte[] { 86 }) {}

        /// <summary>
        /// The event type is stored as value + 1, so the key bytes are {86, type + 1}.
        /// </summary>
        public GameEventSK(GameEventType gameEventType) : base(new[]
                                                                   {
                                                                       (byte)86,
                                                                       (byte)(gameEventType + 1),
                                                                   }) {}

        public override string ToViewString() {
            // Dropping the prefix and subtracting 1 recovers the enum value. A remaining 3 is
            // shown as "[2]" followed by the name of value 2.
            var value = (Key >> 8) - 1; // ignore prefix
            return $"[{value}] {(GameEventType)value}";
        }
    }

    /// <summary>
    /// Key enumeration and parsing come from EnumKeyGSI. This class only declares that the
    /// container has no columns of its own.
    /// </summary>
    public class GameEventsGSI : EnumKeyGSI<GameEventType, GameEventsGRSI, GameEventSK> {
        protected override IList<BaseDataType> BaseDataTypesSource { get { return new List<BaseDataType>(); } }

        protected override string[] DescriptionSource { get { return new string[0]; } }
    }
}
