/*
 * Serves as SceneLoader's loading view for the Intro scene, with an optional banner step. Awake
 * pre-caches the Startup interstitial when banners are due. When banners are due and not yet
 * shown, Hide shows the interstitial instead of closing, and every outcome leads to
 * ShowBannersFirst. The screen then stays up until OnContinueClick, which hides it and notifies
 * SceneLoader. When banners are not due, Hide closes at once.
 */
using UnityEngine;

public partial class LoadingBannerScreen : MonoBehaviour, ISceneLoaderView
{
    public GameObject loadingObjects;
    public GameObject continueSign;
    public GameObject loadingSign;
    public UILabel copyrightLabel;
    public LogoController logoController;
    
    private bool bannerShown;

    void Awake()
    {
        Init();

        if (NeedShowBanners())
        {
            ChartboostSDK.Chartboost.cacheInterstitial(ChartboostSDK.CBLocation.Startup);
        }
    }

    private void Init()
    {
        HideChildren();
        // The shown version comes from CurrentBundleVersion.version.
        copyrightLabel.text = "Copyright 2014 Obravel Games. All rights reserved. v " + CurrentBundleVersion.version;
    }
    
    public void Show()
    {
        // bannerShown is the flag that lets OnContinueClick close the screen.
        ShowSelf();
    }

    public void Hide()
    {
        if (NeedShowBanners())
        {
            // Once the banner step has finished, further Hide calls do nothing, and closing is
            // left to OnContinueClick.
            if (!bannerShown)
            {
                // These subscriptions are removed at the start of ShowBannersFirst.
                ChartboostSDK.Chartboost.didFailToLoadInterstitial += ChartboostFailed;
                ChartboostSDK.Chartboost.didDismissInterstitial += ChartboostSucceded;
                ChartboostSDK.Chartboost.didCloseInterstitial += ChartboostSucceded;
                ChartboostSDK.Chartboost.didClickInterstitial += ChartboostSucceded;
                ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Startup);
            }
        }
        else
        {
            HideSelf();
        }
    }
    
    public void ShowSelf()
    {
        loadingObjects.SetActive(true);
        loadingSign.SetActive(true);
    }

    private void HideChildren()
    {
        loadingObjects.SetActive(false);
        continueSign.SetActive(false);
        loadingSign.SetActive(false);
    }

    /// <summary>
    /// SceneLoader.OnViewHide restores sound that was muted during loading.
    /// </summary>
    private void HideSelf()
    {
        HideChildren();
        SceneLoader.OnViewHide();
    }

    /// <summary>
    /// Ignored until the banner step has completed.
    /// </summary>
    private void OnContinueClick()
    {
        if (!bannerShown)
        {
            return;
        }
        HideSelf();
    }

    /// <summary>
    /// A failed load still shows the banner, just as a dismissed, closed or clicked interstitial
    /// does.
    /// </summary>
    private void ChartboostFailed(ChartboostSDK.CBLocation location,ChartboostSDK.CBImpressionError error)
    {
        StartCoroutine(ShowBannersFirst());
    }

    private void ChartboostSucceded(ChartboostSDK.CBLocation location)
    {
        StartCoroutine(ShowBannersFirst());
    }
}
