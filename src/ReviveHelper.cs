using Epic.DataCommon.Types;

/// <summary>
/// The price of reviving the party in a fight, in crystals: the first revive costs
/// FirstReviveCrystals and each one after costs twice the one before.
/// </summary>
public static class ReviveHelper
{
    public const int FirstReviveCrystals = 5;

    /// <summary>The price of the next revive, after reviveCount revives in this fight.</summary>
    public static Funds GetFunds(int reviveCount)
    {
        return new Funds(0, FirstReviveCrystals << reviveCount);
    }
}
