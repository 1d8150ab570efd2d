/*
 * Handles dungeon timing, restart prices, tooth drops and bag limits, and the binary form of
 * per-dungeon progress. The static constructor collects every DungeonType except Invalid, in enum
 * order. It builds a byte layout of two ints (level number, exp) per dungeon. GetDungeonInfo and
 * DungeonInfoToBytes both use that layout, so the order of DungeonTypes fixes both the byte order
 * and the index of each dungeon in the progress array. Per-dungeon constants come from Storage
 * through GetDungeonStorage.
 */
using System;
using System.Collections.Generic;
using Common.Models.StorageModels;
using Common.Models.StorageModels.GridStorageItems;
using Common.Types;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Utils;
using Obravel.ClientServerAPI.Models.Storage;
using Obravel.ClientServerAPI.Utils.Parser;
using Obravel.ClientServerAPI.Utils.Parser.DataTypes;

namespace Common.Helpers
{
    public class DungeonLevelHelper
    {
        /// <summary>
        /// Has a public setter, but DungeonInfoDescription is built once in the static constructor
        /// and does not follow later changes.
        /// </summary>
        public static IList<DungeonType> DungeonTypes { get; set; }

        private static readonly IList<BaseDataType> DungeonInfoSubDescription = new List<BaseDataType>
        {
            BaseLibrary.Int,            // levelNumber
            BaseLibrary.Int,            // exp
        };

        private static readonly List<BaseDataType> DungeonInfoDescription;
        static DungeonLevelHelper()
        {
            var enums = EnumExt.Elements<DungeonType>();
            DungeonTypes = new List<DungeonType>();
            foreach (var enu in enums)
            {
                if (enu != DungeonType.Invalid)
                    DungeonTypes.Add(enu);
            }
            // Sized exactly for one two-int block per dungeon type.
            DungeonInfoDescription = new List<BaseDataType>(DungeonTypes.Count * DungeonInfoSubDescription.Count);
            for (var i = 0; i < DungeonTypes.Count; i++)
                DungeonInfoDescription.AddRange(DungeonInfoSubDescription);
        }
        public static DungeonProgress[] DefaultDungeonProgresses
        {
            get
            {
                var progress = new DungeonProgress[DungeonTypes.Count];
                for (var i = 0; i < DungeonTypes.Count; i++)
                    progress[i] = new DungeonProgress();
                return progress;
            }
        }

        public static int TimeNextStart(int lvlNumber, DungeonType dungeonType)
        {
            var storage = GetDungeonStorage(dungeonType);
            // The wait doubles per level from level 2 and is capped at TimeMax, then converted
            // from minutes to seconds. Example: KoefTime 10, TimeMax 60, level 4 gives (1<<2)*10 =
            // 40, min(40, 60) = 40, so 2400 seconds. C# takes shift counts modulo 32, so this
            // relies on lvlNumber being at least 2.
            return Math.Min((1 << (lvlNumber - 2)) * storage.KoefTime, storage.TimeMax) * 60;
        }

        public static Funds GetRestartPrice(int timeStart)
        {
            // Minutes left until timeStart, with times already passed clamped to 0. Example: 65
            // minutes gives 6.5 / (1 + 60*0.0016) = 6.5 / 1.096 ≈ 5.93, truncated to 5. At 0
            // minutes the result is 0, raised to the minimum of 1. The count goes in the second
            // Funds slot.
            var minutes = Math.Max((timeStart - Util.Now) / 60f, 0f);
            var count = Math.Max((int)(minutes * 0.1f / (1 + (minutes - 5) * 0.0016f)) , 1);
            return new Funds(0, count);
        }

        public static Funds GetTeethDrop(DungeonType dungeonType, int levelNumber)
        {
            var storage = GetDungeonStorage(dungeonType);
            // Example: levelNumber 3 with KoefTeeth 4 and MaxTeeth 10 gives min(12, 10) = 10,
            // placed in the third Funds slot.
            return new Funds(0, 0, Math.Min(levelNumber * storage.KoefTeeth, storage.MaxTeeth));
        }

        public static DungeonProgress[] GetDungeonInfo(byte[] bytes)
        {
            // Null input means no saved progress, so one default entry per dungeon type is
            // returned.
            if (bytes == null)
                return DefaultDungeonProgresses;

            var dungeonProgress = ByteParser.ToObjects(DungeonInfoDescription, bytes);
            // The parser returns a flat array [level0, exp0, level1, exp1, ...]. Each pair becomes
            // one DungeonProgress in DungeonTypes order.
            var result = new DungeonProgress[dungeonProgress.Length / 2];
            for (int i = 0, j = 0; i < dungeonProgress.Length; i += 2, j++)
            {
                var lvlNumber = (int)dungeonProgress[i];
                var exp = (int)dungeonProgress[i + 1];
                result[j] = new DungeonProgress(lvlNumber, exp);
            }
            return result;
        }

        public static byte GetMaxBagsCount(DungeonType dungeonType)
        {
            // Only Desert and Swamp have bag limits. Every other type gets 0.
            switch (dungeonType)
            {
                case DungeonType.Desert: return 3;
                case DungeonType.Swamp: return 4;
            }
            return 0;
        }

        public static byte GetMaxSilverBagsCount(DungeonType dungeonType)
        {
            switch (dungeonType)
            {
                case DungeonType.Desert: return 1;
                case DungeonType.Swamp: return 1;
            }
            return 0;
        }

        public static LevelProgressType FromLevelProgress(DungeonType dungeonType)
        {
            switch (dungeonType)
            {
                case DungeonType.Desert: return LevelProgressType.Forest7;
                case DungeonType.Swamp: return LevelProgressType.Desert8;
            }
            // Any dungeon other than Desert or Swamp throws.
            throw  new System.NotFiniteNumberException();
        }

        public static byte[] DungeonInfoToBytes(object[] dungeonProgresses)
        {
            // Expects the same flat level/exp layout that GetDungeonInfo reads, one pair per
            // DungeonTypes entry.
            return ByteParser.ToByteArray(DungeonInfoDescription, dungeonProgresses);
        }

        public static int GetMaxGold(DungeonType dungeonType)
        {
            return 1000;
        }

        public static DungeonConstStorageItem GetDungeonStorage(DungeonType type)
        {
            switch (type)
            {
                case DungeonType.Desert:
                    return Storage.Get<DungeonConstStorageItem>(
                        new SimpleStorageKey(StorageKeyType.DungeonDesertConst));
                case DungeonType.Swamp:
                    return Storage.Get<DungeonConstStorageItem>(
                        new SimpleStorageKey(StorageKeyType.DungeonSwampConst));
                default:
                    // Any type other than Desert or Swamp throws here, so TimeNextStart and
                    // GetTeethDrop throw for it as well.
                    throw new KeyNotFoundException(string.Format("StorageKey not support type {0} of the dungeon", type));
            }
        }
    }
}
