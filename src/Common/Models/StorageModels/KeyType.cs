namespace Common.Models.StorageModels
{
    /// <summary>
    /// The first byte of the later grids' keys; they sit below the dark tower and game event grids
    /// (84 to 87).
    /// </summary>
    public enum KeyType : byte
    {
        Locations = 80,
        LocationsMobs = 81,
        PlatformInfo = 82,
        ResourcesSmartShop = 83
    }
}
