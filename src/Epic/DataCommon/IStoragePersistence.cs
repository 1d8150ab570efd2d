using Epic.DataCommon.Types;

namespace Epic.DataCommon
{
    /// <summary>
    /// Where the game keeps the server's storage items, read by key.
    /// </summary>
    public interface IStoragePersistence
    {
        ChestStorageItem ChestItem(StorageKey key);

        CrystalShopStorageItem CrystalShopItem(StorageKey key);

        ResourcesShopStorageItem ResourcesShopItem(StorageKey key);

        DungeonConstStorageItem DungeonConstItem(StorageKey key);

        MysteryChestStorageItem MysteryChestItem(StorageKey key);
    }
}
