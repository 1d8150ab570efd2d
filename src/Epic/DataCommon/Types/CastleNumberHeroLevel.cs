/*
 * Packs a castle number into the low 16 bits of one int and a hero level into bits 16 to 23.
 */
namespace Epic.DataCommon.Types {
    public struct CastleNumberHeroLevel {
        public short CastleNumber;
        public byte HeroLevel;

        public CastleNumberHeroLevel(int value) {
            CastleNumber = ( short )value;
            HeroLevel = ( byte )( value >> 16 );
        }

        public int GetCastleNumberHeroLevel {
            get {
                // Example: level 5 and castle 12 give 5 * 65536 + 12 = 327692.
                return ( HeroLevel << 16 ) | CastleNumber;
            }
        }
    }
}
