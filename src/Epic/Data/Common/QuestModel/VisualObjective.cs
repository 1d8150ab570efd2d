namespace Epic.Data.Common.QuestModel
{
    /// <summary>
    /// How a quest's objective shows: sprites from the atlas, each with its text (a count, a name).
    /// </summary>
    public class VisualObjective
    {
        public UIAtlas atlas;
        public string[] spriteNames;
        public string[] spriteText;
    }
}
