namespace Epic.Data.Common.QuestModel
{
    /// <summary>
    /// What a quest reward gives; the amounts come first in AmountType's order.
    /// </summary>
    public enum QuestRewardType : byte
    {
        Gold = 0,
        Crystal = 1,
        Teeth = 2,
        Experience = 3,
        Reputation = 4,
        HealthPotion = 5,
        ManaPotion = 6,
        Item = 7,
        Amulet = 8,
        Sword = 9
    }
}
