/// <summary>
/// Which friends the invite picker offers; the callers name its one filter, the friends who don't play
/// yet, two ways.
/// </summary>
public enum FacebookFriendFilter
{
    NonAppUsersOnly,
    Filter_AppNonUsers = NonAppUsersOnly
}
