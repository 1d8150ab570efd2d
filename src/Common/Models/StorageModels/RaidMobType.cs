namespace Common.Models.StorageModels
{
    /// <summary>
    /// The raid mobs whose stats the raid mob grid holds.
    /// </summary>
    public enum RaidMobType : byte
    {
    }
}
