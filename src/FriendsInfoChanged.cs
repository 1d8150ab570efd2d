/// <summary>
/// Tells the friends screen that FriendsManager's lists of friends changed.
/// </summary>
public delegate void FriendsInfoChanged();
