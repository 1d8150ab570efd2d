/*
 * Sets the timing and count rules for magic boxes. A box becomes available 7200 seconds after the
 * last one, and the held count must stay below MagicBoxMaxCount. Crystals are the only item with a
 * nonzero count.
 */
using System;
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers
{
    // ReSharper disable once InconsistentNaming
    public class MagicBoxHelper
    {

        public const int Pending = 7200; // чтобы получить сундук, нужно подождать этот срок в секундах

        public const Byte MagicBoxMaxCount = 3;// сколько сундуков можно получить + 1

        public static bool IsAvailable(int magicBoxLastTime)
        {
            // Compares the time elapsed since magicBoxLastTime against Pending, so 2 hours must
            // pass.
            return Util.Now - magicBoxLastTime >= Pending;
        }

        public static int GetCount(BaseItemType baseItemType, LevelProgressType levelProgressType)
        {
            switch (baseItemType)
            {
                // Only Crystals give a count of 1; any other item type gives 0, whatever the
                // progress type.
                case BaseItemType.Crystals:
                    return 1;
                default:
                    return 0;
            }
        }

        public static bool IsAvailableByCount(int currentBoxCount)
        {
            // Returns true for counts 0, 1 and 2.
            return MagicBoxMaxCount > currentBoxCount;
        }
    }
}
