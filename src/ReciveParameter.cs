/// <summary>
/// Keys of the lists in the friends replies: the relation list and the online friends.
/// </summary>
public enum ReciveParameter : byte
{
    LIST = 154,
    ONLINE_FRIENDS_LIST = 175
}
