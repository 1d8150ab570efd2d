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
            // Empty fields are kept, so every field stays at the index it was serialized at.
            string[] objects = message.Split(new[] { Separator }, StringSplitOptions.None);
            return objects;
        }
    }
}
