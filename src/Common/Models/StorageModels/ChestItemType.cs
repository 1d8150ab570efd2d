namespace Common.Models.StorageModels
{
    /// <summary>
    /// The chests whose rows the chest grid holds.
    /// </summary>
    public enum ChestItemType : byte
    {
    }
}
