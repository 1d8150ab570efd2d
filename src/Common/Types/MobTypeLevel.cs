using System;
using Epic.DataCommon.Types;

namespace Common.Types
{
    /// <summary>
    /// Класс для объединения данных о типе и левеле моба, для использования их в индексации списков
    /// </summary>
    public class MobTypeLevel
    {
        public MobTypeLevel()
        { }


        /// <summary>
        /// The high byte holds the mob type and the low byte holds the level. Going through byte
        /// keeps the type correct even when the short is negative.
        /// </summary>
        public MobTypeLevel(Int16 s)
        {
            MobType = (MobType)(byte)(s >> 8);
            Level = (byte)s;
        }

        public MobTypeLevel(MobType mobType, byte level)
        {
            MobType = mobType;
            Level = level;
        }


        public MobType MobType { get; private set; }

        public byte Level { get; private set; }


        public Int16 Combine()
        {
            return Combine(MobType, Level);
        }

        /// <summary>
        /// Example: mob type 3 and level 10 give (3 &lt;&lt; 8) + 10, which is 778.
        /// </summary>
        public static Int16 Combine(MobType mobType, byte level)
        {
            return (Int16)(((byte)mobType << 8) + level);
        }
    }
}
