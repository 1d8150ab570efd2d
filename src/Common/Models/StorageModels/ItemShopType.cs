namespace Common.Models.StorageModels
{
    /// <summary>
    /// The shops that sell an item, stored as a byte.
    /// </summary>
    [System.Flags]
    public enum ItemShopType : byte
    {
    }
}
