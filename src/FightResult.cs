/// <summary>
/// How the last fight ended; the home town reads it to pick what the party says. A single-player
/// result is the same result as a win or a loss, named for the screen that sets it.
/// </summary>
public enum FightResult
{
    None,
    Win,
    Lose,
    SingleplayerWin = Win,
    SingleplayerLose = Lose
}
