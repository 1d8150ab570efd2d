/// <summary>
/// The tavern's tabs of heroes for hire: the player's own heroes, friends' heroes and the top
/// players' heroes. None leaves the choice to the tavern.
/// </summary>
public enum Mercenaries
{
    None,
    Mine,
    Friends,
    Top
}
