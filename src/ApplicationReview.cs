/*
 * Decides when to show the rate-the-app alert and stores three flags through Keys: first prompt
 * shown, next allowed time, and rated. A call passing firstTime shows the alert once. After that,
 * the alert shows whenever the stored time has passed and the user has not chosen to rate.
 */
using UnityEngine;
using Epic.DataCommon.Helpers;

public class ApplicationReview
{
    static string firstTimeShownKey = "firstTimeShown_app_rate";    
    public static bool FirstTimeShown
    {
        get { return Keys.GetBool(firstTimeShownKey, false); }
        private set { Keys.SetBool(firstTimeShownKey, value); }
    }

    static string nextShowTimeKey = "nextShowTime_app_rate";
    public static int NextShowTime
    {
        get { return Keys.GetInt(nextShowTimeKey, 0); }
        private set { Keys.SetInt(nextShowTimeKey, value); }
    }

    static string alreadyRatedKey = "alreadyRated_app_rate";
    public static bool IsRated
    {
        get { return Keys.GetBool(alreadyRatedKey, false); }
        private set { Keys.SetBool(alreadyRatedKey, value); }
    }

    public static void CheckReviewAlertNeedShow(bool firstTime = false)
    {
        if (!FirstTimeShown && firstTime)
        {
            FirstTimeShown = true;
            ShowReviewAlert();
        }
        else if (FirstTimeShown && Util.Now >= NextShowTime && !IsRated)
        {
            ShowReviewAlert();
        }
    }
    
    private static void ShowReviewAlert()
	{
		AlertManager.ShowAlert(Language.Get("Screens:RateApp.Title"), Language.Get("Screens:RateApp.Description")
            , new DelegateButton.ButtonAction[] { RateApp, RateAppLater }, new string[] { Language.Get("Screens:RateApp.ButtonRate"), Language.Get("Screens:RateApp.ButtonLater") }, OnClickSound.SoundType.Click);
	}

    private static void RateApp()
    {
        // Setting IsRated blocks all later prompts from CheckReviewAlertNeedShow.
        IsRated = true;
        AlertManager.HideAlert();
        Application.OpenURL("market://details?id=" + CurrentBundleVersion.identifier);
    }

    private static void RateAppLater()
    {
        // Postpones the alert by one week in seconds: 7*24*60*60 = 604800 is added to Util.Now.
        NextShowTime = Util.Now + 7 * 24 * 60 * 60;
        AlertManager.HideAlert();
    }
}
