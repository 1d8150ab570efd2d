/// <summary>
/// What a picked-up crystal or bottle restores.
/// </summary>
public enum Lootable
{
    Health,
    Mana
}
