using System.Collections.Generic;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;

/// <summary>
/// The ways of signing in and which one the player uses. The active one is kept on the device, so
/// that the next session logs in with it again (ConnectSession.AutoLogin). The account's joined
/// social accounts come with the user info; connecting one logs in to it and tells the server
/// (CustomNetwork.RequestConnectAuth), disconnecting tells the server too.
/// </summary>
public class CredentialsManager
{
    /// <summary>
    /// Called with the social network and the error code of the reply (0: done).
    /// </summary>
    public delegate void SocialConnectCallback(LoginInfoKind loginInfoKind, int errorCode);

    private const string ActiveCredentialsKey = "ActiveCredentials";

    private static CredentialsManager instance;

    private readonly Dictionary<LoginInfoKind, ICredentials> credentials = new Dictionary<LoginInfoKind, ICredentials>
    {
        { LoginInfoKind.Guest, new Credentials() },
        { LoginInfoKind.Facebook, new CredentialsFB() }
    };

    private readonly Dictionary<LoginInfoKind, SocialResponseData> socialConnections = new Dictionary<LoginInfoKind, SocialResponseData>();

    private SocialConnectCallback socialConnectCallback;
    private LoginInfoKind socialConnectKind;

    public static CredentialsManager Instance
    {
        get { return instance; }
    }

    public static bool Initialized
    {
        get { return instance != null; }
    }

    public ICredentials ActiveCredentials { get; private set; }

    /// <summary>
    /// True while the player is away in a social network's log-in.
    /// </summary>
    public bool WaitingForSocialCallback { get; private set; }

    /// <summary>
    /// True once the account got the bonus for joining a social account.
    /// </summary>
    public bool SocialBonusReceived
    {
        get
        {
            foreach (SocialResponseData connection in socialConnections.Values)
            {
                if (connection.IsBonusReceived)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public static void Initialize()
    {
        if (instance == null)
        {
            instance = new CredentialsManager();
            if (Keys.HasKey(ActiveCredentialsKey))
            {
                instance.SetActiveCredentials((LoginInfoKind)Keys.GetInt(ActiveCredentialsKey));
            }
        }
    }

    public static void ShowConnectBonusAlert(LoginInfoKind loginInfoKind)
    {
        AlertManager.ShowAlert(Language.Get("MainMenu.Connect.Bonus.Title"),
            Language.GetFormatted("MainMenu.Connect.Bonus.Message", loginInfoKind, SocialHelper.SocialConnectFunds().ToPriceStr()));
    }

    public ICredentials GetCredentials(LoginInfoKind loginInfoKind)
    {
        return credentials[loginInfoKind];
    }

    public void SetActiveCredentials(LoginInfoKind loginInfoKind)
    {
        ActiveCredentials = GetCredentials(loginInfoKind);
        Keys.SetInt(ActiveCredentialsKey, (int)loginInfoKind);
    }

    /// <summary>
    /// Forgets the signed-in account: the player logged out.
    /// </summary>
    public void ResetState()
    {
        ActiveCredentials = null;
        Keys.DeleteKey(ActiveCredentialsKey);
        socialConnections.Clear();
    }

    /// <summary>
    /// The account's joined sign-ins as the user info brings them: the kind to its record.
    /// </summary>
    public void SetSocialConnections(Dictionary<byte, object> connections)
    {
        socialConnections.Clear();
        foreach (KeyValuePair<byte, object> connection in connections)
        {
            socialConnections[(LoginInfoKind)connection.Key] = SocialResponseData.Deserialize(connection.Value);
        }
    }

    /// <summary>
    /// The id of the account's sign-in of that kind, or null when the account has none.
    /// </summary>
    public string GetSocialUserIdConnected(LoginInfoKind loginInfoKind)
    {
        SocialResponseData connection;
        return socialConnections.TryGetValue(loginInfoKind, out connection) ? connection.SocialId : null;
    }

    public bool IsConnected(LoginInfoKind loginInfoKind)
    {
        return GetSocialUserIdConnected(loginInfoKind) != null;
    }

    /// <summary>
    /// Logs in to the social network and joins that sign-in to the account; a failed log-in reports
    /// ErrorCode.SocialNetworkLoginCancel.
    /// </summary>
    public void ConnectAccountToSocialNetwork(LoginInfoKind loginInfoKind, SocialConnectCallback callback)
    {
        WaitingForSocialCallback = true;
        GetCredentials(loginInfoKind).Login(loggedIn =>
        {
            WaitingForSocialCallback = false;
            if (!loggedIn.IsLoggedIn)
            {
                callback(loginInfoKind, ErrorCode.SocialNetworkLoginCancel);
                return;
            }
            socialConnectCallback = callback;
            socialConnectKind = loginInfoKind;
            CustomNetwork.onConnectAuthHandler += OnConnectAuth;
            CustomNetwork.RequestConnectAuth(loggedIn.AuthData);
        });
    }

    public void DisconnectAccountFromSocialNetwork(LoginInfoKind loginInfoKind, SocialConnectCallback callback)
    {
        socialConnectCallback = callback;
        socialConnectKind = loginInfoKind;
        CustomNetwork.onDisconnectAuthHandler += OnDisconnectAuth;
        CustomNetwork.RequestDisConnectAuth(loginInfoKind);
    }

    private void OnConnectAuth(OperationResponse response)
    {
        CustomNetwork.onConnectAuthHandler -= OnConnectAuth;
        OnSocialReply(response);
    }

    private void OnDisconnectAuth(OperationResponse response)
    {
        CustomNetwork.onDisconnectAuthHandler -= OnDisconnectAuth;
        OnSocialReply(response);
    }

    /// <summary>
    /// A reply that succeeded holds the account's sign-ins as they are now.
    /// </summary>
    private void OnSocialReply(OperationResponse response)
    {
        if (response.ReturnCode == ErrorCode.Ok)
        {
            SetSocialConnections((Dictionary<byte, object>)response.Parameters[ParameterCode.SocialConnects]);
        }
        socialConnectCallback(socialConnectKind, response.ReturnCode);
    }
}
