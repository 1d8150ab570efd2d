/*
 * Shows the Facebook connection status and a connect/disconnect toggle, plus blocks that depend on
 * the platform. Clicking the toggle disconnects or connects through CredentialsManager, and both
 * paths end in OnSocialConnect. That handler reports errors, redraws the labels and then updates
 * the menu's social bonus section or syncs progress with the server. A Facebook user-info event
 * subscribed in Start also redraws the labels, and OnDestroy removes that subscription.
 */
using UnityEngine;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;

public class SocialConnectSection : MonoBehaviour
{
	/// <summary>
	/// Hex colour codes used inside NGUI "[code]text[-]" colour markup.
	/// </summary>
	private const string COLOR_CONNECTED	  = "e4e4e4";
	private const string COLOR_CONNECTED_USERID = "fbbc47";
	private const string COLOR_NOT_CONNECTED = "f75047";
	
	// Link to UI manager
	public ChooseHeroMenu menu;
	
	// Facebook section
	public UILabel facebookInfoLabel;
	public UILabel facebookButtonLabel;
	
	// GC section
	public GameObject gameCenterBlock;
	public GameObject pushNotificationBlock;
	
	//	================================================

	void OnCloseClick()
	{
		if (menu != null) menu.OnConnectSectionClose();
	}
	
	void OnFacebookClick()
	{
		SocialConnect(LoginInfoKind.Facebook);
	}
	
	private void Start()
	{
		FacebookHelper.onUserInfoHandler += OnFacebookUserInfoUpdate;

		// The Game Center block shows on every platform except Android and the push block only on
		// Android; unassigned blocks are skipped.
		if (gameCenterBlock != null)
			gameCenterBlock.SetActive(Application.platform != RuntimePlatform.Android);
		if (pushNotificationBlock != null)
			pushNotificationBlock.SetActive(Application.platform == RuntimePlatform.Android);
	}
	
	private void OnDestroy()
	{
		FacebookHelper.onUserInfoHandler -= OnFacebookUserInfoUpdate;
	}
	
	// UI updating - common procedure (partly)
	public void UpdateInterface()
	{
		// A null id means not connected, which chooses both the status text and the button key.
		var socialUserId = CredentialsManager.Instance.GetSocialUserIdConnected(LoginInfoKind.Facebook);
			
		facebookInfoLabel.text  = ConnectedStatusText(LoginInfoKind.Facebook, socialUserId);
		// Builds either "MainMenu.Connect.Button.Disconnect" or "MainMenu.Connect.Button.Connect".
		facebookButtonLabel.text = Language.Get("MainMenu.Connect.Button." + (socialUserId != null ? "Disconnect" : "Connect"));
	}
	
	// Return unicode colorized string for status of connection
	private string ConnectedStatusText(LoginInfoKind loginInfoKind, string userId)
	{
		string colorCode;
		string status;
		
		if (userId == null)
		{
			colorCode = COLOR_NOT_CONNECTED;
			status = Language.Get("MainMenu.Connect.Status.NotConnected");
		}
		else
		{
			colorCode = COLOR_CONNECTED;

			// Facebook ids are shown as the user's name, and other kinds as the raw id.
			var name = loginInfoKind == LoginInfoKind.Facebook ? FacebookHelper.GetUserName(userId) : userId;
			
			status = Language.GetFormatted("MainMenu.Connect.Status.Connected", "[" + COLOR_CONNECTED_USERID + "]" + name + "[-]");
		}
		// A disconnected account gives "[f75047]" + status + "[-]"; for a connected one, the name
		// inside is coloured separately.
		return "[" + colorCode + "]" + status + "[-]";
	}
	
	private void SocialConnect(LoginInfoKind loginInfoKind)
	{
		// Acts as a toggle: a connected account is disconnected, otherwise a connection is
		// started.
		if (CredentialsManager.Instance.IsConnected(loginInfoKind))
		{
			// close connection
			CredentialsManager.Instance.DisconnectAccountFromSocialNetwork(loginInfoKind, OnSocialConnect);
		}
		else
		{
			// open connection
			CredentialsManager.Instance.ConnectAccountToSocialNetwork(loginInfoKind, OnSocialConnect);
		}
	}

	private void OnSocialConnect(LoginInfoKind loginInfoKind, int errorCode)
	{
		// Codes 0 and 32728 show no error, but the interface is refreshed either way.
		if (errorCode != 0 && errorCode != 32728)
		{
			ConnectSession.ShowConnectErrorMessage(errorCode, null);
		}
		
		UpdateInterface();

		// With no menu linked, progress is synchronized with the server instead.
		if (menu != null) 
			menu.UpdateSocialBonusSection();
		else
			AccountState.Progress.SynchronizeWithServer();
	}
	
	private void OnFacebookUserInfoUpdate()
	{
		UpdateInterface();
	}	
}
