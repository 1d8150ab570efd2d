using Epic.DataCommon.Types;

/// <summary>
/// The rewards of the social network: what connecting an account to it gives once, and what sharing a
/// victory gave (the server sends its value).
/// </summary>
public static class SocialHelper
{
    public const int ConnectBonusCrystals = 100;

    public static Funds SocialConnectFunds()
    {
        return new Funds(0, ConnectBonusCrystals);
    }

    /// <summary>
    /// The share bonus of a finish reply, which the server gives in gold.
    /// </summary>
    public static Funds GetShareFundsByValue(int value)
    {
        return new Funds(value);
    }
}
