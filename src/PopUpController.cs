/*
 * Manages one popup at a time through static state: the popup object, its background and its type.
 * OpenPopUp refuses while a screen shows, a scene loads or the hero runs to an NPC. Otherwise it
 * stops the hero, closes any current popup at once, pauses time, picks a camera for the layer and
 * instantiates the prefab named after the Popups value. When the scene instance has a dark shroud,
 * the shroud replaces the per-popup background. ClosePopUp either plays the scale tween backwards
 * or destroys the popup at once; HidePopUp and ShowPopUp only toggle visibility.
 */
using UnityEngine;

public class PopUpController : MonoBehaviour
{

    public GameObject darkShroud;
    public UICamera guiCamera;
    private static GameObject popUp;
    private static GameObject background;
    private static GameObject bckgPrefab;

    private static Popups currPopUp = Popups.None;
    public static bool IsAnyPopupActive()
    {
        // False while the popup is hidden by HidePopUp, even though one is open.
        return currPopUp != Popups.None && popUp.activeSelf;
    }

    public static GameObject OpenPopUp(Popups CurrentPopUp, bool fade = false, string layerName = "GUI", bool shouldPause = true)
    {
        // The Alert layer skips this check and does not close the bag.
        if (ScreenController.ScreenShows && layerName != "Alert")
        {
            Log.w("Can't open popup while screen shows");
            return null;
        }

        if (SceneLoader.IsSceneLoading)
        {
            Log.w("Can't open popup while scene is loading");
            return null;
        }

        if (Hero.InState("npc"))
        {
            Log.w("Can't open popup while hero is running to NPC.");
            return null;
        }

        Hero.StopMovement();
        Input.multiTouchEnabled = false;
        if (UIManager.Instance != null && layerName != "Alert")
            UIManager.Instance.CloseBag();

        // Closing resumes time in DestroyPopUp, so the pause has to come after it.
        ClosePopUp(true);
        TimeScaleManager.Pause(shouldPause);

        AlertManager.HideHUDText();

        GameObject cam;

        if (instance != null && instance.guiCamera != null && layerName == "GUI")
            cam = instance.guiCamera.gameObject;
        else
        {
            UICamera uiCam = UICamera.FindCameraForLayer(LayerMask.NameToLayer(layerName));
            // With no camera for the layer, the pause and the multi-touch change are undone and no
            // popup is recorded as open.
            if (uiCam == null)
            {
                TimeScaleManager.Pause(false);
                Input.multiTouchEnabled = true;
                return null;
            }
            cam = UICamera.FindCameraForLayer(LayerMask.NameToLayer(layerName)).gameObject;
        }

        currPopUp = CurrentPopUp;
        GameObject popUpRes = (GameObject)Resources.Load(CurrentPopUp.ToString());

        if (bckgPrefab == null)
        {
            bckgPrefab = (GameObject)Resources.Load("PopupBackground");
        }
        popUp = UIManager.AddUIObjectScaled(popUpRes, cam);
        if (instance != null && instance.darkShroud != null)
        {
            instance.darkShroud.SetActive(true);
            background = null;
        }
        else
        {
            background = UIManager.AddUIObjectScaled(bckgPrefab, cam);
            // The popup always gets a lower z offset than its background: -5 against -1 on the
            // Alert layer, and -45 against -39 elsewhere.
            if(layerName == "Alert")
                background.transform.localPosition += new Vector3(0f, 0f, -1f);
            else
                background.transform.localPosition += new Vector3(0f, 0f, -39f);
        }

        if (fade && background != null)
        {
            // Fading applies only to the per-popup background, whose alpha tweens from 0.15 to 1
            // over half a second.
            background.GetComponent<UITexture>().alpha = 0.1f;
            TweenAlpha tw = TweenAlpha.Begin(background, 0.5f, 1f);
            tw.from = 0.15f;
        }

        if(layerName == "Alert")
            popUp.transform.localPosition += new Vector3(0f, 0f, -5f);
        else
            popUp.transform.localPosition += new Vector3(0f, 0f, -45f);

        return popUp;
    }

    public static bool ClosePopUp(bool immediate = false)
    {
        if (currPopUp == Popups.None)
            return false;

        // Re-enable multi-touch when the popup closes.
        Input.multiTouchEnabled = true;

        TweenScale tw = popUp.GetComponent<TweenScale>();
        // With a scale tween and no immediate flag, the tween plays backwards at twice its speed
        // and the popup is destroyed when it ends; until then the popup still counts as open.
        if (tw != null && !immediate)
        {
            tw.onFinished += delegate(UITweener tween)
            {
                DestroyPopUp();
            };
            tw.duration /= 2f;
            tw.Play(false);
            return true;
        }

        DestroyPopUp();
        UICamera.hoveredObject = null;
        return true;
    }

    private static void DestroyPopUp()
    {
        TimeScaleManager.Pause(false);
        // UIManager is told which popup closed before the type is cleared.
        if (UIManager.Instance != null)
            UIManager.Instance.PopupClosed(currPopUp);

        currPopUp = Popups.None;

        Destroy(popUp);
        if (background != null)
            Destroy(background.gameObject);
        else
            SetBackgroundActive(false);

        InputManager.PopupAllowEscape = true;
    }

    public static void HidePopUp()
    {
        if (currPopUp != Popups.None)
        {
            popUp.SetActive(false);
            SetBackgroundActive(false);
        }
        AlertManager.HideHUDText();
    }

    public static void ShowPopUp()
    {
        if (currPopUp != Popups.None)
        {
            popUp.SetActive(true);
            SetBackgroundActive(true);
            AlertManager.HideHUDText();
        }
    }

    private static PopUpController instance;

    public static PopUpController Instance
    {
        get
        {
            return instance;
        }
    }

    public void Awake()
    {
        instance = this;
    }

    private static UITweener.OnFinished od;

    private static void SetBackgroundActive(bool active)
    {
        if (background != null)
            background.gameObject.SetActive(active);
        else if (instance != null && instance.darkShroud != null)
            instance.darkShroud.SetActive(active);
    }
}
