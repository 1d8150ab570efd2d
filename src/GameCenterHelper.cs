using UnityEngine;

/// <summary>
/// The sign-in to Game Center, which iOS alone offers; the main menu tries it once a session.
/// </summary>
public static class GameCenterHelper
{
    public static bool IsTriedToAuthenticate { get; private set; }

    public static void Authenticate()
    {
        IsTriedToAuthenticate = true;
        Log.i("Game Center sign-in: not on " + Application.platform + ".");
    }
}
