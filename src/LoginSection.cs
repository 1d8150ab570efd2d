/*
 * Shows the login options and adapts the guest entry to whether a device account is stored
 * locally. Start fills the social hint with the connect reward, and both Start and OnEnable
 * refresh the labels.
 */
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;

public class LoginSection : MonoBehaviour
{
	public ChooseHeroMenu menu;
	public UILabel deviceAccountDescription;
	public UILabel guestButtonLabel;
	public EmoticonsLabel loginFacebookHint;

	private void Start()
	{
		loginFacebookHint.text = Language.GetFormatted("MainMenu.Login.FacebookHint", SocialHelper.SocialConnectFunds().ToPriceStr());

		UpdateInterface();
	}
	
	private void OnLoginDeviceClick()
	{
		menu.LoginWithType(LoginInfoKind.Guest);
	}

	private void OnLoginFacebookClick()
	{
		menu.LoginWithType(LoginInfoKind.Facebook);
	}
	
	private void OnEnable()
	{
		UpdateInterface();
	}

	void UpdateInterface()
	{
		// The reward hint is hidden once the player has logged in at least once.
		loginFacebookHint.gameObject.SetActive(!AccountState.LocalSettings.LoggedInOnce);
		string deviceAccountMsg = null, guestButtonMsg = null;
		// A DeviceUserId of 0 means no device account exists, so generic texts are shown.
		// Otherwise the labels show the stored name, the colored hero type and the level computed
		// from the saved experience.
		if (AccountState.LocalSettings.DeviceUserId == 0)
		{
			deviceAccountMsg = Language.Get("MainMenu.Login.DeviceDescription");
			guestButtonMsg = Language.Get("MainMenu.Login.DeviceButton");
		}
		else
		{
			ExpRange exp = ExpHelper.Calc(AccountState.LocalSettings.DeviceUserLastHeroTypeExp);
			HeroType heroType = AccountState.LocalSettings.DeviceUserLastHeroType;
			
			deviceAccountMsg = Language.GetFormatted("MainMenu.Login.DeviceAccountDetails",
			                                         AccountState.LocalSettings.DeviceUserName,
			                                         heroType.NameColored(), exp.level);
			guestButtonMsg = Language.Get("MainMenu.Login.DeviceButtonEnter");
		}
		deviceAccountDescription.text = deviceAccountMsg;
		guestButtonLabel.text = guestButtonMsg;
	}
}
