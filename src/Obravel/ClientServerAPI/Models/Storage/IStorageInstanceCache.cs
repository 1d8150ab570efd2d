namespace Obravel.ClientServerAPI.Models.Storage {
    /// <summary>
    /// Decoded storage items, per key and version; the library's caller hands one in.
    /// </summary>
    public interface IStorageInstanceCache {
        bool TryGetInstance(StorageKey key, int version, out BaseStorageItem item);

        T Add<T>(StorageKey key, int version, T item) where T : BaseStorageItem;

        void TryRemove(StorageKey key);
    }
}
