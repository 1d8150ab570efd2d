/*
 * Picks random elements from a list, using Util.RandomRange to choose each index.
 */
namespace Obravel.ClientServerAPI.Utils {
    using System.Collections.Generic;
    using System.Linq;

    using Epic.DataCommon.Helpers;

    public static class EnumerableExt {
        public static T RandomElement<T>(this IList<T> enumerable) {
            var index = Util.RandomRange(0, enumerable.Count);
            return enumerable.ElementAt(index);
        }

        /// <summary>
        /// Lazily yields count distinct elements by position, retrying each index until it finds an
        /// unused one. When count is at least the list size, the whole list comes back in order. A
        /// count of 0 yields nothing, and each enumeration draws anew.
        /// </summary>
        public static IEnumerable<T> RandomElement<T>(this IList<T> list, int count) {
            if (count == 1) {
                yield return list.RandomElement();
                yield break;
            }
            if (list.Count <= count) {
                foreach (var obj in list) {
                    yield return obj;
                }
                yield break;
            }

            var taken = new List<int>(count);
            for (var i = 0; i < count; i++) {
                int index;
                do {
                    index = Util.RandomRange(0, list.Count);
                } while (taken.Contains(index));
                taken.Add(index);
                yield return list[index];
            }
        }
    }
}
