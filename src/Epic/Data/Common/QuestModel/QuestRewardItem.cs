namespace Epic.Data.Common.QuestModel
{
    /// <summary>
    /// One reward of a quest: an amount of its type, or for an item reward the item's id.
    /// </summary>
    public class QuestRewardItem
    {
        public QuestRewardType type;
        public int data;

        public QuestRewardItem(QuestRewardType type, int data)
        {
            this.type = type;
            this.data = data;
        }
    }
}
