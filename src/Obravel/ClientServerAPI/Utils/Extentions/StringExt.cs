/*
 * Renders nested dictionaries and collections as indented text for logging, recursing through
 * values. Dictionaries become one "{key = value}" line per entry, other enumerables except strings
 * become a brace list separated by spaces, and anything else is appended in its own string form.
 * Each nesting level indents by DepthValue spaces.
 */
namespace Obravel.ClientServerAPI.Utils.Extentions {
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;

    public static class StringExt {
        private const int DepthValue = 4;

        private static void ToDebugString(this object obj, StringBuilder sb, int depth) {
            var objs = obj as IDictionary;
            if (objs != null) {
                objs.ToDebugString(sb, depth);
                return;
            }

            var enumerable = obj as IEnumerable;
            if (enumerable != null && !(obj is string)) {
                enumerable.ToDebugString(sb, depth);
                return;
            }

            sb.Append(obj);
        }

        private static void ToDebugString(this IDictionary dictionary, StringBuilder sb, int depth = 0) {
            sb.Append("{");
            sb.AppendLine();

            var newDepth = IncreaseDepth(depth);
            var str = new string(' ', newDepth);

            foreach (DictionaryEntry item in dictionary) {
                if (item.Key is byte) {
                    // Byte keys are printed twice around a bar, as "{1|1 = " for key 1.
                    sb.AppendFormat("{2}{{{0}|{1} = ", item.Key, ((byte)item.Key), str);
                } else {
                    sb.AppendFormat("{1}{{{0} = ", item.Key, str);
                }
                ToDebugString(item.Value, sb, newDepth);

                sb.Append("}");
                sb.AppendLine();
            }
            sb.AppendFormat("{0}}}", str);
            sb.AppendLine();
        }

        /// <summary>
        /// For prefix "X - " and {1: "a"}, the result is "X - {", then "    {1|1 = a}", then "
        /// }", each followed by a line break.
        /// </summary>
        public static string ToDebugString(this Dictionary<byte, object> dictionary, string prefix = "") {
            var sb = new StringBuilder(prefix);
            dictionary.ToDebugString(sb);
            return sb.ToString();
        }

        private static void ToDebugString(this IEnumerable objects, StringBuilder sb, int depth) {
            var str = new string(' ', depth);
            sb.Append("{");
            foreach (var o in objects) {
                o.ToDebugString(sb, depth + DepthValue);
                sb.Append(" ");
            }
            sb.AppendFormat("{0}}}", str);
            sb.AppendLine();
        }

        private static int IncreaseDepth(int depth) {
            return depth + DepthValue;
        }
    }
}
