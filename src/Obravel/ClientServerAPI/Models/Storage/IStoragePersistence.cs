namespace Obravel.ClientServerAPI.Models.Storage {
    /// <summary>
    /// Where Storage keeps its bytes, per key and version; the library's caller hands one in.
    /// </summary>
    public interface IStoragePersistence {
        byte[] LoadKey(StorageKey key, int version);

        void SaveKey(StorageKey key, int version, byte[] bytes);

        void Remove(StorageKey key);
    }
}
