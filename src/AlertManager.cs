/*
 * Shows and hides modal popups: a text alert with a row of buttons, a loading alert with a
 * timeout, an items alert listing rewards, and a floating HUD line. Each popup is built from a
 * prefab field as a child of the UICamera on the one live instance. The text and items overloads
 * funnel into one show method per kind, and that method first hides whatever alert is open, so a
 * new popup replaces the previous one. A show request made before the instance exists is kept as a
 * single stashed call and replayed in Awake. A static lock turns the show methods and HideAlert
 * into no-ops, and the cost section turns a funds shortfall into a buy-or-cancel alert.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Epic.DataCommon.Types;

public class AlertManager : MonoBehaviour
{
    /// <summary>
    /// Default timeout handed to the loading view when the caller passes none; a replayed stashed
    /// loading call also uses it.
    /// </summary>
    private const int loadingViewTimeoutDefault = 30;

    public GameObject alertView;
    public GameObject loadingView;
    public GameObject itemsView;
    public GameObject hudAlertView;

    /// <summary>
    /// Handles to the popups currently on screen, tested by IsVisible and by the hide methods to
    /// decide whether there is anything to close.
    /// </summary>
    static LoadingView loadingAlert;
    static UIItemsAlert itemsAlert;
    static HUDText aHUDAlert;

    /// <summary>
    /// Holds only the latest show request made while no instance existed; each later request
    /// overwrites it, and HideAlert, HideLoadingAlert and InnerHide clear it.
    /// </summary>
    private static Action stashedCall;
    /// <summary>
    /// Callback passed to ShowResourcesAlert; Cancel runs it at once, while Buy hands it to the
    /// screen close event.
    /// </summary>
    private static CloseCallback resourceCallback;

    /// <summary>
    /// Set by CheckPrice when the shortfall includes crystals, then passed to the shop screen by
    /// BuyResources.
    /// </summary>
    private static bool useCrystals;

    private static AlertManager instance;
    /// <summary>
    /// While true, the text, loading and items show methods and HideAlert return at once;
    /// InnerHide, the Destroy helpers and the HUD methods ignore it.
    /// </summary>
    private static bool isLocked;

    static AlertView alert = null;
    public static AlertManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Keeps the first instance and destroys any later duplicate object, then clears the lock and
    /// replays a request stashed before the instance existed.
    /// </summary>
    public void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;

        isLocked = false;
        if (stashedCall != null)
        {
            stashedCall();
            stashedCall = null;
        }
    }

    public static void SetLockAlert(bool isLocked)
    {
        AlertManager.isLocked = isLocked;
    }

    /// <summary>
    /// The camera on the manager's own object is the parent of every popup, so callers need a live
    /// instance.
    /// </summary>
    public static UICamera GetAlertCamera()
    {
        return instance.GetComponent<UICamera>();
    }

    #region Text Alert
    //текстовый алерт с одной кнопкой
    public static void ShowAlert(string header, string message)
    {
        // The one-slot array holds a null action, matched with the single default OK caption added
        // further down.
        ShowAlert(header, message, new DelegateButton.ButtonAction[1], null);
    }

    //алерт с кастомными надписями и функциями на кнопках
    public static void ShowAlert(string header, string message, DelegateButton.ButtonAction[] actions,
                                 string[] buttons = null, OnClickSound.SoundType soundType = OnClickSound.SoundType.Click)
    {
        if (isLocked)
        {
            return;
        }

		if (instance == null)
		{
		    // The replay keeps header, message, actions and captions but always uses the Click
		    // sound.
		    stashedCall = () => ShowAlert(header, message, actions, buttons, OnClickSound.SoundType.Click);
		    return;
		}

        UICamera aCamera = GetAlertCamera();

        // Clears the HUD line and every open alert before the new one is built.
        HideHUDText();
        SceneLoader.HideIfLoadingComplete();

        HideAlert();

        alert = NGUITools.AddChild(aCamera.gameObject, instance.alertView).GetComponent<AlertView>();
        alert.transform.localPosition += new Vector3(0, 0, -10);

        // With no captions given, a single localized OK caption is used, whatever the number of
        // actions.
        if (buttons == null)
        {
            buttons = new [] {Language.Get("General.OK")}; ;
        }

        alert.header.text = header;
        alert.text.text = message;

        alert.AddButtons(buttons, actions, soundType);
        alert.gameObject.SetActive(true);
    }

    //алерт с одной кастомной кнопкой
    public static void ShowAlert(string header, string message, DelegateButton.ButtonAction onClick, 
        OnClickSound.SoundType soundType = OnClickSound.SoundType.Click)
    {
        ShowAlert(header, message, onClick, Language.Get("General.OK"), soundType);
    }

    //алерт с одной кастомной кнопкой
    public static void ShowAlert(string header, string message, DelegateButton.ButtonAction onClick, string buttonCaption, OnClickSound.SoundType soundType = OnClickSound.SoundType.Click)
    {
        ShowAlert(header, message, new[] { onClick }, new [] { buttonCaption }, soundType);
    }

    //алерт с функциями на кнопках "ок" и "отмена"
    public static void ShowAlertOkCancel (string header, string message, DelegateButton.ButtonAction onOk)
    {
        // The second action is null, so Cancel gets no callback of its own.
        ShowAlert(header, message, new[] { onOk, null }, new[] { Language.Get("General.OK"), Language.Get("General.Cancel") }, OnClickSound.SoundType.Click);
    }

    //текстовый алерт с одной кнопкой (текст и подзаголовок берутся из файла локализации)
    public static void ShowAlertLang(string key)
    {
        // Reads key + ".Title" and key + ".Message"; for example, key "Screens:Alert.Beta" reads
        // "Screens:Alert.Beta.Title" and "Screens:Alert.Beta.Message".
        ShowAlert(Language.Get(key + ".Title"), Language.Get(key + ".Message"));
    }

    //текстовый алерт с одной кнопкой (текст и подзаголовок берутся из файла локализации)
    public static void ShowAlertLang(string key, DelegateButton.ButtonAction onClick)
    {
        ShowAlert(Language.Get(key + ".Title"), Language.Get(key + ".Message"), onClick);
    }

    //алерт с функциями на кнопках "ок" и "отмена" (подзаголовок и текст берутся из файла локализации)
    public static void ShowAlertOkCancelLang(string headerKey, string messageKey, DelegateButton.ButtonAction onOk)
    {
        ShowAlert(Language.Get(headerKey), Language.Get(messageKey), 
            new[] { onOk, null }, new[] { Language.Get("General.OK"), Language.Get("General.Cancel") });
    }

    //алерт с функциями на кнопках "ок" и "отмена" (подзаголовок и форматированный текст берутся из файла локализации)
    public static void ShowAlertOkCancelLang(string headerKey, string messageKey, object[] prms, 
        DelegateButton.ButtonAction onOk, OnClickSound.SoundType soundType = OnClickSound.SoundType.Click)
    {
        // The message is the localized format string filled in with prms.
        ShowAlert(Language.Get(headerKey), Language.GetFormatted(messageKey, prms),
                  new[] {onOk, null}, new[] {Language.Get("General.OK"), Language.Get("General.Cancel")}, soundType);
    }

    //алерт с "operation failed"
    public static void ShowOperationFailedAlert()
    {
        if (isLocked)
        {
            return;
        }

        HideAlert();
        ShowAlertLang("Errors:Connection.OperationFailed");
    }

    /// <summary>
    /// Triggers the alert's CloseAlert click so its close handling runs, then destroys the object;
    /// returns false when no text alert exists.
    /// </summary>
    static bool HideTextAlert()
    {
        if (alert == null)
        {
            return false;
        }

        alert.gameObject.GetComponentInChildren<CloseAlert>().OnClick();
        DestroyTextAlert();

        return true;
    }

    private static void DestroyTextAlert()
    {
        if (alert != null)
        {
            alert.DropDelegates();
            Destroy(alert.gameObject);
        }
    }

    /// <summary>
    /// Both hides run, because the results are stored before they are combined, so one Escape press
    /// closes a text alert and an items alert together; returns true if either was open.
    /// </summary>
    public static bool ProcessEscapeAction()
    {
        bool text = HideTextAlert();
        bool items = HideItemsAlert();
        
        return text || items;
    }

    #endregion

    #region Loading Alert

    public static bool IsLoadingAlertShown()
    {
        return loadingAlert != null;
    }

    //алерт загрузки
    public static void ShowLoadingAlert(OnLoadingTimeoutDelegate timeoutCallback = null, int timeout = loadingViewTimeoutDefault)
    {
		// The hint line differs between the editor and device builds.
		ShowLoadingAlert (Language.Get ("Screens:Alert.Connecting"), Application.isEditor ? Language.Get ("Screens:Alert.UseEthernet") : Language.Get ("Screens:Alert.UseWiFi"), timeoutCallback, timeout);
    }

    //алерт загрузки
    public static void ShowLoadingAlert(string header, string message, OnLoadingTimeoutDelegate timeoutCallback, int timeout = loadingViewTimeoutDefault)
    {
        if (isLocked)
        {
            return;
        }

		if (instance == null)
		{
            // The replayed call uses the default timeout, not the one passed here.
            stashedCall = () => ShowLoadingAlert(header, message, timeoutCallback, loadingViewTimeoutDefault);
		    return;
		}

        UICamera aCamera = GetAlertCamera();

        HideHUDText();

        // An existing loading alert is reused: its text and timeout are updated in place without
        // hiding other alerts, so repeated calls never stack copies.
        if (loadingAlert == null)
        {
            HideAlert();

            loadingAlert = NGUITools.AddChild(aCamera.gameObject, instance.loadingView).GetComponent<LoadingView>();
            loadingAlert.transform.localPosition += new Vector3(0, 0, -10);

            loadingAlert.header.text = header;
            loadingAlert.text.text = message;

            loadingAlert.timeout = timeout;
            
            loadingAlert.gameObject.SetActive(true);
        }
        else
        {
            loadingAlert.header.text = header;
            loadingAlert.text.text = message;
            loadingAlert.SetTimeout(timeout);
        }

        // The timeout callback is static on LoadingView, so each call replaces it, and a null
        // argument clears an earlier one.
        LoadingView.TimeoutDelegate = timeoutCallback;
    }

    /// <summary>
    /// Скрытие алерта загрузки
    /// </summary>
    public static void HideLoadingAlert()
    {
        // Also drops a pending stashed call so a show queued before Awake is not replayed; unlike
        // HideAlert, this ignores the lock.
        if(stashedCall != null)
        {
            stashedCall = null;
        }

        DestroyLoadingAlert();
    }

    private static void DestroyLoadingAlert()
    {
        if (loadingAlert != null)
        {
            Destroy(loadingAlert.gameObject);
            // Nulling the field makes IsLoadingAlertShown report false straight away.
            loadingAlert = null;
        }
    }

    #endregion

    #region Items Alert

    //алерт с функциями на кнопках "ок" (полученные айтемы берутся из параметра, иконки выводятся вертикально)
    public static void ShowItemsAlert(IEnumerable<InvGameItem> items, DelegateButton.ButtonAction action, OnClickSound.SoundType soundType = OnClickSound.SoundType.Click)
    {
        ShowItemsAlert(items, action, Language.Get("Screens:Alert.RewardTitle"),
                       Language.Get("Screens:Alert.RewardSubtitle"), Language.Get("Screens:Alert.RewardMessage"), soundType);
    }

    public static void ShowItemsAlert(IEnumerable<InvGameItem> items, DelegateButton.ButtonAction action, string title,
                                      string itemDescription, string description,
                                      OnClickSound.SoundType soundType = OnClickSound.SoundType.Click)
    {
        ShowItemsAlert(items, new[] { action }, title, itemDescription, description, null, soundType);
    }

    //алерт с функциями на кнопках "ок" (полученные айтемы берутся из параметра, иконки выводятся вертикально)
    public static void ShowItemsAlert(IEnumerable<InvGameItem> items, DelegateButton.ButtonAction[] actions, string title, 
        string itemDescription, string description, string[] names = null, 
        OnClickSound.SoundType soundType = OnClickSound.SoundType.Click)
    {
        if (isLocked)
        {
            return;
        }

		if (instance == null)
		{
		    stashedCall = () => ShowItemsAlert(items, actions, title, itemDescription, description, null, OnClickSound.SoundType.Click);
		    return;
		}

        UICamera aCamera = GetAlertCamera();

        HideHUDText();
        HideAlert();

        itemsAlert = UIManager.AddUIObjectScaled(instance.itemsView, aCamera.gameObject).GetComponent<UIItemsAlert>();
        itemsAlert.transform.localPosition += new Vector3(0, 0, -10);

        itemsAlert.header.text          = title;
        itemsAlert.text.text            = description;
        itemsAlert.itemDescription.text = itemDescription;
        // Items, sound, captions and delegates are all applied before activation; names may be
        // null.
        itemsAlert.AddItems(items);
        itemsAlert.SetSound(soundType);
        itemsAlert.SetButtonNames(names);
        itemsAlert.SetButtonDelegates(actions);

        itemsAlert.gameObject.SetActive(true);
    }

    /// <summary>
    /// Скрытие алерта с айтемами
    /// </summary>
    static bool HideItemsAlert()
    {
        if (itemsAlert == null)
        {
            return false;
        }
        // Triggers the OK button's click before destroying the alert, as HideTextAlert does with
        // its close control.
        itemsAlert.okButton.OnClick();
        DestroyItemsAlert();

        return true;
    }

    private static void DestroyItemsAlert()
    {
        if (itemsAlert != null)
        {
            itemsAlert.DropDelegates();
            Destroy(itemsAlert.gameObject);
        }
    }

    #endregion

    #region Cost

    /// <summary>
    /// own.Has reports the shortfall in need. When funds fall short, this shows an alert and
    /// returns false; otherwise it returns true and shows nothing. A teeth price gets a plain
    /// one-button alert with no buy option, and any other price gets the buy/cancel alert carrying
    /// callback.
    /// </summary>
    public static bool CheckPrice(Funds own, Funds price, CloseCallback callback = null)
    {
        Funds need;
        if (! own.Has(price, out need))
        {
            useCrystals = need.Crystal > 0;

            if (price.IsTeeth())
            {
                ShowAlert(Language.Get("Screens:Alert.LittleResources"),
                          Language.GetFormatted("Screens:Alert.LittleResourcesMessageTeeth", need.ToPriceStr()));
            }
            else
            {
                ShowResourcesAlert(Language.GetFormatted("Screens:Alert.LittleResourcesMessage", need.ToPriceStr()),
                                   callback);
            }

            return false;
        }

        return true;
    }

    public static bool CheckPrice(Funds price, CloseCallback callback = null)
    {
        // Checks the price against the account's current funds.
        return CheckPrice(AccountState.Funds, price, callback);
    }

    public static void ShowResourcesAlert(string message, CloseCallback callback = null)
    {
        // Stored statically so the argument-less button handlers below can reach it; a second call
        // replaces the first callback.
        resourceCallback = callback;
        ShowAlert(Language.Get("Screens:Alert.LittleResources"), message, 
            new[]{ new DelegateButton.ButtonAction(BuyResources), new DelegateButton.ButtonAction(ResourceCancel) }, new[] { Language.Get("Screens:Alert.Buy"), Language.Get("General.Cancel") });
    }

    /// <summary>
    /// Cancel path: closes the alerts, then runs the stored callback immediately.
    /// </summary>
    public static void ResourceCancel()
    {
        HideAlert();

        if (resourceCallback != null)
        {
            resourceCallback();
        }

        resourceCallback = null;
        ScreenController.closeCallback -= resourceCallback;
    }

    /// <summary>
    /// Buy path: opens the resource shop with the crystal flag and subscribes the callback to
    /// ScreenController.closeCallback instead of calling it now.
    /// </summary>
    static void BuyResources()
    {
        ScreenController.LoadScreen(NPC.ScreenNames.ResourceShop, useCrystals);

        if (resourceCallback != null)
        {
            ScreenController.closeCallback += resourceCallback;
        }

        // Closing the text alert here also fires its CloseAlert click.
        HideTextAlert();
    }

    #endregion

    /// <summary>
    /// Сброс всех алертов (кроме иконок)
    /// </summary>
    public static void HideAlert()
    {
        // While locked, every alert and the stashed call stay in place.
        if (isLocked)
        {
            return;
        }

        if (stashedCall != null)
        {
            stashedCall = null;
        }

        // Text and items alerts have their close or OK control clicked before destruction; the
        // loading alert is only destroyed.
        HideTextAlert();
        HideLoadingAlert();
        HideItemsAlert();
    }

    /// <summary>
    /// Destroys all three alerts without firing any click handlers, whatever the lock says.
    /// </summary>
    public static void InnerHide()
    {
        if (stashedCall != null)
        {
            stashedCall = null;
        }

        DestroyTextAlert();
        DestroyLoadingAlert();
        DestroyItemsAlert();
    }


    #region HUD

    //алерт-подсказка вверху
    public static void AddHUDText(string message)
    {
        // With no instance, the message is dropped rather than stashed.
        if (instance == null)
        {
            return;
        }

        UICamera aCamera = GetAlertCamera();

        // One HUDText object is made on first use and kept; later messages reuse it, and
        // HideHUDText only disables it.
        if (aHUDAlert == null)
        {
            aHUDAlert = NGUITools.AddChild(aCamera.gameObject, instance.hudAlertView).GetComponent<HUDText>();
            aHUDAlert.transform.localPosition += new Vector3(0, 120);
        }

        aHUDAlert.enabled = true;
        aHUDAlert.Add(message, Color.red, 1.5f);
    }


    //скрытие HUD
    public static void HideHUDText()
    {
        if (aHUDAlert != null)
        {
            aHUDAlert.enabled = false;
        }
    }

    #endregion

    //показывает сообщение о оточности бета-тестирования

    public static void ShowBetaAlert()
    {
        ShowAlertLang("Screens:Alert.Beta");
    }
    public static bool IsVisible()
    {
        // The HUD line is not counted as a visible alert.
        return alert != null || loadingAlert != null || itemsAlert != null;
    }
}
