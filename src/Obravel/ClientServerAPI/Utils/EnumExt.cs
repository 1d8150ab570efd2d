/*
 * Returns the values of enum type T, caching Enum.GetValues per type and handing each caller a
 * fresh copy, so callers never change the cached array.
 */
namespace Obravel.ClientServerAPI.Utils {
    using System;
    using System.Collections.Generic;

    public static class EnumExt {
        private static readonly Dictionary<Type, Array> Cache = new Dictionary<Type, Array>();

        private static bool TryGet(Type t, out Array array) {
            return Cache.TryGetValue(t, out array);
        }

        private static void Add(Type t, Array array) {
            Cache.Add(t, array);
        }

        public static T[] Elements<T>() {
            Array array;
            if (!TryGet(typeof (T), out array)) {
                // Throws ArgumentException when T is not an enum.
                array = Enum.GetValues(typeof (T));
                Add(typeof(T), array);
            }
            var enums = (T[]) array;
            var a = new T[enums.Length];
            for (var i = 0; i < enums.Length; i++) {
                a[i] = enums[i];
            }
            return a;
        }
    }
}
