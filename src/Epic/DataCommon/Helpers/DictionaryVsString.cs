/*
 * Converts dictionaries to and from text of the form "key=value;" repeated, so {3:10, 7:20}
 * becomes "3=10;7=20;". Enum keys are written as their integer values and rebuilt with
 * Enum.ToObject. Other keys and all values go through ToString when written and through To<T>
 * (Convert.ChangeType) when read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Epic.DataCommon.Helpers
{
// ReSharper disable once InconsistentNaming
    public class DictionaryVsString
    {
        public const char KeyValueDelimiter = '=';
        public const char PairDelimiter = ';';

        public static string DictionaryToString<T, TR>(IDictionary<T, TR> dictionary)
        {
            StringBuilder stb = new StringBuilder();
            foreach (KeyValuePair<T, TR> pair in dictionary)
            {
                // Only enum keys are forced into invariant-culture integers; other keys and all
                // values are formatted by the current culture.
                var key = pair.Key is Enum ? To<int>(pair.Key).ToString((IFormatProvider)CultureInfo.InvariantCulture) : pair.Key.ToString();
                stb.AppendFormat("{0}{1}{2}{3}", key, KeyValueDelimiter, pair.Value, PairDelimiter);
            }
            return stb.ToString();
        }

        public static Dictionary<T, TR> StringToDictionary<T, TR>(String s)
        {   
            // Empty parts are dropped, so the trailing ';' adds no entry. A duplicate key makes
            // ToDictionary throw, and a part without '=' fails when split[1] is read.
            return (s.Split(new [] { PairDelimiter }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(part => part.Split(new [] { KeyValueDelimiter }))
                            .ToDictionary(split => typeof(T).IsEnum ? (T)Enum.ToObject(typeof(T), To<int>(split[0])) : To<T>(split[0]), split => To<TR>(split[1])));
        }

        public static T To<T>(object obj)
        {
            return (T)Convert.ChangeType(obj, typeof(T));
        }
    }
}
