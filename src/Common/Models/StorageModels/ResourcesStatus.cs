namespace Common.Models.StorageModels
{
    /// <summary>
    /// The state of the resources shop, stored as a byte.
    /// </summary>
    public enum ResourcesStatus : byte
    {
    }
}
