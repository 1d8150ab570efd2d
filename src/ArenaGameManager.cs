/// <summary>
/// Adds no members of its own; all behavior comes from BaseGameManager.
/// </summary>
public class ArenaGameManager : BaseGameManager
{
}
