using System.Collections;
using UnityEngine;

/// <summary>
/// The UI root of a game scene: the HUD (MainUI) with the party's avatars, the bag and the level
/// progress, the tutorial scroll, the centred notifications, the full-screen effects, and the way into
/// the profile, the private messages and the fight result.
/// </summary>
public class UIManager : MonoBehaviour
{
    public MainUI mainUI;
    public TipsList tutorialTips;
    public UILabel notificationLabel;
    public GameObject fullScreenBlood;
    public GameObject fullScreenMana;
    public GameObject DialogPanelPrefab;
    public GameObject hudRootPrefab;
    public GameObject personalMessagesPrefab;

    private static UIManager instance;

    public static UIManager Instance
    {
        get { return instance; }
    }

    public static MainUI TheMainUI
    {
        get { return instance.mainUI; }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }

    /// <summary>
    /// A copy of the prefab below the parent, keeping the prefab's own scale.
    /// </summary>
    public static GameObject AddUIObjectScaled(GameObject prefab, GameObject parent)
    {
        GameObject go = NGUITools.AddChild(parent, prefab);
        go.transform.localScale = prefab.transform.localScale;
        return go;
    }

    /// <summary>
    /// The size of the UI's virtual screen: the UI root's height, and the width at the screen's
    /// aspect.
    /// </summary>
    public Vector2 UIScreenSize
    {
        get
        {
            float height = NGUITools.FindInParents<UIRoot>(gameObject).manualHeight;
            return new Vector2(height * Screen.width / Screen.height, height);
        }
    }

    #region HUD

    public void HideHud()
    {
        mainUI.gameObject.SetActive(false);
    }

    public void ShowHud()
    {
        mainUI.gameObject.SetActive(true);
    }

    /// <summary>
    /// Fades the HUD in or out, at once or over half a second.
    /// </summary>
    public static void Fade(bool show, bool immediately)
    {
        TweenAlpha.Begin(instance.mainUI.gameObject, immediately ? 0f : 0.5f, show ? 1f : 0f);
    }

    public HeroUIStats AddHeroIcon(BaseCharacter character, int index)
    {
        return mainUI.AddHeroIcon(character, index);
    }

    public void RemoveHeroIcon(BaseCharacter character)
    {
        if (character.statsManager != null)
        {
            Destroy(character.statsManager.gameObject);
            character.statsManager = null;
        }
        mainUI.avatarsAnchor.Reposition();
    }

    public void ClearHeroUI()
    {
        AnimationHelper.ClearChildren(mainUI.avatarsAnchor.transform);
        AnimationHelper.ClearChildren(mainUI.abilitiesBlock.transform);
        mainUI.ClearSpecials();
    }

    public void CloseBag()
    {
        mainUI.bagBlock.SetActive(false);
    }

    public void SetLevelProgress(float progress)
    {
        mainUI.levelProgressBar.SetProgress(progress);
    }

    public void SetLevelProgressVisible(bool visible)
    {
        mainUI.levelProgressBar.gameObject.SetActive(visible);
    }

    /// <summary>
    /// A line in the middle of the screen, shown after the delay for the duration (in seconds).
    /// </summary>
    public void ShowNotification(string text, float duration, float delay)
    {
        StopCoroutine("Notify");
        StartCoroutine("Notify", new object[] { text, duration, delay });
    }

    private IEnumerator Notify(object[] args)
    {
        notificationLabel.gameObject.SetActive(false);
        yield return new WaitForSeconds((float)args[2]);
        notificationLabel.text = (string)args[0];
        notificationLabel.gameObject.SetActive(true);
        yield return new WaitForSeconds((float)args[1]);
        notificationLabel.gameObject.SetActive(false);
    }

    public static void AddHUDRoot()
    {
        Instantiate(instance.hudRootPrefab);
    }

    #endregion

    #region Views

    /// <summary>
    /// Something the player is looking at or must answer: a screen, a popup, a tutorial tip.
    /// </summary>
    public static bool IsUIViewsActive
    {
        get
        {
            return ScreenController.ScreenShows || PopUpController.IsAnyPopupActive() ||
                   (instance != null && instance.tutorialTips.IsShown);
        }
    }

    /// <summary>
    /// As IsUIViewsActive, or an alert.
    /// </summary>
    public static bool IsInteractiveViewVisible
    {
        get { return IsUIViewsActive || AlertManager.IsVisible(); }
    }

    /// <summary>
    /// The title and the text are localization keys; the picture is a texture in Resources, or null.
    /// The tip waits behind the ones already shown.
    /// </summary>
    public static void ShowTutorial(string title, string text, string imageName, OnContinueButtonClicked onContinue = null)
    {
        TutorialScroll.TutorialStep step = new TutorialScroll.TutorialStep(Language.Get(title), Language.Get(text), imageName);
        step.onContinueButtonClicked = onContinue;
        instance.tutorialTips.Add(step);
    }

    /// <summary>
    /// Closes the shown tip as its button does; false when none is shown.
    /// </summary>
    public static bool CloseTutorialScroll()
    {
        if (instance == null || !instance.tutorialTips.IsShown)
        {
            return false;
        }
        instance.tutorialTips.scroll.CloseScroll();
        return true;
    }

    /// <summary>
    /// The profile screen of a unit, of an account id, or of a hero view and its account id.
    /// </summary>
    public void ShowProfile(params object[] param)
    {
        ScreenController.LoadScreen(NPC.ScreenNames.Profile, param);
    }

    public void ShowPrivateMessageWindow(long contactId, string contactName)
    {
        AddUIObjectScaled(personalMessagesPrefab, gameObject).GetComponent<PersonalMessagesUI>().ChatWith(contactId, contactName);
    }

    public void ShowFightResult(FightResultInfo info)
    {
        GameObject popup = PopUpController.OpenPopUp(Popups.FightResult, false, "GUI", true);
        if (popup != null)
        {
            popup.GetComponent<UIFightResult>().ShowResultWithDelay(info);
        }
    }

    /// <summary>
    /// Closes the open screens; the party, held where it stood while a screen showed (an NPC's), is
    /// free again.
    /// </summary>
    public void HideScreen()
    {
        ScreenController.Close();
        Hero.StopForcePositionForParty();
    }

    /// <summary>
    /// A popup closed: the promotion button shows what is still on offer (the daily bonus or a
    /// promotion may have been taken).
    /// </summary>
    public void PopupClosed(Popups popup)
    {
        mainUI.UpdatePromotionButton();
    }

    #endregion
}
