namespace Epic.Data.Common.QuestModel
{
    /// <summary>
    /// Stored as a byte in a daily mission's data; its text ids are offset by 100 a subtype.
    /// </summary>
    public enum DailyMissionSubType : byte
    {
        GoldPatrol = 0,
        CrystalPatrol = 1
    }
}
