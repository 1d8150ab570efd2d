/*
 * Toggles the stored push notification setting, which defaults to on, and redraws the button's
 * label and sprite to match.
 */
using Epic.DataCommon.Types;
using UnityEngine;

public class PushNotificationsButton : MonoBehaviour
{
	public UISprite background;
	public UILabel label;

	private void Start()
	{
		UpdateButton();
	}

	void UpdateButton()
	{
		var notificationsOn = Keys.GetBool(NetworkInitializer.NotificationsKey, true);
		label.text = notificationsOn ? 
			Language.Get("Menu.Button.On", "Screens") :
				Language.Get("Menu.Button.Off", "Screens");
		background.spriteName = notificationsOn ?
			"buttons_03" :
				"buttons_07";
		background.MakePixelPerfect();
	}

	void OnClick()
	{
		var notificationsOn = Keys.GetBool(NetworkInitializer.NotificationsKey, true);
		// Only the stored flag changes here; NetworkInitializer reads it when Init runs.
		Keys.SetBool(NetworkInitializer.NotificationsKey, !notificationsOn);
		UpdateButton();
	}
}
