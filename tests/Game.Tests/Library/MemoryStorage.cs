/*
 * In-memory persistence and instance cache for the library's static Storage. Both are keyed by the
 * key text and the version joined with a slash: key 513 at version 4 is "513/4". Install wires one
 * instance into both roles and sets the version.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Models.Storage;

namespace Game.Tests.Library
{
    using Storage = Obravel.ClientServerAPI.Models.Storage.Storage;

    /// <summary>
    /// The persistence and the instance cache that the library's caller hands in.
    /// </summary>
    public class MemoryStorage : IStoragePersistence, IStorageInstanceCache
    {
        public readonly Dictionary<string, byte[]> Saved = new Dictionary<string, byte[]>();
        public readonly Dictionary<string, BaseStorageItem> Cached = new Dictionary<string, BaseStorageItem>();

        /// <summary>A new one handed to the library's storage, at that version.</summary>
        public static MemoryStorage Install(int version)
        {
            var memory = new MemoryStorage();
            Storage.Persistence = memory;
            Storage.InstanceCache = memory;
            Storage.Version = version;
            return memory;
        }

        public byte[] LoadKey(StorageKey key, int version)
        {
            byte[] bytes;
            // A missing entry gives null rather than throwing.
            return Saved.TryGetValue(key.Key + "/" + version, out bytes) ? bytes : null;
        }

        public void SaveKey(StorageKey key, int version, byte[] bytes) { Saved[key.Key + "/" + version] = bytes; }

        /// <summary>
        /// Removal takes no version and uses Storage.Version, so only the current version's entry
        /// goes; the same holds for TryRemove.
        /// </summary>
        public void Remove(StorageKey key) { Saved.Remove(key.Key + "/" + Storage.Version); }

        public bool TryGetInstance(StorageKey key, int version, out BaseStorageItem item)
        {
            return Cached.TryGetValue(key.Key + "/" + version, out item);
        }

        public T Add<T>(StorageKey key, int version, T item) where T : BaseStorageItem
        {
            // Overwrites any earlier instance under that key and hands the item back.
            Cached[key.Key + "/" + version] = item;
            return item;
        }

        public void TryRemove(StorageKey key) { Cached.Remove(key.Key + "/" + Storage.Version); }
    }
}
