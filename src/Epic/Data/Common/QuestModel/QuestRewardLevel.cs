namespace Epic.Data.Common.QuestModel
{
    /// <summary>
    /// What a quest's reward is scaled by.
    /// </summary>
    public enum QuestRewardLevel : byte
    {
        None = 0,
        MaxCharacterLevel = 1,
        MaxLevelProgress = 2,
        Custom = 3
    }
}
