using ExitGames.Client.Photon;
using UnityEngine;

/// <summary>
/// The main menu's session with the game server: it logs in with the active credentials, connects
/// with them as the custom authentication and reports the result, 0 or an error code (ErrorCode);
/// logging out forgets the account and disconnects. It hears PUN's callbacks as the scene's other
/// behaviours do.
/// </summary>
public class ConnectSession : MonoBehaviour
{
    public delegate void ServerConnectDelegate(int errorCode);

    public delegate void ServerDisconnectDelegate();

    private ServerConnectDelegate onConnect;
    private ServerDisconnectDelegate onDisconnect;

    /// <summary>
    /// The first connection of a session: it logs in again the way the player last did, without
    /// asking; with no earlier log-in it fails with ErrorCode.SocialNetworkAuthFailed.
    /// </summary>
    public void AutoLogin(ServerConnectDelegate callback)
    {
        onConnect = callback;
        if (CredentialsManager.Instance.ActiveCredentials == null)
        {
            ReportConnect(ErrorCode.SocialNetworkAuthFailed);
            return;
        }
        CredentialsManager.Instance.ActiveCredentials.LoginSilent(OnLogin);
    }

    /// <summary>
    /// Logs in with the credentials that the player chose (CredentialsManager.SetActiveCredentials)
    /// and connects.
    /// </summary>
    public void Login(ServerConnectDelegate callback)
    {
        onConnect = callback;
        if (CredentialsManager.Instance.ActiveCredentials == null)
        {
            CredentialsManager.Instance.SetActiveCredentials(Epic.DataCommon.Types.LoginInfoKind.Guest);
        }
        CredentialsManager.Instance.ActiveCredentials.Login(OnLogin);
    }

    public void Logout()
    {
        Logout(null);
    }

    /// <summary>
    /// The callback comes once the client is disconnected.
    /// </summary>
    public void Logout(ServerDisconnectDelegate callback)
    {
        AccountState.OnLogout();
        CredentialsManager.Instance.ResetState();
        onConnect = null;
        if (PhotonNetwork.connected)
        {
            onDisconnect = callback;
            PhotonNetwork.Disconnect();
        }
        else if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// The errors that the player is told of; a log-in that was cancelled or that had nothing to
    /// log in with is no news to them.
    /// </summary>
    public static bool ShouldShowAlert(int errorCode)
    {
        return errorCode != ErrorCode.SocialNetworkLoginCancel && errorCode != ErrorCode.WrongLoginCredentials;
    }

    /// <summary>
    /// The errors after which connecting again may work: the connection itself failed.
    /// </summary>
    public static bool IsReconnectableError(int errorCode)
    {
        return errorCode == ErrorCode.GeneralConnectionFailure || errorCode == ErrorCode.ConnectionLost;
    }

    /// <summary>
    /// The error's text: "Errors:Connection.&lt;code&gt;" in the string tables, else the general one with
    /// the code.
    /// </summary>
    public static string ConnectErrorText(int errorCode)
    {
        string key = "Errors:Connection." + errorCode;
        return Language.Has(key) ? Language.Get(key) : Language.GetFormatted("Errors:Connection.Unknown", errorCode);
    }

    public static void ShowConnectErrorMessage(int errorCode)
    {
        ShowConnectErrorMessage(errorCode, null);
    }

    public static void ShowConnectErrorMessage(int errorCode, DelegateButton.ButtonAction onClick)
    {
        AlertManager.ShowAlert(Language.Get("Errors:Connection.Title"), ConnectErrorText(errorCode), onClick);
    }

    /// <summary>
    /// The server wants a newer version of the game: its store page opens.
    /// </summary>
    public static void OnVersionResponse()
    {
        Application.OpenURL("market://details?id=" + CurrentBundleVersion.identifier);
    }

    private void OnLogin(ICredentials credentials)
    {
        if (!credentials.IsLoggedIn)
        {
            ReportConnect(ErrorCode.SocialNetworkLoginCancel);
            return;
        }
        PhotonNetwork.AuthValues = new AuthenticationValues();
        PhotonNetwork.AuthValues.AuthParameters = credentials.AuthData.ToString();
        CustomNetwork.Connect();
    }

    private void OnConnectedToMaster()
    {
        ReportConnect(ErrorCode.Ok);
    }

    private void OnCustomAuthenticationFailed(OperationResponse operationResponse)
    {
        ReportConnect(operationResponse.ReturnCode);
    }

    private void OnFailedToConnectToPhoton(StatusCode statusCode)
    {
        ReportConnect(ErrorCode.GeneralConnectionFailure);
    }

    private void OnDisconnectedFromPhoton()
    {
        if (onDisconnect != null)
        {
            ServerDisconnectDelegate callback = onDisconnect;
            onDisconnect = null;
            callback();
        }
    }

    /// <summary>
    /// Each connection is reported once.
    /// </summary>
    private void ReportConnect(int errorCode)
    {
        if (onConnect != null)
        {
            ServerConnectDelegate callback = onConnect;
            onConnect = null;
            callback(errorCode);
        }
    }
}
