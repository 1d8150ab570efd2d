namespace Epic.Data.Common.QuestModel
{
    /// <summary>
    /// Quests are listed by status, highest first (BaseQuest.CompareTo): a quest to hand in, then
    /// the accepted ones, the available ones, and the rest.
    /// </summary>
    public enum QuestStatus : byte
    {
        None = 0,
        Rewarded = 1,
        NotAvailable = 2,
        Available = 3,
        Accepted = 4,
        Completed = 5
    }
}
