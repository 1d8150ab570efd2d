using System;

namespace Epic.DataCommon.Helpers
{
    /// <summary>
    /// Messages are joined with a fixed separator; fields must not contain it, or they split apart
    /// on reading.
    /// </summary>
    public abstract class AbstractSerializeHelper
    {
        public const string Separator = "_@_";

        protected static string SerializeMessageFromArray(params string[] objects)
        {
            return String.Join(Separator, objects);
        }

        public static string[] DeSerializeMessage(string message)
        {
            // Empty fields are dropped, so an empty string sent in the middle shifts every later
            // index.
            string[] objects = message.Split(new[] { Separator }, StringSplitOptions.RemoveEmptyEntries);
            return objects;
        }
    }
}
