/*
 * Holds the place boundaries that every event reward table shares. It also turns an event message
 * into one string through the base SerializeMessageFromArray.
 */
using System;
using System.Globalization;
using Epic.DataCommon.Types;

namespace Epic.DataCommon.Helpers.GameEventHelpers
{
    public class GameEventHelper : AbstractSerializeHelper
    {
        /// <summary>
        /// These are the upper place bounds of the first four tiers. Changing the array's length
        /// changes how many rows each helper's table needs.
        /// </summary>
        public static Int32[] Intervals = new[] { 1, 10, 100, 1000 };

        public static string SerializeMessage(Int64 id, Byte action, GameEventType gameEventType, Int32 time, Int32 killCount, string userName)
        {
            // Numbers are formatted with the invariant culture, and the event type is sent as its
            // byte value.
            return SerializeMessageFromArray(
                id.ToString(CultureInfo.InvariantCulture),
                action.ToString(CultureInfo.InvariantCulture),
                ((Byte)gameEventType).ToString(CultureInfo.InvariantCulture),
                time.ToString(CultureInfo.InvariantCulture),
                killCount.ToString(CultureInfo.InvariantCulture),
                userName);
        }
    }
}
