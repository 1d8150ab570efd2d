/// <summary>
/// Index of a "how to win" advice text. The first three are the general advice given after defeats;
/// the last is the one for a lost raid.
/// </summary>
public enum HowToWhinIndex
{
    RaidLoss = 3
}
