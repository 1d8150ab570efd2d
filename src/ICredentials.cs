using System;
using Epic.DataCommon.Types;

/// <summary>
/// One way of signing in (a guest on this device, Facebook): what the server's custom authentication
/// takes, and the log-in that gets it.
/// </summary>
public interface ICredentials
{
    LoginInfoKind LoginType { get; }

    /// <summary>
    /// The sign-in that PUN sends as its authentication parameters.
    /// </summary>
    AuthData AuthData { get; }

    bool IsLoggedIn { get; }

    /// <summary>
    /// Logs in, asking the player where the service needs it; the callback then reads IsLoggedIn.
    /// </summary>
    void Login(Action<ICredentials> onLogin);

    /// <summary>
    /// Logs in with what the service kept from an earlier log-in, without asking the player.
    /// </summary>
    void LoginSilent(Action<ICredentials> onLogin);
}
