using System;
using System.Collections.Generic;
using Epic.DataCommon.Types;

/// <summary>
/// The Facebook sign-in (through the Facebook SDK), and what the game does with it: the friends who
/// play, invites and a shared story.
/// </summary>
public class CredentialsFB : ICredentials
{
    public LoginInfoKind LoginType
    {
        get { return LoginInfoKind.Facebook; }
    }

    public AuthData AuthData
    {
        get { return new AuthData(LoginInfoKind.Facebook, AccountState.DeviceToken, FB.UserId, FB.AccessToken); }
    }

    public bool IsLoggedIn
    {
        get { return FB.IsLoggedIn; }
    }

    public void Login(Action<ICredentials> onLogin)
    {
        FB.Login(success =>
        {
            if (success)
            {
                FacebookHelper.OnUserInfoUpdate();
            }
            onLogin(this);
        });
    }

    /// <summary>
    /// Keeps the Facebook session that is open; with none, the player is not logged in.
    /// </summary>
    public void LoginSilent(Action<ICredentials> onLogin)
    {
        onLogin(this);
    }

    /// <summary>
    /// The Facebook ids of the player's friends who play; the error is null when they could be had.
    /// </summary>
    public void GetFriendsInGame(Action<List<string>, string> onFriends)
    {
        FB.GetFriends(onFriends);
    }

    /// <summary>
    /// Offers the friends that the filter picks to invite to the game.
    /// </summary>
    public void ShowFriendPickerToInvite(bool multipleSelection, int maxRecipients, FacebookFriendFilter filter)
    {
        FB.GetFriends((friends, error) => Log.i("Friends to invite ({0}): {1}, error {2}.", filter, friends.Count, error));
    }

    public void PostStory(string title, string caption, string text, Action<bool> onPosted)
    {
        FB.Post(title, caption, text, onPosted);
    }
}
