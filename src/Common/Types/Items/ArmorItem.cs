namespace Common.Types.Items
{
    /// <summary>
    /// The item ids whose stats the Armor stats grid holds; its key stores the id as a short.
    /// </summary>
    public enum ArmorItem : short
    {
    }
}
