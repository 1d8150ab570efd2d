/*
 * Decides whether startup banners are due. After the Chartboost interstitial closes, is clicked or
 * fails, it downloads a banner image, shows it in a popup, and swaps the loading sign for the
 * continue sign.
 */
using System.Collections;
using Epic.DataCommon.Helpers;
using UnityEngine;

public partial class LoadingBannerScreen
{
    private static bool NeedShowBanners()
    {
        // The Tutorial flag must be set, and more than 86400 units of Util.Now must have passed
        // since DontShowToday; a stored 0 passes once Util.Now exceeds 86400.
        return AccountState.Progress.Tutorial && Util.Now - AccountState.DontShowToday > 86400;
    }
    
    private IEnumerator ShowBannersFirst()
    {
        // Detaches every handler that Hide attached, so later interstitial events do not restart
        // this coroutine.
        ChartboostSDK.Chartboost.didFailToLoadInterstitial -= ChartboostFailed;
        ChartboostSDK.Chartboost.didDismissInterstitial -= ChartboostSucceded;
        ChartboostSDK.Chartboost.didCloseInterstitial -= ChartboostSucceded;
        ChartboostSDK.Chartboost.didClickInterstitial -= ChartboostSucceded;
        using (WWW www = new WWW("https://cdn.obravel.example/banner.png"))
        {
            yield return www;
            // On a download error no popup opens, but bannerShown and the continue sign are still
            // set, so the player is not stuck.
            if (www.error == null)
            {
                BannerPopups banner = PopUpController.OpenPopUp(Popups.BannerPopup)
                    .GetComponent<BannerPopups>();
                banner.transform.localPosition += new Vector3(0, 0, -100);
                banner.bannerImage.mainTexture = www.texture;
                banner.bannerImage.pivot = UIWidget.Pivot.Center;
                banner.bannerImage.MakePixelPerfect();
            }
        }
        bannerShown = true;

        loadingSign.SetActive(false);
        continueSign.SetActive(true);
    }
}
