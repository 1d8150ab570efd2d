/// <summary>
/// Why a raid was lost, as reported to analytics.
/// </summary>
public enum RaidLoseReason
{
    Dead,
    TimeOut,
    Disconnect,
    ExitRaid
}
