/*
 * Enum conversion helpers plus two small key structs. EnumTypes maps a RatingType to its
 * GameEventType and an EquippedSlotType to its broader SlotType, returning null when no mapping
 * exists. GameEventTypePeriod and FloorMobType each pair two values. Each can be built directly or
 * parsed from a key whose two parts are separated by commas or spaces.
 */
using System;
using Epic.DataCommon.Types;

namespace Common.Types
{
    public class EnumTypes
    {
        /// <summary>
        /// Only the six listed rating types have an event type. Any other rating gives null, so
        /// callers must handle the no-event case.
        /// </summary>
        public static GameEventType? GeGameEventType(RatingType ratingType)
        {
            switch (ratingType)
            {
                case RatingType.MobKillers:
                    return GameEventType.Mob;

                case RatingType.DragonKillers:
                    return GameEventType.Dragon;

                case RatingType.NazgulKillers:
                    return GameEventType.Nazgul;

                case RatingType.Tower:
                    return GameEventType.Tower;

                case RatingType.RaidBossKillers:
                    return GameEventType.RaidBoss;

                case RatingType.DarkTowerRaid:
                    return GameEventType.DarkTower;

                default:
                    return null;
            }
        }

        /// <summary>
        /// Numbered equipment positions collapse into one category: all four scroll slots give
        /// SlotType.Scroll and all four ring slots give SlotType.Ring. EquippedSlotType.None maps
        /// to SlotType.None, which is distinct from the null returned for unlisted values.
        /// </summary>
        public static SlotType? GetSlotType(EquippedSlotType equippedSlotType)
        {
            switch (equippedSlotType)
            {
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
    }

    public struct GameEventTypePeriod
    {
        public GameEventTypePeriod(GameEventType eventType, byte period)
        {
            EventType = eventType;
            Period = period;
        }

        public GameEventTypePeriod(string key)
        {
            // Splitting on commas and spaces with empty entries removed turns both "Mob, 2" and
            // "Mob,2" into {"Mob", "2"}. Enum.Parse accepts a name or numeric text. byte.Parse
            // throws on values above 255, and fewer than two parts throws at arr[1].
            var arr = key.Split(new[] { ",", " " }, StringSplitOptions.RemoveEmptyEntries);
            EventType = (GameEventType)Enum.Parse(typeof(GameEventType), arr[0]);
            Period = byte.Parse(arr[1]);
        }

        public GameEventType EventType { get; private set; }

        public byte Period { get; private set; }

        public override string ToString()
        {
            // Output puts the numeric code in brackets before the name and then the period, as in
            // "[n] Mob, 2".
            return string.Format("[{0}] {1}, {2}", (byte)EventType, EventType, Period);
        }
    }

    public struct FloorMobType
    {
        public FloorMobType(byte floor, MobType mobType)
        {
            Floor = floor;
            MobType = mobType;
        }

        public FloorMobType(string key)
        {
            // Splitting works as in GameEventTypePeriod, but here the first part is the floor byte
            // and the second is the mob type.
            var arr = key.Split(new[] { ",", " " }, StringSplitOptions.RemoveEmptyEntries);
            Floor = byte.Parse(arr[0]);
            MobType = (MobType)Enum.Parse(typeof(MobType), arr[1]);
        }

        public byte Floor { get; private set; }

        public MobType MobType { get; private set; }

        public override string ToString()
        {
            // Prints the floor, then the bracketed numeric mob code and the mob name.
            return string.Format("{0}, [{1}] {2}", Floor, (byte)MobType, MobType);
        }
    }
}
