using System;
using Epic.DataCommon.Types;

/// <summary>
/// The guest sign-in: this device's token is the account's login, so it is always logged in.
/// </summary>
public class Credentials : ICredentials
{
    public LoginInfoKind LoginType
    {
        get { return LoginInfoKind.Guest; }
    }

    public AuthData AuthData
    {
        get { return new AuthData(LoginInfoKind.Guest, AccountState.DeviceToken, AccountState.DeviceToken, null, AuthData.Empty); }
    }

    public bool IsLoggedIn
    {
        get { return true; }
    }

    public void Login(Action<ICredentials> onLogin)
    {
        onLogin(this);
    }

    public void LoginSilent(Action<ICredentials> onLogin)
    {
        onLogin(this);
    }
}
