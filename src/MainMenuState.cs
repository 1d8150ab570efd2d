/// <summary>
/// What the main menu opens for: the usual start, or choosing the party leader.
/// </summary>
public enum MainMenuState
{
    Normal,
    ChooseLeader,
}
