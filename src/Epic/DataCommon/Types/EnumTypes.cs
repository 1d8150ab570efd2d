/*
 * Provides static mappings between related enums that return null when a value has no counterpart.
 */
namespace Epic.DataCommon.Types {
    public class EnumTypes {
        #region Public methods

        /// <summary>
        /// Maps four rating kinds to game event types. Every other rating type falls through the
        /// switch to null, so callers must check HasValue.
        /// </summary>
        public static GameEventType? GeGameEventType(RatingType ratingType) {
            switch(ratingType) {
                case RatingType.MobKillers: {
                    return GameEventType.KillMonsters;
                }
                case RatingType.DragonKillers: {
                    return GameEventType.KillDragons;
                }
                case RatingType.NazgulKillers: {
                    return GameEventType.KillNazguls;
                }
                case RatingType.Tower: {
                    return GameEventType.Tower;
                }
            }
			return null;
        }

        /// <summary>
        /// The four numbered scroll slots map to one SlotType, and so do the four ring slots, so
        /// the result does not say which slot was meant. None maps to SlotType.None rather than
        /// null, and only values outside the listed cases give null.
        /// </summary>
        public static SlotType? GetSlotType( EquippedSlotType equippedSlotType ) {
            switch( equippedSlotType ) {
                case EquippedSlotType.None:
                    return SlotType.None;
                case EquippedSlotType.Armor:
                    return SlotType.Armor;
                case EquippedSlotType.Weapon:
                    return SlotType.Weapon;
                case EquippedSlotType.Scroll1:
                case EquippedSlotType.Scroll2:
                case EquippedSlotType.Scroll3:
                case EquippedSlotType.Scroll4:
                    return SlotType.Scroll;
                case EquippedSlotType.Ring1:
                case EquippedSlotType.Ring2:
                case EquippedSlotType.Ring3:
                case EquippedSlotType.Ring4:
                    return SlotType.Ring;
                case EquippedSlotType.Wings:
                    return SlotType.Wings;
                default:
                    return null;
            }
        }

        #endregion
    }
}
