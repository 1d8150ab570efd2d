/*
 * Drives the end-of-fight popup. ShowResultWithDelay sets the prompt texts and starts ShowResult,
 * which records the outcome, fills the statistics and either offers a timed revive or shows the
 * rewards. On victory, or once a revive is declined or times out, SubmitResults stops the fight
 * and sends a finish request chosen by the current game manager's type, deferring it through
 * needSendFinishLevel until OnJoinedRoom when not joined. The reply fills resultItems, and
 * ChangeItems swaps bag placeholders for the real items. Facebook sharing follows the same
 * send-now-or-defer pattern through needSendShareBonus.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using ExitGames.Client.Photon;
using Epic.DataCommon;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;
using Object = UnityEngine.Object;

public class UIFightResult : MonoBehaviour
{
    private const string BAG_SPRITE_NAME = "bag_03";
    private const string SILVER_BAG_SPRITE_NAME = "bag_silver";

    /// <summary>
    /// Length of the revive countdown in seconds; CountdownRevive also divides by it to get the
    /// progress bar fraction.
    /// </summary>
    private const float timeToRevive = 10f;

    public UISprite     ribbon;
    public UILabel      resultLabel;
    public UILabel      titleLabel;
    public UILabel      messageLabel;
    public GameObject   leftItemsButton;
    public GameObject   rightItemsButton;
    public UILabel      itemsLabel;

    public UIImageButton facebookButton;

    public UIDraggablePanel panel;
    public UIGrid           defeatItems;

    public UIDraggablePanel finalPanel;
    public UIGrid           finItems;

    public UILabel      timeLabel;
    public UILabel      killsLabel;
    public UILabel      hpLabel;
    public UILabel      manaLabel;

    public UILabel      revivesLabel;
    public BoxCollider  reviveButtonCollider;
    public UILabel      countDownLabel;
    public GameObject   reviveBlock;
    public EmoticonsLabel reviveCost;

    public GameObject   mainContent;
    public GameObject   continueButton;
    public UISlider     progressBar;

    public GameObject resItemPrefab;

    public Transform victoryParticlesRoot;

    public BloodGenerator bloodGenerator;
    public Transform defeatParticlesRoot;

    public EmoticonsLabel shareLabel;

    /// <summary>
    /// Items returned in the finish reply; ChangeItems pairs entry i with addedItems[i].
    /// </summary>
    private List<InvGameItem> resultItems;
    /// <summary>
    /// Placeholders in the final grid, in creation order: silver bags, regular bags, then resource
    /// entries with amounts.
    /// </summary>
    private List<ResultItem>  addedItems;

    /// <summary>
    /// Duration of one item swap in ChangeItem; each half covers one fade.
    /// </summary>
    private float pauseTime = 0.95f;

    private bool  isWin       = false;
    /// <summary>
    /// Set after a successful share bonus reply; ShareFacebook then refuses to share again.
    /// </summary>
    private bool  fbShared    = false;

    /// <summary>
    /// Bonus funds taken from the finish reply's social value; reset to null by ShowResult and set
    /// to zero funds when the reply carries no bonus.
    /// </summary>
    private Funds sharedFunds = null;

    private float missionTimeSpent;

    /// <summary>
    /// Raised when a share succeeded while not joined; OnJoinedRoom sends the bonus request and
    /// clears it.
    /// </summary>
    private bool needSendShareBonus;
    /// <summary>
    /// Raised when results could not be sent because the connection was not joined; OnJoinedRoom
    /// clears it after sending, and if it is still set at destroy or quit in single player the
    /// finish parameters are serialized instead.
    /// </summary>
    private bool needSendFinishLevel;

    private void OnDestroy()
    {
        // Removes both handlers this component may have added, so no reply reaches a destroyed
        // component.
        CustomNetwork.onGetShareBonusHandler -= OnGetShareBonus;
        ScreenController.closeCallback -= ResourceShopClosed;

        if (needSendFinishLevel && AccountState.isSinglePlayer)
        {
            BaseGameManager.current.SerializeFinishedParams(isWin);
        }
    }

    private void OnApplicationQuit()
    {
        if (needSendFinishLevel && AccountState.isSinglePlayer)
        {
            BaseGameManager.current.SerializeFinishedParams(isWin);
        }
    }

    void Update()
    {
        // Re-reads the revive price and the local crystal balance every frame, so the cost label
        // follows any change in funds while the popup is open.
        reviveCost.text = Language.GetFormatted("Screens:FightResult.ReviveCost", "€", BaseGameManager.current.RevivePrice.Crystal, BaseGameManager.current.GetLocalFunds().Crystal);
    }

    protected virtual void OnEnable()
    {
        // Disables Escape-to-close for popups each time this one is enabled.
        InputManager.PopupAllowEscape = false;
    }

    public void ShowResultWithDelay(FightResultInfo info)
    {
        // Only the revive prompt texts depend on the mode; any mode not listed gets the generic
        // revive title and text.
        switch (info.mode)
        {
            case FightResultInfo.Mode.ObeliskRestore:
                titleLabel.text   = Language.Get("Screens:FightResult.RestoreObeliskTitle");
                messageLabel.text = Language.Get("Screens:FightResult.RestoreObeliskText");
                break;

            case FightResultInfo.Mode.TimeoutRevive:
                titleLabel.text   = Language.Get("Screens:FightResult.TimeoutReviveTitle");
                messageLabel.text = Language.GetFormatted("Screens:FightResult.TimeoutReviveText", 30f);
                break;

            case FightResultInfo.Mode.InfiniteTower:
                titleLabel.text   = Language.Get("Screens:FightResult.InfiniteTowerTitle");
                messageLabel.text = Language.Get("Screens:FightResult.InfiniteTowerReviveText");
                break;

            default:
                titleLabel.text   = Language.Get("Screens:FightResult.ReviveTitle");
                messageLabel.text = Language.Get("Screens:FightResult.ReviveText");
                break;
        }

        // Started by name, so the coroutine receives info as its single argument.
        StartCoroutine("ShowResult", info);
    }

    private IEnumerator ShowResult(FightResultInfo info)
    {
        // Time is unpaused first; on a loss it is paused again after the one-second wait.
        TimeScaleManager.Pause(false);

        isWin = info.win;
        AccountState.LastMissionFightResult = isWin ? FightResult.SingleplayerWin : FightResult.SingleplayerLose;
        // Counts as a finished single-player run for both single-player and dungeon modes.
        AccountState.singlePlayerFinished   = AccountState.isSinglePlayer || AccountState.isDungeon;

        // StopAction acts only on a win, snapping the hero home and every unit to its current
        // position before the wait.
        StopAction();

        if (isWin)
        {
            EffectsManager.instance.FadeOutMusic(0.8f);
        }

        // Real-time wait, so it finishes even when the time scale is changed.
        yield return StartCoroutine(AnimationHelper.WaitRealTime(1f));

        if (!isWin)
        {
            TimeScaleManager.Pause(true);
        }

        // On a win this hides every enemy before the popup becomes visible.
        EndSceneAction();

        ribbon.spriteName   = isWin ? "victory_ribbon" : "defeat_ribbon";
        resultLabel.text    = isWin ? Language.Get("FightResult.Victory", "Screens") : Language.Get("FightResult.Defeat", "Screens");

        gameObject.SetActive(true);

        missionTimeSpent = info.time;
        // Seconds are rounded to nearest before splitting; e.g. 3725.6 s gives 3726, shown as
        // 01:02:06 (3726 / 3600 = 1, 126 / 60 = 2, 3726 % 60 = 6).
        int iTime = (int)(info.time + 0.5f); 
        timeLabel.text      = string.Format("{0,2:d2}:{1,2:d2}:{2,2:d2}", iTime / 3600,
                                                                         iTime % 3600 / 60,
                                                                         iTime % 60);

        killsLabel.text     = info.kills.ToString();
        hpLabel.text        = info.hpPotions.ToString();
        manaLabel.text      = info.mnPotions.ToString();
        reviveCost.text     = Language.GetFormatted("Screens:FightResult.ReviveCost", "€", BaseGameManager.current.RevivePrice.Crystal, BaseGameManager.current.GetLocalFunds().Crystal);

        // The main results area shows only on a win; after a loss the revive block stands in until
        // DeclineRevive turns it on.
        mainContent.SetActive(isWin);

        if (!isWin)
        {
            // Raids get no revive offer: the loss is logged and the revive is declined at once,
            // which also submits results.
            if (AccountState.isRaid)
            {
                Statistics.AddFlurryEvent("Raid",
                    "LoseReason", RaidLoseReason.Dead,
                    "PartyMemberCount", PhotonNetwork.countOfPlayersInRooms);
                DeclineRevive();
            }
            else
            {
                reviveBlock.SetActive(true);
                AddReviveItems();
                // Started by name so ReviveParty can stop it with StopCoroutine.
                StartCoroutine("CountdownRevive");
            }
        }
        else
        {
            EffectsManager.instance.FadeOutMusic(1f);
            EffectsManager.instance.PlaySFX("VictoryMenuSFX");

            victoryParticlesRoot.gameObject.SetActive(true);

            // Placeholders must exist before the reply arrives, because OnFinishResponse starts
            // ChangeItems, which indexes addedItems.
            AddFinalItems();
            SubmitResults();
        }

        // On a win the Continue button moves left by 142, while the Facebook button is shown; on a
        // loss it stays at x 0.
        continueButton.transform.localPosition = new Vector3((isWin ? -142 : 0), -210, 0);

        facebookButton.gameObject.SetActive(isWin);

        shareLabel.text = Language.Get("General:General.Share");

        // Cleared so no earlier bonus is shown; OnFinishResponse sets it from the reply.
        sharedFunds     = null;
                
        revivesLabel.text = BaseGameManager.current.reviveCount.ToString();

        // Scroll arrows appear only when more than five items are listed.
        leftItemsButton.SetActive(info.items.Length > 5);
        rightItemsButton.SetActive(info.items.Length > 5);

        itemsLabel.text = isWin ? Language.Get("Screens:FightResult.Reward") : Language.Get("Screens:FightResult.LostItem");
    }

    void SubmitResults()
    {
        // Stops spawning and sends OnGameOver to every unit still alive before any results go out.
        foreach (var spawner in NGUITools.FindActive<EnemySpawner>())
        {
            spawner.StopSpawn();
        }

        foreach (var unit in BaseUnit.all)
        {
            if (!unit.IsDead)
            {
                unit.stateMachine.PushEvent("OnGameOver");
            }
        }

        Log.i("Network state on finish level: {0}.", PhotonNetwork.connectionStateDetailed);
        // Results are sent only while joined; otherwise a reconnect is requested and
        // needSendFinishLevel makes OnJoinedRoom send them later.
        if (PhotonNetwork.connectionStateDetailed == PeerState.Joined)
        {
            SendResults();
        }
        else
        {
            BaseGameManager.current.connectionRequired = true;
            BaseGameManager.TryReconnect();
            needSendFinishLevel = true;
        }
    }

    void SendResults()
    {
        // The loading alert covers the wait for the reply; OnFinishResponse hides it.
        AlertManager.ShowLoadingAlert(null, 30);

        var manager = BaseGameManager.current;

        // set up analist parameters
        int[] usedPotions = GetUsedPotions(manager.usedItems);

        // Potion counts come from GetUsedPotions: index 0 is health, index 1 is mana.
        Statistics.AddFlurryEvent("Finish level", "LevelName", manager.details.stringId, "Area", GameParams.GetLocationType((LevelProgressType)manager.details.levelNumber), "HealthPotion", usedPotions[0], "ManaPotions", usedPotions[1], "ReviveCount", manager.reviveCount, "Win", isWin);

        // The first matching manager type picks the request; each branch logs analytics and
        // assigns OnFinishResponse as the single handler for its reply, replacing any earlier one.
        // Any other manager is treated as a plain single-player level.
        if (manager is NazgulArenaGameManager)
        {
            Statistics.AddFinishRaidEvent(RaidType.Nazgul, NazgulArenaGameManager.nazgulLevel, isWin, missionTimeSpent);
            Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Finish nazgul raid, is win {0}. Find gold {1}, crystal {2}, teeth {3}, bags {4}; use revive {5}. Use this items: {6}.", 
                             isWin, manager.lootedGold, manager.lootedCrystal, manager.lootedTeeth, manager.lootedBags, manager.reviveCount, AnimationHelper.GetUsedItemStr(manager.usedItems));
            
            CustomNetwork.RequestFinishRaid(RaidType.Nazgul, NazgulArenaGameManager.nazgulLevel, (int)manager.lootedBags, isWin);
            CustomNetwork.onFinishRaidHandler = OnFinishResponse;
        }
        else if (manager is DragonArenaGameManager)
        {
            Statistics.AddFinishRaidEvent(RaidType.Dragon, DragonArenaGameManager.dragonLevel, isWin, missionTimeSpent);
            Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Finish dragon raid, is win {0}. Find gold {1}, crystal {2}, teeth {3}, bags {4}; use revive {5}. Use this items: {6}.", isWin, manager.lootedGold, manager.lootedCrystal,
                              manager.lootedTeeth, manager.lootedBags, manager.reviveCount, AnimationHelper.GetUsedItemStr(manager.usedItems));

            CustomNetwork.RequestFinishRaid(RaidType.Dragon, DragonArenaGameManager.dragonLevel, (int)manager.lootedBags, isWin);
            CustomNetwork.onFinishRaidHandler = OnFinishResponse;
        }
        else if (manager is InfinityTowerGameManager)
        {
            Statistics.AddFinishLevelEvent(MissionType.InfiniteTower, InfinityTowerGameManager.currentFloor, isWin, missionTimeSpent);
            Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Finish tower, is win {0}. Find gold {1}, crystal {2}, teeth {3}, bags {4}; use revive {5}. Use this items: {6}.", 
                             isWin, manager.lootedGold, manager.lootedCrystal, manager.lootedTeeth, manager.lootedBags, manager.reviveCount, AnimationHelper.GetUsedItemStr(manager.usedItems));

            CustomNetwork.RequestFinishTowerLevel(InfinityTowerGameManager.currentFloor, InfinityTowerGameManager.fullTime, isWin);
            CustomNetwork.onFinishTowerLevelHandler = OnFinishResponse;
        }
        else if (manager is LevelDungeonGameManager)
        {
            DungeonType type = LevelDungeonGameManager.CurrentType;
            Statistics.AddFinishDungeonEvent(type, LevelDungeonGameManager.LevelNumber, isWin, missionTimeSpent);
            Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Finish dungeon, is win {0}. Find gold {1}, crystal {2}, teeth {3}, bags {4}; use revive {5}. Use this items: {6}.", isWin, manager.lootedGold, manager.lootedCrystal,
                             manager.lootedTeeth, manager.lootedBags, manager.reviveCount, AnimationHelper.GetUsedItemStr(manager.usedItems));

            // The dungeon request reports gold, bags and silver bags, but no crystal.
            CustomNetwork.RequestFinishDungeonLevel((byte)type, (int)manager.lootedGold, (int)manager.lootedBags, (int)manager.lootedSilverBags, isWin);
            CustomNetwork.onFinishDungeonLevelHandler = OnFinishResponse;
        }
        else
        {
            Statistics.AddFinishLevelEvent(MissionType.SinglePlayer, manager.details.levelNumber, isWin, missionTimeSpent);
            Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Finish level {0}, is win {1}. Find gold {2}, crystal {3}, teeth {4}, bags {5}; use revive {6}. Use this items: {7}.", manager.details.levelNumber, 
                              isWin, manager.lootedGold, manager.lootedCrystal, manager.lootedTeeth, manager.lootedBags, manager.reviveCount, AnimationHelper.GetUsedItemStr(manager.usedItems));
            
            CustomNetwork.onFinishLevelHandler = OnFinishResponse;
            // The plain level request also sends crystal, revive count, used items, killed mobs
            // and killed hero ids.
            CustomNetwork.RequestFinishLevel(manager.details.levelNumber, (int)manager.lootedGold, (int)manager.lootedCrystal, (int)manager.lootedBags, (int)manager.reviveCount, isWin, manager.usedItems, manager.KilledMobsHashtable, manager.KilledHeroIds.ToArray());
        }
    }

    void OnFinishResponse(OperationResponse response)
    {
        // Runs for every finish reply: the alert is hidden, connectionRequired cleared and
        // paidForRevive zeroed whatever the return code.
        AlertManager.HideAlert();

        Log.i("On finished level: " + response.ToStringFull());
        BaseGameManager.current.connectionRequired = false;
        // The reply's funds have the revives paid.
        BaseGameManager.current.paidForRevive = new Funds(0, 0, 0);

        if (response.ReturnCode == ReturnCode.Ok)
        {
            Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Finish level success.");
            
            LevelDungeonGameManager.UpdateDungeonProgress(response);

            // A zero social value leaves zero bonus funds, so the share label shows the zero price
            // string.
            int socialValue = CustomNetwork.GetInt(response, CustomParameterCode.SocialShareBonus, 0);
            sharedFunds = new Funds(0, 0, 0);
            if (socialValue != 0)
            {
                sharedFunds = SocialHelper.GetShareFundsByValue(socialValue);
            }

            shareLabel.text = Language.Get("General:General.Share") + " " + sharedFunds.ToPriceStr();
            
            // Show looted items and save it
            resultItems = ItemResponseData.DeserializeToGameItems(CustomNetwork.Get(response, CustomParameterCode.ItemList));
            var manager = BaseGameManager.current;
            // A count mismatch only logs a warning; e.g. 2 items against 2 bags and 1 silver bag
            // warns, 3 items passes, and processing continues either way.
            if (resultItems.Count == 0 || resultItems.Count != manager.lootedBags + manager.lootedSilverBags)
            {
                Log.w("Result items count: {0}. Looted bags: {1}, silver looted bags: {2}", resultItems.Count, manager.lootedBags, manager.lootedSilverBags);
            }

            // Items are added to the account before OnMissionFinished records the level, the
            // looted funds and the same items.
            AccountState.AddGeneratedItems(resultItems);

            AccountState.OnMissionFinished(BaseGameManager.current.details.levelNumber, new Funds(manager.lootedGold, manager.lootedCrystal, manager.lootedTeeth), resultItems);
        
            // Started after the items are stored, so the animation only changes the display.
            StartCoroutine("ChangeItems");
        }
        else if (response.ReturnCode != 1)
        {
            Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Finish level failed {0}.", response.ReturnCode);
            AlertManager.ShowAlert(Language.Get("Errors:Connection.RequestFailed"), Language.Get("Errors:Connection.LevelFinishFailed"));

            // Sharing is turned off, since sharedFunds was never set from a successful reply.
            facebookButton.isEnabled = false;
        }
    }

    private void AddItems(string spriteName, int length)
    {
        // Each placeholder is also recorded in addedItems, in creation order, for ChangeItems.
        for (int i = 0; i < length; i++)
        {
            addedItems.Add(AddFinalItem(spriteName));
        }
    }

    private ResultItem BaseAddItem(UIDraggablePanel panel, UIGrid items, string spriteName)
    {
        // The prefab is instanced under the grid and its contents are tied to the panel, so
        // dragging an item scrolls the panel.
        var item           = NGUITools.AddChild(items.gameObject, resItemPrefab).GetComponent<ResultItem>();
        item.image.spriteName = spriteName;
        item.image.MakePixelPerfect();
        item.pContents.draggablePanel = panel;
        return item;
    }

    private ResultItem AddFinalItem(string spriteName)
    {
        return BaseAddItem(finalPanel, finItems, spriteName);
    }

    private void AddFinalItems()
    {
        addedItems = new List<ResultItem>();

        // The panel is reset before and after filling and the grid repositioned, so new children
        // are laid out and scrolled to the start.
        finalPanel.ResetPosition();
        // Silver bags go first, then regular bags, and ChangeItems replaces them with resultItems
        // in that same order.
        AddItems(SILVER_BAG_SPRITE_NAME, (int)BaseGameManager.current.lootedSilverBags);
        AddItems(BAG_SPRITE_NAME, (int)BaseGameManager.current.lootedBags);

        AddItemsWithSpritesAndAmountsFromGameManager(false);

        BaseGameManager gameManager = BaseGameManager.current;

        // Experience analytics are sent only for a positive amount; raids report by arena type and
        // level, other missions by level number.
        if ((int)gameManager.LootedExp > 0)
        {
            Statistics.AddFlurryEvent("ExpReceive", "RewardSource", RewardSource.Mission, "MissionNumber", 
                                      gameManager.details.levelNumber, "MissionName", gameManager.details.stringId, "Area", 
                                      GameParams.GetLocationType((LevelProgressType)gameManager.details.levelNumber), 
                                      "ExpCount", gameManager.LootedExp);
            
            if (AccountState.isRaid)
            {
                // Any raid that is not a dragon arena is reported as a Nazgul raid.
                if (AccountState.isDragonArena)
                {
                    Statistics.AddRaidExpReceiveEvent(RaidType.Dragon, DragonArenaGameManager.dragonLevel, (int)gameManager.LootedExp);
                }
                else
                {
                    Statistics.AddRaidExpReceiveEvent(RaidType.Nazgul, NazgulArenaGameManager.nazgulLevel, (int)gameManager.LootedExp);
                }
            }
            else
            {
                Statistics.AddMissionExpReceiveEvent(gameManager.details.levelNumber, (int)gameManager.LootedExp);
            }
        }

        finItems.Reposition();
        finalPanel.ResetPosition();
    }

    private ResultItem AddDefeatItem(string spriteName)
    {
        return BaseAddItem(panel, defeatItems, spriteName);
    }

    private void AddDefeatItems()
    {
        // Fills the final grid and panel rather than defeatItems, rebuilding addedItems the same
        // way as AddFinalItems but without experience analytics.
        var manager = BaseGameManager.current;

        addedItems = new List<ResultItem>();

        finalPanel.ResetPosition();
        AddItems(SILVER_BAG_SPRITE_NAME, (int)manager.lootedSilverBags);
        AddItems(BAG_SPRITE_NAME, (int)manager.lootedBags);

        AddItemsWithSpritesAndAmountsFromGameManager(false);

        finItems.Reposition();
        finalPanel.ResetPosition();
    }

    private void AddReviveItems()
    {
        var manager = BaseGameManager.current;

        // Fills the defeat grid inside the revive block; these entries are not added to
        // addedItems, so they are never swapped for real items.
        panel.ResetPosition();
        for (int i = 0; i < manager.lootedSilverBags; i++)
        {
            AddDefeatItem(SILVER_BAG_SPRITE_NAME);
        }

        for (int i = 0; i < manager.lootedBags; i++)
        {
            AddDefeatItem(BAG_SPRITE_NAME);
        }

        AddItemsWithSpritesAndAmountsFromGameManager(true);

        defeatItems.Reposition();
        panel.ResetPosition();
    }

    private void AddItemsWithSpritesAndAmountsFromGameManager(bool defeat)
    {
        var manager = BaseGameManager.current;
        
        // When bonus experience is positive it is listed as a second xp entry after the base
        // experience.
        if ((int)manager.AdditionExp > 0)
        {
            AddItemsWithSpritesAndAmounts(defeat,
                                          "gold", manager.lootedGold,
                                          "crystals", manager.lootedCrystal,
                                          "dr_tooth", manager.lootedTeeth,
                                          "xp", manager.LootedExp,
                                          "xp", manager.AdditionExp,
                                          "glory", manager.lootedReputation,
                                          "score", manager.lootedScore);
        }
        else
        {
            AddItemsWithSpritesAndAmounts(defeat,
                                          "gold", manager.lootedGold,
                                          "crystals", manager.lootedCrystal,
                                          "dr_tooth", manager.lootedTeeth,
                                          "xp", manager.LootedExp,
                                          "glory", manager.lootedReputation,
                                          "score", manager.lootedScore);
        }
    }

    private void AddItemsWithSpritesAndAmounts(bool defeat, params object[] parameters)
    {
        // Parameters alternate sprite name and amount, so the loop steps by two; e.g. ("gold",
        // 120, "xp", 0) adds one gold entry labelled 120 and skips the zero xp.
        for (int i = 0; i < parameters.Length; i += 2)
        {
            int amount = 0;
            object temp = parameters[i + 1];
            // Amounts must be boxed ObscuredInt or int; unboxing any other type with (int) throws
            // InvalidCastException.
            if (temp is ObscuredInt)
            {
                amount = (ObscuredInt)temp;
            }
            else
            {
                amount = (int)temp;
            }

            if (amount == 0)
            {
                continue;
            }

            // The defeat flag chooses the revive grid or the final grid.
            var item = defeat ? AddDefeatItem((string)parameters[i]) : AddFinalItem((string)parameters[i]);
            item.image.MakePixelPerfect();
            item.labelBlock.SetActive(true);
            item.amount.text = amount.ToString();
        }
    }

    private void ShareFacebook()
    {
        // Once a bonus was granted, another share only shows an alert.
        if (fbShared)
        {
            AlertManager.ShowAlertLang("Screens:FightResult.FbAlreadyShared");
            return;
        }

        FBShare();
    }

    private void FBShare()
    {
        AlertManager.ShowLoadingAlert(null, 60);
       
        // The game stays paused while the story is posted; FacebookShared unpauses it.
        TimeScaleManager.Pause(true);
        var fb = (CredentialsFB)CredentialsManager.Instance.GetCredentials(LoginInfoKind.Facebook);
        fb.PostStory(
            Language.Get("Screens:FightResult.ShareVictory.Title"),
            Language.Get("GameTitle"),
            Language.Get("Screens:FightResult.ShareVictory.ShortText"),
            FacebookShared);
    }

    void FacebookShared(bool result)
    {
        Log.i("FB, shared: {0}");
        
        // The button is disabled after any share attempt, successful or not.
        facebookButton.isEnabled = false;

        TimeScaleManager.Pause(false);

        // Outside the editor, a true result still counts as failure if the player is no longer
        // logged in to Facebook.
        if (!result || (!Application.isEditor && !FacebookHelper.Instance.IsLoggedIn()))
        {
            AlertManager.HideAlert();
            AlertManager.ShowAlertLang("Social:FBShare.SharingFailed");
        }
        else
        {
            Log.i("Network state after shared: {0}.", PhotonNetwork.connectionStateDetailed);
            // The bonus is requested right away only while joined; otherwise needSendShareBonus
            // defers it to OnJoinedRoom.
            if (PhotonNetwork.connectionStateDetailed == PeerState.Joined)
            {
                CustomNetwork.onGetShareBonusHandler += OnGetShareBonus;
                CustomNetwork.RequestGetShareVictoryBonus();
            }
            else
            {
                needSendShareBonus = true;
            }
        }
    }

    private void OnJoinedRoom()
    {
        Log.i("Joined room on fight result, need share bonus {0}, need send finish results {1}.", needSendShareBonus, needSendFinishLevel);
        if (needSendShareBonus)
        {
            // Removing before adding keeps the handler subscribed once, even if an earlier
            // subscription is still in place.
            needSendShareBonus = false;
            CustomNetwork.onGetShareBonusHandler -= OnGetShareBonus;
            CustomNetwork.onGetShareBonusHandler += OnGetShareBonus;
            CustomNetwork.RequestGetShareVictoryBonus();
        }

        // A deferred finish request is sent after any deferred share request.
        if (needSendFinishLevel)
        {
            needSendFinishLevel = false;
            SendResults();
        }
    }

    void OnGetShareBonus(OperationResponse response)
    {
        AlertManager.HideAlert();

        // The handler unsubscribes itself, so it answers one bonus request.
        CustomNetwork.onGetShareBonusHandler -= OnGetShareBonus;

        if (response.ReturnCode != ReturnCode.Ok)
        {
            Logger.WriteInfo(LevelType.SOCIAL, LogOperation.RESPONSE, "Share bonus failed {0}.", response.ReturnCode);
            AlertManager.ShowAlertLang("Social:FBShare.SharingFailed");
            return;
        }

        // The reward shown is sharedFunds from the finish reply, not a value read from this reply.
        AlertManager.ShowItemsAlert(InvGameItem.CreateItems(sharedFunds),
                                    delegate { },
                                    Language.Get("Screens:FightResult.ShareSuccess.Title"),
                                    Language.Get("Screens:FightResult.ShareSuccess.Reward"),
                                    Language.Get("Screens:FightResult.ShareSuccess.Message"), OnClickSound.SoundType.Click
        );
        Logger.WriteInfo(LevelType.SOCIAL, LogOperation.RESPONSE, "Share bonus {0}.", sharedFunds);

        fbShared = true;
        shareLabel.text = Language.Get("Screens:FightResult.Shared");
    }

    IEnumerator ChangeItems()
    {
        // Each returned item replaces the placeholder at the same index, one after another with a
        // sound; addedItems must hold at least as many entries as resultItems.
        for (int i = 0; i < resultItems.Count; i++)
        {
            EffectsManager.instance.PlaySFX("VictoryMenuItemSFX");
            yield return StartCoroutine(ChangeItem(addedItems[i], resultItems[i]));
        }
    }

    IEnumerator ChangeItem(ResultItem item, InvGameItem resultItem)
    {
        // With pauseTime 0.95 each half lasts 0.475 s, so one swap takes 0.95 s.
        var time = pauseTime * 0.5f;
        item.TweenA(1f, 0.3f, time);

        yield return new WaitForSeconds(time);

        // When SetSpriteImage handles the item, its count is shown; otherwise the base item's icon
        // is used, with craft levels for weapons and armor.
        if (ItemUISetter.SetSpriteImage(resultItem, item.image))
        {
            item.labelBlock.SetActive(true);
            item.amount.text = resultItem.Count.ToString();
        }
        else
        {
            if (resultItem.baseItem.slot == SlotType.Weapon ||
                resultItem.baseItem.slot == SlotType.Armor)
            {
                item.SetCraftLevels(resultItem.CraftMaxLevel);
            }
            item.image.spriteName = resultItem.baseItem.iconName;
        }

        item.TweenA(0.3f, 1f, time);
    }

    void StopAction()
    {
        // Only a win repositions units; after a loss they are left where they are.
        if (!isWin) return;

        Hero.ForceHomePosition();

        foreach (var unit in BaseUnit.all)
        {
            unit.ForceCurrentPosition();
        }
    }

    void EndSceneAction()
    {
        // Enemies are deactivated only on a win; on a loss this loop changes nothing.
        foreach (var unit in BaseUnit.all)
        {
            if (isWin && unit is BaseEnemy)
            {
                unit.gameObject.SetActive(false);
            }
        }
    }

    private void CleanGrids()
    {
        // Drops both item lists and clears every entry from the defeat and final grids.
        resultItems = null;
        addedItems  = null;

        AnimationHelper.ClearChildren(defeatItems.transform);
        AnimationHelper.ClearChildren(finItems.transform);
    }

    void ReviveParty()
    {
        EffectsManager.instance.StopSound();

        // When funds fall short, CheckPrice is given ResourceShopClosed as its callback, and the
        // countdown is stopped until that callback restarts it.
        if (AlertManager.CheckPrice(BaseGameManager.current.GetLocalFunds(), BaseGameManager.current.RevivePrice, ResourceShopClosed))
        {
            // Disabling the collider prevents a second revive before the popup closes.
            reviveButtonCollider.enabled = false;

            BaseGameManager.current.ReviveParty();
            PopUpController.ClosePopUp(false);

            TimeScaleManager.Pause(false);
        }
        else
        {
            StopCoroutine("CountdownRevive");
        }

    }

    void DeclineRevive()
    {
        EffectsManager.instance.StopSound();
        EffectsManager.instance.FadeOutMusic(1f);
        EffectsManager.instance.PlaySFX("DefeatMenuSFX");

        // Unpauses time, which ShowResult paused after the loss.
        TimeScaleManager.Pause(false);

        mainContent.SetActive(true);
        // Hiding the revive block also ends a running CountdownRevive at its next check.
        reviveBlock.SetActive(false);

        AddDefeatItems();
        SubmitResults();

        defeatParticlesRoot.gameObject.SetActive(true);
        bloodGenerator.StartBlood();
    }

    void ResourceShopClosed()
    {
        ScreenController.closeCallback -= ResourceShopClosed;

        // The countdown restarts from the full ten seconds, not from where it stopped.
        StartCoroutine("CountdownRevive");
    }


    public void FinishLevel()
    {
        // The popup closes before the game manager is told to finish with the recorded result.
        PopUpController.ClosePopUp(true);

        BaseGameManager.current.FinishLevel(AccountState.LastMissionFightResult);
    }

    IEnumerator CountdownRevive()
    {
        EffectsManager.instance.PlaySFX("ReviveFullSFX");

        // Uses real time, so the countdown runs while the game is paused.
        var currentTime = Time.realtimeSinceStartup;
        var endTime = currentTime + timeToRevive;
        while (currentTime <= endTime)
        {
            if (!reviveBlock.activeSelf)
                yield break;

            // Remaining time is rounded for the label and scaled to 0 to 1 for the bar; e.g. 9.6 s
            // left shows 10 and a bar at 0.96.
            countDownLabel.text = ((int)(endTime - currentTime + 0.5f)).ToString();
            progressBar.sliderValue = (endTime - currentTime) / timeToRevive;
            yield return new WaitForEndOfFrame();

            // While a connection is needed and no room is joined, the end time moves forward by
            // the frame's duration, freezing the countdown until a room is back.
            if (BaseGameManager.current.ConnectionNeeded && PhotonNetwork.room == null)
            {
                endTime += Time.realtimeSinceStartup - currentTime;
            }

            currentTime = Time.realtimeSinceStartup;
        }

        // Reached only when time runs out; an early exit through the reviveBlock check skips it.
        DeclineRevive();
    }

    private int[] GetUsedPotions(List<long> usedItems)
    {
        // Index 0 counts health potions and index 1 mana potions; e.g. two health and one mana
        // give [2, 1], and an item matching both checks counts in both.
        var potions = new int[2];
        for (int i = 0; i < usedItems.Count; ++i)
        {
            if (AnimationHelper.IsHealthPotion(usedItems[i]))
            {
                potions[0]++;
            }
            if (AnimationHelper.IsManaPotion(usedItems[i]))
            {
                potions[1]++;
            }
        }

        return potions;
    }

}
