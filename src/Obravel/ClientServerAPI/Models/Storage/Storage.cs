/*
 * Static facade over a pluggable persistence store and an instance cache; both must be assigned
 * before use, or their getters throw. Get first tries the cache for the key and the current
 * thread's Version, and on a miss loads the bytes and builds the item. Set and Remove write to
 * persistence and evict the cached instance, so the next Get reloads.
 */
namespace Obravel.ClientServerAPI.Models.Storage {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Utils;

    public class Storage {
        private static IStoragePersistence _persistence;
        private static IStorageInstanceCache _instanceCache;

        /// <summary>
        /// ThreadStatic, so each thread sees its own value, which starts at 0 until it is set on
        /// that thread.
        /// </summary>
        [ThreadStatic]
        public static int Version;

        public static IStoragePersistence Persistence {
            get {
                if (_persistence != null) return _persistence;
                throw new Exception("Storage: Persistence not set.");
            }
            set { _persistence = value; }
        }

        public static IStorageInstanceCache InstanceCache {
            get {
                if (_instanceCache != null) return _instanceCache;
                throw new Exception("Storage: InstanceCache not set.");
            }
            set { _instanceCache = value; }
        }

        public static T Get<T>(StorageKey key) where T : BaseStorageItem {
            if (Version == 0) Log.e("Storage version not set.");
            if (Log.ShouldLog(LogLevel.Debug)) Log.d("Storage Get: {0}, version = {1}", key.ToStringFull(), Version);
            BaseStorageItem item;
            if (InstanceCache.TryGetInstance(key, Version, out item)) return (T)item;
            var bytes = Persistence.LoadKey(key, Version);
            var t = Activator.CreateInstance<T>();
            // On success the item is cached under the key and Version. When Init fails, as it does
            // for empty bytes on a type with fields, the item is filled with per-field defaults
            // and returned uncached, so a later Get retries the load.
            if (t.Init(bytes)) return (T)InstanceCache.Add(key, Version, t);
            Log.e("Storage can't instantiate: {0}, version = {1}", key.ToStringFull(), Version);
            t.Init(t.GetDefaultValues.ToArray()); // Do not cache default value
            return t;
        }

        /// <summary>
        /// Writes through to persistence and drops any instance already cached for this key.
        /// </summary>
        public static void Set(StorageKey key, byte[] bytes)
        {
            Persistence.SaveKey(key, Version, bytes);
            InstanceCache.TryRemove(key);
        }

        /// <summary>
        /// Each value must be a byte array; any other type makes the cast throw.
        /// </summary>
        public static void Set(IDictionary<long, object> updated)
        {
            foreach (var bytesWithKey in updated) {
                Set(new StorageKey(bytesWithKey.Key), (byte[])bytesWithKey.Value);
            }
        }

        public static void Remove(IEnumerable<long> keys)
        {
            foreach (var key in keys) {
                var storageKey = new StorageKey(key);
                InstanceCache.TryRemove(storageKey);
                Persistence.Remove(storageKey);
            }
        }
    }
}
