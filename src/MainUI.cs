/*
 * Drives the in-game HUD: hero avatars, up to three special ability buttons padded with lock
 * buttons, potion counters, the promotion button, a tutorial pointer that forces a click on one
 * button, and lazily loaded status blocks. Views loaded later are registered with toggleUIButton,
 * so the UI toggle hides them too. The debug actions first ask for confirmation through
 * AlertManager. They then subscribe a handler to CustomNetwork.onCheatHandler before sending the
 * request. Each handler unsubscribes itself, applies the change locally only on a zero return
 * code, and then calls oldPause.OnClick.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Epic;
using Epic.DataCommon.Helpers;
using ExitGames.Client.Photon;

public class MainUI : MonoBehaviour {
    public GameObject pauseButton;
    public PauseButton oldPause;
    public CoolDownButton heathButtonCooldown;
    public CoolDownButton manaButtonCooldown;
    public GameObject abilitiesBlock;
    public UILabel healthPotionsCount;
    public UILabel manaPotionsCount;
    public UIProgressBar levelProgressBar;
    public UIGrid avatarsAnchor;
    public GameObject avatarPrefab;
    public GameObject specialButtonPrefab;
    public GameObject lockButtonPrefab;
    public GameObject bagBlock;
    public BagButton bagButton;

    private DragonBlock dragonStatusBlock;
    private InfinityTowerBlock infinityTowerBlock;
    public HeroLevel heroLevel;

    //hack for moving box collider
    private Vector3 colliderOldPos;
    private Vector3 colliderNewPos;

    private UISprite arrow;
    private UIButtonMessage buttonMessage;
    public GameObject tutorialArrow;
    public GameObject tutorialArrowBg;
    public BoxCollider interTutorialCollider;
    public GameObject promotionButton;

    public BlinkButton questsButton;

    public UIToggle toggleUIButton;

    //Adding avatar
    public HeroUIStats AddHeroIcon(BaseCharacter character, int index)
    {
        // The avatar is added under the grid and the grid is repositioned before the stats
        // component is bound to the character.
        GameObject heroStats = UIManager.AddUIObjectScaled(avatarPrefab, avatarsAnchor.gameObject);

        // A non-negative index is prefixed to the object name, so index 2 turns a name N into 2N;
        // -1 leaves the name unchanged.
        if (index > -1)
            heroStats.name = index.ToString() + heroStats.name;

        avatarsAnchor.Reposition();

        //Set character parameters.
        HeroUIStats statsHolder = heroStats.GetComponent<HeroUIStats>();
        statsHolder.SetCharacter(character);

        return statsHolder;
    }

    /// <summary>
    /// Maps special names to their button objects; unused slots hold lock buttons under the keys
    /// lock0 to lock2.
    /// </summary>
    private Dictionary<string, GameObject> _specialButtons = new Dictionary<string, GameObject>();
    /// <summary>
    /// Forgets the buttons without destroying their game objects.
    /// </summary>
    public void ClearSpecials()
    {
        _specialButtons.Clear();
    }
    public void SetSpecials(List<Special> specials)
    {
        // Slot i sits at y = 190 + 100 * (2 - i), so slots 0, 1 and 2 get 390, 290 and 190. With
        // two specials, slots 0 and 1 hold them and slot 2 gets a lock button. A duplicate special
        // name makes Dictionary.Add throw.
        int i = 0;
        _specialButtons.Clear();
        foreach (Special s in specials)
        {
            GameObject go = UIManager.AddUIObjectScaled(specialButtonPrefab, abilitiesBlock);

            go.transform.localPosition = new Vector3(-50f, 190f + 100f * (2 - i), 0f);
            SpecialAbilityButton button = go.GetComponent<SpecialAbilityButton>();

            button.Set(s);

            _specialButtons.Add(s.name, go);
            i++;
        }
        // Pads the slots up to three; with three or more specials no lock button is made.
        for (; i < 3; i++)
        {
            GameObject go = UIManager.AddUIObjectScaled(lockButtonPrefab, abilitiesBlock);
            go.transform.localPosition = new Vector3(-50f, 190f + 100f * (2 - i), 0f);
            _specialButtons.Add("lock" + i.ToString(), go);
        }
    }

    /// <summary>
    /// An empty name applies to every button, lock buttons included; a name missing from the
    /// dictionary throws KeyNotFoundException.
    /// </summary>
    public void SpecialActivate(bool active, string name = "")
    {
        if (name.Length > 0)
            _specialButtons[name].SetActive(active);
        else
            foreach (GameObject button in _specialButtons.Values)
                button.SetActive(active);
    }

    public GameObject GetSpecialButton(string name)
    {
        return _specialButtons[name];
    }

    public GameObject AnySpecialButton()
    {
        // Returns the first non-lock entry in the dictionary's enumeration order, or logs an error
        // and returns null when only lock buttons exist.
        foreach (string key in _specialButtons.Keys)
            if (!key.Substring(0, 4).Equals("lock"))
                return _specialButtons[key];

        Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "No special buttons for hero: {0}.", Hero.instance);
        return null;
    }

    public void ResetAllColldowns()
    {
        // Only active CoolDownButtons under this object are found, since GetComponentsInChildren
        // is called without includeInactive.
        CoolDownButton[] coolDownButtons = gameObject.GetComponentsInChildren<CoolDownButton>();
        foreach (CoolDownButton cdButton in coolDownButtons)
        {
            cdButton.ResetCoolDown();
        }
    }

    public void RefreshSpecialsLocks()
    {
        foreach (GameObject button in _specialButtons.Values)
            button.GetComponent<SpecialAbilityButton>().CheckLock(true);
    }

    public void RefreshSpecialLock(string name)
    {
        // Unlike SpecialActivate, a name that is not present is ignored.
        if (_specialButtons.ContainsKey(name))
            _specialButtons[name].GetComponent<SpecialAbilityButton>().CheckLock(true);
    }

    public void ShowAbilityUnlockMenu(Special special, bool buyProposal = false)
    {
        // OpenPopUp returns null when a popup cannot be opened, and then no special is set.
        GameObject popup = PopUpController.OpenPopUp(Popups.AbilityUnlock);
        if (popup != null)
        {
            popup.GetComponent<AbilityUnlockView>().SetSpecial(special, buyProposal);
        }
    }

    public void ShowDailyBonusMenu()
    {
        PopUpController.OpenPopUp(Popups.DailyBonus);
    }

    public void UpdatePromotionButton()
    {
        // Nothing changes while the HUD itself is inactive.
        if (!gameObject.activeSelf)
            return;

        bool showNotificationOnly = PromotionManager.IsFreeGiftAvailable() || AccountState.isDailyBonusAvailable;
        bool showPromotionButton = PromotionManager.IsPromotionAvailable();

        // The button shows for a free gift, a daily bonus or a promotion, but blinks only in the
        // gift or bonus case, even when a promotion is also available.
        promotionButton.SetActive(showNotificationOnly || showPromotionButton);
        if (promotionButton.activeSelf)
        {
            BlinkButton blinkButton = promotionButton.GetComponentInChildren<BlinkButton>();
            blinkButton.Blink = showNotificationOnly;
        }
    }

    public void ShowTutorialArrow(GameObject pointAt)
    {
        tutorialArrow.SetActive(true);
        tutorialArrowBg.SetActive(true);

        //make arrow point at health potion button
        tutorialArrow.transform.position = pointAt.transform.position;
        // The arrow first takes the target's world position, then a local offset of (60, 40, -11)
        // moves it beside the target.
        tutorialArrow.transform.localPosition += new Vector3(60f, 40f, -11f);

        // The health potion button is moved to z = -10 whatever pointAt is.
        Vector3 temp = heathButtonCooldown.transform.localPosition;
        temp.z = -10f;
        heathButtonCooldown.transform.localPosition = temp;

        //enable interaction block collider
        interTutorialCollider.enabled = true;

        //need to move health potion button's collider to the front
        BoxCollider pointAtCollider = pointAt.GetComponent<BoxCollider>();
        // The original centre is kept so RemovePointingArrow can restore it; the new centre sits
        // 10 units lower on z than the blocker's centre. Only one pointer works at a time, because
        // a second call overwrites colliderOldPos and buttonMessage.
        colliderOldPos = pointAtCollider.center;
        colliderNewPos = new Vector3(colliderOldPos.x, colliderOldPos.y, interTutorialCollider.center.z - 10);

        pointAtCollider.center = colliderNewPos;
        //close tutorial arrow when clicked
        buttonMessage = pointAt.AddComponent<UIButtonMessage>();
        // The added UIButtonMessage calls RemovePointingArrow on this object when the target is
        // clicked.
        buttonMessage.target = gameObject;
        buttonMessage.functionName = "RemovePointingArrow";
        buttonMessage.trigger = UIButtonMessage.Trigger.OnClick;
    }

    public void RemovePointingArrow()
    {
        // Needs a prior ShowTutorialArrow call, because the collider is found through
        // buttonMessage; only the added component is destroyed, not the target.
        interTutorialCollider.enabled = false;
        tutorialArrow.SetActive(false);
        tutorialArrowBg.SetActive(false);

        //move collider back
        BoxCollider cpCollider = buttonMessage.GetComponent<BoxCollider>();
        cpCollider.center = colliderOldPos;

        Destroy(buttonMessage);
    }

    public void SetHealthPotionsCount(int count)
    {
        healthPotionsCount.text = count.ToString();
        // The button is enabled only with at least one potion and outside home, castle and the
        // Infinity Tower.
        heathButtonCooldown.SetEnable(count >= 1 && !AccountState.isHomeOrCastle && !AccountState.isInfinityTower);
    }

    public void SetManaPotionsCount(int count)
    {
        manaPotionsCount.text = count.ToString();
        manaButtonCooldown.SetEnable(count >= 1 && !AccountState.isHomeOrCastle && !AccountState.isInfinityTower);
    }

    public void ResetProgress()
    {
        // On confirmation the hero level is stopped and reconnecting is switched off before
        // disconnecting from Photon. Progress is then reset, time is unpaused and the Intro scene
        // is loaded. The No button has no action attached.
        DelegateButton.ButtonAction yesAction = () =>
        {
            if (heroLevel != null)
            {
                heroLevel.Stop();
            }

            BaseGameManager.stopReconnect = true;
            AccountState.ResetProgress();

            TimeScaleManager.Pause(false);
            PhotonNetwork.Disconnect();
            SceneLoader.LoadScene("Intro", false);
        };


        AlertManager.ShowAlert(Language.Get("Screens:Alert.Warning"),
             "Do you really want to erase all your progress?",
             new DelegateButton.ButtonAction[] {yesAction, null},
             new string[] { Language.Get("General.Yes"), Language.Get("General.No") },
             OnClickSound.SoundType.Click);
    }

    public void OpenAllMap()
    {
        DelegateButton.ButtonAction yesAction = () =>
        {
            // The handler is subscribed before the request goes out so it receives the response;
            // 29 is the same level later written to FinishedLevel.
            CustomNetwork.onCheatHandler += CheatProgressReceived;
            CustomNetwork.RequestCheat(-1, 29);
            Logger.WriteInfo(LevelType.MONEY, LogOperation.REQUEST, "Cheat progress.");
            AlertManager.ShowLoadingAlert();
        };

        AlertManager.ShowAlert(Language.Get("Screens:Alert.Warning"),
             "Do you really want to open all locations on map?",
             new DelegateButton.ButtonAction[] { yesAction, null },
             new string[] { Language.Get("General.Yes"), Language.Get("General.No") },
             OnClickSound.SoundType.Click);
    }

    /// <summary>
    /// Kept between DoCheat and CheatExpReceived so the handler knows how many levels were asked
    /// for.
    /// </summary>
    int cheatDeltaLevels;

    public void Cheat1()
    {
        DoCheat("Do you really want to add one level to party leader?", 1);
    }

    public void Cheat5()
    {
        DoCheat("Do you really want to add 5 levels to party leader?", 5);
    }

    void DoCheat(string message, int deltaLevels)
    {
        DelegateButton.ButtonAction yesAction = () =>
        {
            CustomNetwork.onCheatHandler += CheatExpReceived;
            cheatDeltaLevels = deltaLevels;
            // ExpHelper.DeltaExp turns the level count into an experience amount, starting from
            // the hero's current experience.
            int exp = ExpHelper.DeltaExp(AccountState.CurrentHero.Exp, deltaLevels);

            CustomNetwork.RequestCheat(exp,-1);
            Logger.WriteInfo(LevelType.MONEY, LogOperation.REQUEST, "Cheat {0} levels.", cheatDeltaLevels);
            AlertManager.ShowLoadingAlert();
        };
        AlertManager.ShowAlert(Language.Get("Screens:Alert.Warning"),
            message,
            new DelegateButton.ButtonAction[] { yesAction, null },
            new string[] { "Yes", "No" });
    }

    public void CheatExpReceived(OperationResponse response)
    {
        // Hides the loading alert and unsubscribes first, so later cheat responses no longer reach
        // this handler.
        AlertManager.HideAlert();
        CustomNetwork.onCheatHandler -= CheatExpReceived;

        if(response.ReturnCode != 0)
        {
            Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Cheat {0} levels failed {1}.", cheatDeltaLevels, response.ReturnCode);
            AlertManager.ShowAlert("Error", "One does not simply cheat");
            return;
        }
        // Recomputed from the hero's experience at response time, so it matches the requested
        // amount as long as that experience has not changed.
        int exp = ExpHelper.DeltaExp(AccountState.CurrentHero.Exp, cheatDeltaLevels);
        // server successfully added experience
        AccountState.UpdateExp(exp, ExperienceType.None, false);
        oldPause.OnClick();
        Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Cheat {0} levels.", cheatDeltaLevels);
    }

    public void CheatProgressReceived(OperationResponse response)
    {
        AlertManager.HideAlert();
        CustomNetwork.onCheatHandler -= CheatProgressReceived;

        if(response.ReturnCode != 0)
        {
            AlertManager.ShowAlert("Error", "One does not simply cheat");
            Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Cheat progress failed {0}.", response.ReturnCode);
            return;
        }

        // Marks the tutorials done and the finished level as 29 locally, syncs progress with the
        // server, then reloads the map.
        AccountState.Progress.ScrollTutorials = int.MaxValue;
        AccountState.Progress.ForestTutorial = true;
        AccountState.Progress.HomeTutorial = true;
        AccountState.FinishedLevel = 29;  //Hack for fast opening all map points.
        AccountState.Progress.SynchronizeWithServer();

        Logger.WriteInfo(LevelType.MONEY, LogOperation.RESPONSE, "Cheat progress.");

        oldPause.OnClick();

        SceneLoader.LoadScene("MapScene", true);
    }

    public DragonBlock DragonStats
    {
        get
        {
            // Loaded from Resources on first access and registered with the UI toggle; later calls
            // return the cached block.
            if (dragonStatusBlock == null)
            {
                GameObject dragonStatus = (GameObject)Resources.Load("DragonStatus");
                GameObject go = UIManager.AddUIObjectScaled(dragonStatus, gameObject);
                dragonStatusBlock = go.GetComponent<DragonBlock>();
                AddViewToList(dragonStatusBlock.gameObject);
            }
            return dragonStatusBlock;
        }
    }

    public InfinityTowerBlock TowerStats
    {
        get
        {
            // Same lazy load as DragonStats, using the InfinityTowerStatus prefab.
            if (infinityTowerBlock == null)
            {
                GameObject infinityTowerStatus = (GameObject)Resources.Load("InfinityTowerStatus");
                GameObject go = UIManager.AddUIObjectScaled(infinityTowerStatus, gameObject);
                infinityTowerBlock = go.GetComponent<InfinityTowerBlock>();
                AddViewToList(infinityTowerBlock.gameObject);
            }
            return infinityTowerBlock;
        }
    }

    public HeroLevel LoadResourceBlock()
    {
        // Cached like the status blocks but not registered with the UI toggle.
        if (heroLevel == null)
        {
            GameObject blockPrefab = (GameObject)Resources.Load("ResourcesBlock", typeof(GameObject));
            heroLevel = UIManager.AddUIObjectScaled(blockPrefab, gameObject).GetComponentInChildren<HeroLevel>();
        }
        return heroLevel;
    }

    public GameObject LoadChatRoot()
    {
        // Not cached: each call adds another chat root.
        GameObject chatRootPrefab = (GameObject)Resources.Load("Block - Chat Root");
        return UIManager.AddUIObjectScaled(chatRootPrefab, gameObject);
    }

    public void AddViewToList(GameObject view)
    {
        // Views added here are hidden and restored by UIToggle.OnClick.
        toggleUIButton.uiObects.Add(view);
    }
}
