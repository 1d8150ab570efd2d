using System;
using System.Collections.Generic;

/// <summary>
/// The game's side of the Facebook SDK outside a log-in: starting it, the player's friends who play,
/// the names and pictures of Facebook users.
/// </summary>
public class FacebookHelper
{
    private static readonly FacebookHelper instance = new FacebookHelper();

    /// <summary>
    /// Told when the signed-in Facebook user's info changes.
    /// </summary>
    public static event Action onUserInfoHandler;

    /// <summary>
    /// Told the address of a user's profile picture: the user's id, then the address.
    /// </summary>
    public event Action<string, string> onProfilePictureArrived;

    public static FacebookHelper Instance
    {
        get { return instance; }
    }

    public static bool Initialized
    {
        get { return FB.IsInitialized; }
    }

    public static void Initialize()
    {
        if (!FB.IsInitialized)
        {
            FB.Init(() => Log.i("Facebook initialized."));
        }
    }

    public static void OnUserInfoUpdate()
    {
        if (onUserInfoHandler != null)
        {
            onUserInfoHandler();
        }
    }

    /// <summary>
    /// The SDK gives no user's name here, so a user shows by id.
    /// </summary>
    public static string GetUserName(string userId)
    {
        return userId;
    }

    public bool IsLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    /// <summary>
    /// The SDK gives no pictures here, so none arrives.
    /// </summary>
    public void RequestProfilePicture(string userId)
    {
        Log.i("No profile picture of Facebook user {0}.", userId);
    }

    /// <summary>
    /// The friends who play, when the player is signed in to Facebook; else the error says so.
    /// </summary>
    public void GetFriendsInGameIfNeeded(Action<List<string>, string> onFriends)
    {
        FB.GetFriends(onFriends);
    }
}
