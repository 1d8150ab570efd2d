/*
 * Serializes a news entry (id, title, description and posted time) into one string via
 * SerializeMessageFromArray, with numbers in the invariant culture.
 */
using System;
using System.Globalization;

namespace Epic.DataCommon.Helpers
{
    public class GameNewHelper : AbstractSerializeHelper
    {
        public static string SerializeMessage(Int64 id, String title, String description, Int32 posted)
        {
            return SerializeMessageFromArray(
                id.ToString(CultureInfo.InvariantCulture),
                title,
                description,
                posted.ToString(CultureInfo.InvariantCulture));
        }        
    }
}
