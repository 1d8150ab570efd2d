// Stand-in for the Facebook SDK (FB). Sign-in is a service that is not rebuilt: this plain stand-in signs
// in the device's own user (an id made once and kept in PlayerPrefs, a new token for each log-in), who
// has no friends here; a post goes nowhere and reports whether the user was signed in.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class FB
{
    const string UserIdKey = "FB.UserId";

    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn { get; private set; }
    public static string UserId { get; private set; }
    public static string AccessToken { get; private set; }

    public static void Init(Action onInitComplete)
    {
        IsInitialized = true;
        onInitComplete();
    }

    public static void Login(Action<bool> callback)
    {
        UserId = PlayerPrefs.GetString(UserIdKey, "");
        if (UserId == "")
        {
            UserId = Math.Abs(Guid.NewGuid().GetHashCode()).ToString();
            PlayerPrefs.SetString(UserIdKey, UserId);
        }
        AccessToken = Guid.NewGuid().ToString("N");
        IsLoggedIn = true;
        callback(true);
    }

    public static void Logout()
    {
        IsLoggedIn = false;
        AccessToken = null;
    }

    /// <summary>The ids of the user's friends, or an error when no one is signed in.</summary>
    public static void GetFriends(Action<List<string>, string> callback)
    {
        callback(new List<string>(), IsLoggedIn ? null : "not logged in");
    }

    public static void Post(string name, string caption, string link, Action<bool> callback)
    {
        callback(IsLoggedIn);
    }
}
