/*
 * Loads scenes behind a loading view, using static state shared through one kept instance.
 * LoadScene picks the view, closes popups and alerts, optionally pauses the Photon message queue,
 * and runs Load on the instance. Load shows the view, fades and mutes audio, loads the level
 * asynchronously, resumes networking and fades music back in. It then hides the view unless
 * WaitForSceneLoading was called meanwhile, and restarts the Flurry "Gameplay time" event. Views
 * call OnViewHide when they close, which unmutes only if sound was unmuted before loading.
 */
using System.Collections;
using UnityEngine;

public class SceneLoader : MonoBehaviour
{
    private              static SceneLoader instance = null;
    public LoadingScreen  loadingScreen;
    public LoadingBannerScreen loadingWithBanners;
    static                bool        loadingScene;
    private static        bool        waitingSceneLoading;
    private static        bool        originalMuteSound;
    private static        AsyncOperation async;
    private static        ISceneLoaderView currentView;
    
    public static bool IsSceneLoading
    {
        get
        {
            return loadingScene;
        }
    }

    /// <summary>
    /// Keeps the first instance and destroys any later duplicate, so every static method works
    /// through that first one.
    /// </summary>
    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    /// <summary>
    /// The banner view is used only in the "Intro" scene while it still exists. Leaving it
    /// deactivates and destroys that view, so afterwards the destroyed reference compares as null
    /// and loadingScreen is always chosen.
    /// </summary>
    static void UpdateViewSelection()
    {
        LogoController logoController = null;
        ISceneLoaderView prewView = currentView;
        if (Application.loadedLevelName.Equals("Intro") && instance.loadingWithBanners != null)
        {
            currentView = instance.loadingWithBanners;
            logoController = instance.loadingWithBanners.GetComponent<LoadingBannerScreen>().logoController;
        }
        else
        {
            currentView = instance.loadingScreen;
            logoController = instance.loadingScreen.GetComponent<LoadingScreen>().logoController;
        }
        if (prewView != currentView)
        {
            if (prewView != null)
            {
                ((MonoBehaviour)prewView).gameObject.SetActive(false);
                if (prewView == instance.loadingWithBanners)
                {
                    Destroy(instance.loadingWithBanners.gameObject);
                }
            }
            ((MonoBehaviour) currentView).gameObject.SetActive(true);
        }

        if (logoController != null)
        {
            logoController.LocalizeTexture();
        }
    }

    /// <summary>
    /// Needs an existing instance, since view selection reads its fields.
    /// </summary>
    public static void Show()
    {
        UpdateViewSelection();
        currentView.Show();
    }

    private static void Hide()
    {
        if (currentView != null)
        {
            currentView.Hide();
        }
    }

    public static void OnViewHide()
    {
        UnmuteSound();
    }

    /// <summary>
    /// Takes effect only after Load has cleared the flag, so it must be called during loading; the
    /// view then stays up until HideIfLoadingComplete.
    /// </summary>
    public static void WaitForSceneLoading()
    {
        waitingSceneLoading = true;
    }
    
    /// <summary>
    /// If loading is still running, clearing the flag is enough, because Load hides the view when
    /// it finishes.
    /// </summary>
    public static void HideIfLoadingComplete()
    {
        waitingSceneLoading = false;
        if (!loadingScene)
        {
            Hide();
        }
    }

    public static void LoadScene(string sceneName, bool pauseNetwork = true)
    {
        UpdateViewSelection();
        PopUpController.ClosePopUp(true);
        AlertManager.HideAlert();
        // With pauseNetwork true, Photon stops dispatching messages until Load turns the queue
        // back on after the level loads.
        PhotonNetwork.isMessageQueueRunning = !pauseNetwork;
        instance.StartCoroutine(Load(sceneName));
    }
    
    static IEnumerator Load(string sceneName)
    {
        loadingScene = true;
        // Clears any earlier WaitForSceneLoading request so it cannot hold this load's view open.
        waitingSceneLoading = false;
        Show();
        
        if (EffectsManager.instance != null)
        {
            EffectsManager.instance.FadeOutMusic(0.5f);
            EffectsManager.instance.FadeOutSound(0.5f);
            yield return EffectsManager.instance.StartCoroutine(AnimationHelper.WaitRealTime(0.5f));
        }

        // Recorded after the fade-out and before muting, so UnmuteSound can leave sound muted when
        // it was already muted before the load.
        originalMuteSound = EffectsManager.muteSound;
        EffectsManager.MuteSound(true);
        async = Application.LoadLevelAsync(sceneName);
        yield return async;
        PhotonNetwork.isMessageQueueRunning = true;
        // Clears the NGUI hovered object, which may belong to the scene just unloaded.
        UICamera.hoveredObject = null;
        
        if (EffectsManager.instance != null)
        {
            EffectsManager.instance.FadeInMusic(0.5f);
            yield return EffectsManager.instance.StartCoroutine(AnimationHelper.WaitRealTime(0.5f));
        }

        async = null;
        loadingScene = false;
        
        if (!waitingSceneLoading)
        {
            currentView.Hide();
        }

        // Ends the previous timed event and starts a new one only when a current hero exists,
        // tagged with the scene name and hero data.
        FlurryAnalytics.Instance().EndTimedEvent("Gameplay time");
        if (AccountState.CurrentHero != null)
        {
            FlurryAnalytics.Instance().LogTimedEvent(
                "Gameplay time", new System.Collections.Generic.Dictionary<string, string>
                {
                    {"LevelName", sceneName},
                    {"HeroType", AccountState.CurrentHero.Type.ToString()},
                    {"HeroLevel", AccountState.CurrentHeroLevel.ToString()},
                    {"MaxCharLevel", AccountState.MaxCharacterLevel.ToString()}
                });
        }
    }

    static void UnmuteSound()
    {
        if (!originalMuteSound)
        {
            if (EffectsManager.muteSound)
            {
                EffectsManager.MuteSound(false);
            }
        }
    }
}
