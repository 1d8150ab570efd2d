using System;
using Common.Types;

namespace Common.Types
{
    /// <summary>
    /// Packs a castle number and a hero sub-level into one int.
    /// </summary>
    public struct CastleNumberHeroLevel
    {
        /// <summary>
        /// Номер замка в структуре GameParam.Castles
        /// </summary>
        public Int16 CastleNumber;

        /// <summary>
        /// Номер подуровня в структуре HeroParam.Levels 
        /// </summary>
        public byte HeroLevel;


        /// <summary>
        /// The low 16 bits hold the castle number and the next 8 bits hold the hero level.
        /// </summary>
        public CastleNumberHeroLevel(int value)
        {
            CastleNumber = (short)value;
            HeroLevel = (byte)(value >> 16);
        }

        /// <summary>
        /// Example: HeroLevel 2 and CastleNumber 7 give 0x20007, which is 131079.
        /// </summary>
        public int GetCastleNumberHeroLevel
        {
            get { return ((HeroLevel << 16) | CastleNumber); }
        }
    }
}
