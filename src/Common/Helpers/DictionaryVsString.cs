/*
 * Writes a dictionary as "key=value;" pairs and parses that text back. Enum keys are written as
 * their underlying number, and To<T> rebuilds enums from that number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using System.Text;

namespace Common.Helpers
{
    public class DictionaryVsString
    {
        public const char KeyValueDelimiter = '=';
        public const char PairDelimiter = ';';

        public static string DictionaryToString<T, TR>(IDictionary<T, TR> dictionary)
        {
            var sb = new StringBuilder();
            foreach (var value in dictionary)
            {
                // Example: an enum key whose underlying value is 2, with value 4, produces "2=4;".
                // Values are written with default formatting.
                var key = (value.Key is Enum) ? To<int>(value.Key).ToString(CultureInfo.InvariantCulture) : value.Key.ToString();
                sb.AppendFormat("{0}{1}{2}{3}", key, KeyValueDelimiter, value.Value, PairDelimiter);
            }
            return sb.ToString();
        }

        public static Dictionary<T, TR> StringToDictionary<T, TR>(string s)
        {
            // Empty segments between ';' are skipped. A segment without '=' fails when split[1] is
            // read, and a repeated key makes ToDictionary throw.
            var dict = s.Split(new[] { PairDelimiter }, StringSplitOptions.RemoveEmptyEntries)
                .Select(part => part.Split(new[] { KeyValueDelimiter }))
                .ToDictionary(split => To<T>(split[0]), split => To<TR>(split[1]));
            return dict;
        }

        /// <summary>
        /// Convert.ChangeType cannot target enum types, so an enum T is converted through its
        /// underlying numeric type.
        /// </summary>
        public static T To<T>(object obj)
        {
            if (typeof(T).IsEnum)
                return (T)Enum.ToObject(typeof(T), Convert.ChangeType(obj, Enum.GetUnderlyingType(typeof(T)), CultureInfo.InvariantCulture));
            // Non-enum targets are converted with the current culture, unlike the enum path.
            return (T)Convert.ChangeType(obj, typeof(T));
        }
    }
}
