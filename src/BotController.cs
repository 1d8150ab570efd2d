/// <summary>
/// Bot mode: the game plays by itself, so it reconnects without limit and takes no elevator.
/// </summary>
public static class BotController
{
    public static bool isBotMode;
}
