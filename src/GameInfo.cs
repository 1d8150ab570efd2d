/*
 * Writes the localized version text and a colored email line into the info label, and shows or
 * places the top buttons according to the current language.
 */
using System;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;

public class GameInfo : MonoBehaviour
{
	public UILabel infoLabel;
	public GameObject topButtons;
	public GameObject contactUs;

	private void Start()
	{
		switch (Language.CurrentLanguage())
		{
		case LanguageCode.KO:
			topButtons.SetActive(true);
			break;
		case LanguageCode.ZH_CN:
		case LanguageCode.ZH_TW:
		case LanguageCode.JA:
			topButtons.SetActive(false);
			break;
		default:
			topButtons.SetActive(true);
			// Only languages outside the listed cases move the contact button to its parent's
			// origin.
			contactUs.transform.localPosition = Vector3.zero;
			break;
		}
		infoLabel.text = Language.GetFormatted("Screens:ObravelInfo.VersionText", CurrentBundleVersion.version) + "\n" + "[FBBC47]"+ Language.Get("Obravel.Email") + "[-]";
	}

	void SendEMail()
	{
		string support = Language.Get("Obravel.SupportAddress");
		// A support value containing '@' is opened as a mailto link with a fixed subject; any
		// other value is opened directly as a URL.
		Application.OpenURL(support.Contains("@") ?
			"mailto:" + support +
			"?subject=Elements: Epic Heroes&body=" :
			support);
	}
}
