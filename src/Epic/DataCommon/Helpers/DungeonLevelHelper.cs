/*
 * Holds the dungeon rules: when a level can restart and the crystal price of restarting early,
 * teeth rewards, bag limits, and the binary layout of per-dungeon progress. The static constructor
 * fills DungeonTypes with every DungeonType except Invalid. It also builds a parse layout of two
 * ints per dungeon, type then passed, and both GetDungeonInfo and DungeonInfoToBytes rely on that
 * count and order. Per-dungeon constants come from Storage through GetDungeonStorage, which
 * supports only Desert and Swamp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Obravel.ClientServerAPI.Utils;
using Parser = Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers
{
    public class DungeonLevelHelper
    {
        private static readonly IList<Parser.DataType> DungeonInfoSubDescription = new List<Parser.DataType>
        {
            Parser.DataType.Int, //Type,
            Parser.DataType.Int //Passed
        };

        private static readonly List<Parser.DataType> DungeonInfoDescription;

        static DungeonLevelHelper()
        {
            DungeonTypes = EnumExt.Elements<DungeonType>().Where(type1 => type1 != DungeonType.Invalid).ToList();

            // The pair is repeated once per dungeon type, so two types give the layout Int, Int,
            // Int, Int.
            DungeonInfoDescription = new List<Parser.DataType>(DungeonTypes.Count * DungeonInfoSubDescription.Count);
            for (int i = 0; i < DungeonTypes.Count; i++)
            {
                DungeonInfoDescription.AddRange(DungeonInfoSubDescription);
            }
        }

        /// <summary>
        /// The parse layout is fixed in the static constructor, so setting this later changes the
        /// length of DefaultDungeonProgresses but not the layout.
        /// </summary>
        public static IList<DungeonType> DungeonTypes { get; set; }

        public static DungeonProgress[] DefaultDungeonProgresses
        {
            get
            {
                // Each get builds a new array with one default DungeonProgress per dungeon type.
                var dungeonProgresses = new DungeonProgress[DungeonTypes.Count];
                for (int i = 0; i < DungeonTypes.Count; i++)
                {
                    dungeonProgresses[i] = new DungeonProgress();
                }
                return dungeonProgresses;
            }
        }

        /// <summary>
        /// Расчет TimeNextStart от lvlNumber
        /// </summary>
        public static int TimeNextStart(int lvlNumber, DungeonType dungeonType)
        {
            DungeonConstStorageItem dungeonStorageConsts = GetDungeonStorage(dungeonType);
            // Subtraction binds tighter than shift, so the delay doubles with each level:
            // 2^(lvlNumber − 2) × KoefTime, capped at TimeMax, then multiplied by 60. For example,
            // level 4 with KoefTime 3 gives 4 × 3 = 12, or 720 after the ×60.
            return Math.Min((1 << lvlNumber - 2) * dungeonStorageConsts.KoefTime, dungeonStorageConsts.TimeMax) * 60;
        }

        public static Funds GetRestartPrice(int timeStart)
        {
            // Counts the minutes left until timeStart, clamped at 0. For 60 minutes the price is 6
            // / (1 + 55 × 0.0016) ≈ 5.51, which truncates to 5 crystals. When the time has already
            // passed, the price is still at least 1.
            var minuts = Math.Max((timeStart - Util.Now)/60f, 0f);
            int crystalPrice = Math.Max((int) (minuts*0.1f/(1 + (minuts - 5)*0.0016f)), 1);
            return new Funds(0, crystalPrice);
        }

        public static Funds GetTeethDrop(DungeonType dungeonType, int levelNumber)
        {
            DungeonConstStorageItem dungeonStorageConsts = GetDungeonStorage(dungeonType);
            // The teeth amount grows with the level and is capped. For example, level 5 with
            // KoefTeeth 10 and MaxTeeth 40 gives min(50, 40) = 40, in the third Funds component.
            return new Funds(0, 0, Math.Min(levelNumber*dungeonStorageConsts.KoefTeeth, (int) dungeonStorageConsts.MaxTeeth));
        }

        public static DungeonProgress[] GetDungeonInfo(byte[] bytes)
        {
            if (bytes == null)
            {
                // Missing data means no progress yet, so every dungeon gets a default entry.
                return DefaultDungeonProgresses;
            }
            object[] vals = Parser.ByteParser.ToObjects(DungeonInfoDescription, bytes);

            // The parsed values come as (type, passed) pairs in layout order, and each pair
            // becomes one DungeonProgress.
            var result = new DungeonProgress[vals.Length/2];
            int i = 0, j = 0;
            while (i < vals.Length)
            {
                var type = (int) vals[i];
                var passed = (int) vals[i + 1];
                result[j] = new DungeonProgress(type, passed);
                i += 2;
                j++;
            }
            return result;
        }

        public static int GetMaxBagsCount(DungeonType dungeonType)
        {
            switch (dungeonType)
            {
                case DungeonType.Desert:
                    return 3;
                case DungeonType.Swamp:
                    return 4;
                default:
                    return 0;
            }
        }

        public static int GetMaxSilverBagsCount(DungeonType dungeonType)
        {
            switch (dungeonType)
            {
                case DungeonType.Desert:
                case DungeonType.Swamp:
                    return 1;
                default:
                    return 0;
            }
        }

        public static LevelProgressType FromLevelProgress(DungeonType dungeonType)
        {
            switch (dungeonType)
            {
                case DungeonType.Desert:
                    return LevelProgressType.Forest7;
                case DungeonType.Swamp:
                    return LevelProgressType.Desert8;
                default:
                    // Dungeon types other than Desert and Swamp throw here.
                    throw new NotFiniteNumberException();
            }
        }

        public static byte[] DungeonInfoToBytes(object[] dungeonProgresses)
        {
            // The objects must follow the layout: an int type then an int passed value for each
            // dungeon, in DungeonTypes order.
            return Parser.ByteParser.ToByteArray(DungeonInfoDescription, dungeonProgresses);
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
                    return Storage.DungeonConstItem(StorageKey.DungeonDesertConst);
                case DungeonType.Swamp:
                    return Storage.DungeonConstItem(StorageKey.DungeonSwampConst);
            }
            // Only Desert and Swamp have stored constants, and any other type throws.
            throw new KeyNotFoundException(string.Format("StorageKey not support type {0} of the dungeon", type));
        }
    }
}
