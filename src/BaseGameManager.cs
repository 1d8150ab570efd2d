/*
 * Drives a mission or hub scene. It makes sure the client is in the expected Photon room, spawns
 * the current hero and party, and tracks kills, potions, loot, revives and provisional experience.
 * It ends a mission through a teleport, a victory or defeat screen and a scene change. The static
 * current points at the live instance and is read by static helpers such as the reconnect alerts
 * and the stored-finish replay. Awake resets counters and starts any connect, join or leave, and
 * Photon callbacks then chain through OnJoinedRoom, user info, progress sync and storage sync to
 * Init, which runs only once a hero is available. A finished result can be stored as a delimited
 * string in local settings and sent later by MakeSerializedRequest, whose response goes to
 * OnFinishLevelResponse.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Epic.DataCommon;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using CodeStage.AntiCheat.ObscuredTypes;
using ExitGames.Client.Photon;

using UnityEngine;
using Hashtable = System.Collections.Hashtable;

/// <summary>
/// Signature of the static onHeroInitialized callback, which Init calls with the leader's unit
/// after the party, camera and mission details are set up.
/// </summary>
public delegate void OnHeroInitialized(BaseUnit hero);

public class BaseGameManager : MonoBehaviour
{
    #region Properties

    /// <summary>
    /// Number of automatic reconnects OnDisconnectedFromPhoton tries before it pauses and shows the
    /// reconnect alert; OnConnectedToMaster resets the counter.
    /// </summary>
    protected const int maxReconnectCount = 3;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; several static helpers below dereference it without a
    /// check, so they must only run while a manager exists.
    /// </summary>
    public static BaseGameManager current;
    /// <summary>
    /// Static so it outlives a scene change together with the stored finish string.
    /// SerializeFinishedParams sets it and RemoveFinishedParams clears it; while it is set,
    /// OnFinishLevelResponse does not deduct the used items again.
    /// </summary>
    private static bool areItemsAlreadyRemoved;

    public bool offlineMode;
    public HeroType offlineHeroType;
    public EnemySpawner enemySpawner;
    public MissionDetails details;
    public GameObject teleportPrefab;
    public Transform teleportTransform;
    public GameObject groundTeleportObject;
    public List<ParticleSystem> finishGroundTeleportEffects = new List<ParticleSystem>();
    [HideInInspector]
    public bool isMisionEnded;
    public NPC[] npcList;

    /// <summary>
    /// When set, OnApplicationPause only stops or resumes the Photon message queue instead of
    /// disconnecting.
    /// </summary>
    public static bool applicationPausedTemporary;
    public static OnHeroInitialized onHeroInitialized;
    public bool withPartyMembers = true;
    public Vector3 heroPosition = new Vector3(1f, 0f, 1f);

    /// <summary>
    /// Guards ShowDefeat against a second defeat screen; ReviveParty clears it.
    /// </summary>
    protected bool isGameOverMode;
    /// <summary>
    /// Localization keys indexed by FinishLevel: by the defeat count while the how-to-win tutorial
    /// is not yet passed, and at random among the first three afterwards.
    /// </summary>
    private readonly string[] howWinTexts = new string[] { "HowToWin.Text1", "HowToWin.Text2", "HowToWin.Text3", "HowToWin.Text4" };
    protected Transform destinationPoint;

    /// <summary>
    /// Time.time at Init; the victory and defeat screens report the time elapsed since then.
    /// </summary>
    protected float startTime;
    protected int killed;
    protected int hpPotionUsed;
    protected int mnPotionUsed;
    /// <summary>
    /// True after ShowTeleport has granted mission experience ahead of the server result. CheckExp
    /// rolls that grant back unless FinishLevel saw a win and cleared the flag.
    /// </summary>
    private bool isExpAddedTemporary;

    /// <summary>
    /// Reset on each master connection; OnApplicationPause sets it to int.MaxValue during a raid.
    /// </summary>
    protected int reconnectTriesCount;

    [HideInInspector]
    public bool connectionRequired;
    protected bool isSceneLoaded;
    protected bool initialized;

    public bool haveExperienceBuff;

    [HideInInspector]
    public ObscuredInt generatedBags;

    [HideInInspector]
    public ObscuredInt generatedSilverBags;

    [HideInInspector]
    public ObscuredInt lootedBags;

    [HideInInspector]
    public ObscuredInt lootedSilverBags;

    [HideInInspector]
    public ObscuredInt lootedGold;

    [HideInInspector]
    public ObscuredInt lootedCrystal;

    [HideInInspector]
    public ObscuredInt lootedTeeth;

    [HideInInspector]
    public ObscuredInt lootedReputation;

    [HideInInspector]
    public ObscuredInt lootedScore;

    [HideInInspector]
    public ObscuredInt lootedExp;

    [HideInInspector]
    public ObscuredInt additionExp;

    [HideInInspector]
    public ObscuredInt reviveCount;

    [HideInInspector]
    public List<long> usedItems = new List<long>();

    [HideInInspector]
    public List<long> KilledHeroIds = new List<long>();

    /// <summary>
    /// Kill counts keyed by the MobType value cast to byte; filled by RegisterKilledMob.
    /// </summary>
    [HideInInspector]
    public Dictionary<byte, ObscuredInt> killedMobs = new Dictionary<byte, ObscuredInt>();

    /// <summary>
    /// Total revive price paid during this mission; GetLocalFunds subtracts it in single player.
    /// </summary>
    [HideInInspector]
    public Funds paidForRevive = new Funds(0, 0, 0);

    /// <summary>
    /// Records that this class paused time on disconnect, so OnJoinedRoom knows it may unpause.
    /// </summary>
    private bool pausedOnDisconnect;

    /// <summary>
    /// Set when authentication fails, so later disconnects do not start an automatic reconnect;
    /// Awake and TryReconnect clear it.
    /// </summary>
    public static bool stopReconnect;

    /// <summary>
    /// Separator between the fields of the stored finish string. No field value may contain it, or
    /// Split in MakeSerializedRequest would not recover the same nine fields.
    /// </summary>
    private static string finishDelimiter = "__@__";

    public Hashtable KilledMobsHashtable
    {
        get
        {
            // Copies each ObscuredInt count into a plain int dictionary before wrapping it, so the
            // Hashtable holds ordinary ints.
            Dictionary<byte, int> commonTable = new Dictionary<byte, int>();
            foreach (var pair in killedMobs)
            {
                commonTable[pair.Key] = pair.Value;
            }

            return new Hashtable(commonTable);
        }
    }

    public ObscuredInt LootedExp
    {
        get { return lootedExp; }
        protected set { lootedExp = value; }
    }

    public ObscuredInt AdditionExp
    {
        // With the experience buff the bonus equals the base mission experience, so the total
        // doubles: LootedExp 50 gives AdditionExp 50 and 100 in all. Without the buff it is 0.
        get { return (ObscuredInt)(haveExperienceBuff ? (int)LootedExp : 0); }
    }

    public float StartTime
    {
        get { return startTime; }
    }

    public bool ConnectionNeeded
    {
        // A connection is needed when a purchase is still unfinished, when the account is not in
        // single player mode, or when the scene has set connectionRequired.
        get { return PurchasesTool.UnfinishedPurchase != null || !AccountState.isSinglePlayer || connectionRequired; }
    }

    protected virtual string RoomName
    {
        get { return HomeGameManager.HomeRoomName; }
    }

    public Funds RevivePrice
    {
        // The price depends on how many revives were already bought in this mission, so it changes
        // after each ReviveParty.
        get { return ReviveHelper.GetFunds(reviveCount); }
    }

    public Funds GetLocalFunds()
    {
        // In single player the revive spending of this mission is taken off the account funds. It
        // reads the static current, so a manager must exist.
        return AccountState.isSinglePlayer ? AccountState.Funds - current.paidForRevive : AccountState.Funds;
    }

    #endregion


    #region Unity and init

    protected virtual void Awake()
    {
        SceneLoader.WaitForSceneLoading();
        EnemySpawner.isWorking = false;
        // Units from a previous scene should be gone by now. Any that remain are logged and
        // dropped from the shared list, so enemy counts start from zero.
        if (BaseUnit.all.Count != 0)
        {
            Log.e("Units are present on scene load: " + BaseUnit.all.Count);
            BaseUnit.all.Clear();
        }

        // Per-mission counters are reset here, before Init can run.
        stopReconnect = false;
        haveExperienceBuff = false;
        lootedBags = 0;
        lootedGold = 0;
        reviveCount = 0;
        lootedScore = 0;

        if (NGUITools.FindActive<InvDatabase>().Length < 1)
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Database not loaded!.");

        current = this;
        AccountState.isNetwork = false;
        PhotonNetwork.offlineMode = offlineMode;
        // Cleaning the notification center drops observers registered by the previous scene. Init
        // registers this scene's observers later, so this order matters.
        DelegateNotificationCenter.DefaultCenter.Clean();
        TimeScaleManager.Pause(false);
        TimeScaleManager.SetScale(1f);
        TimeScaleManager.Mode = TimeScaleManager.TimeMode.Normal;

        // Unsubscribed in OnDestroy, so a destroyed manager no longer receives user info.
        CustomNetwork.onUserInfoHandler += OnUserInfoHandler;

        // Offline mode fills the account with four local heroes, each with a party of two other
        // hero ids. It makes the inspector-chosen type the leader, so Start can call Init without
        // a server.
        if (offlineMode)
        {
            AccountState.UpdateHero(HeroData.CreateNewHero(0, HeroType.AxeMan, new long[] { 1, 2 }));
            AccountState.UpdateHero(HeroData.CreateNewHero(1, HeroType.SwordsMan, new long[] { 0, 2 }));
            AccountState.UpdateHero(HeroData.CreateNewHero(2, HeroType.Archer, new long[] { 0, 1 }));
            AccountState.UpdateHero(HeroData.CreateNewHero(3, HeroType.Mage, new long[] { 1, 2 }));
            AccountState.SetLeader((byte)offlineHeroType);
        }
        else
        {
            // Each branch below shows a loading alert and starts the missing step; the matching
            // Photon callback continues the flow toward Init.
            if (!PhotonNetwork.connected)
            {
                Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Connection lost at scene: {0}.", Application.loadedLevelName);
                AlertManager.ShowLoadingAlert();
                CustomNetwork.Connect();
            }
            else if (PhotonNetwork.room == null)
            {
                Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Not in room at scene: {0}.", Application.loadedLevelName);
                AlertManager.ShowLoadingAlert();
                PhotonNetwork.JoinRoom(RoomName);
            }
            else if (!PhotonNetwork.room.name.Equals(RoomName))
            {
                // The client leaves a room with the wrong name. Because isSceneLoaded is still
                // false, once it is back on the master OnConnectedToMaster creates the home room
                // instead of rejoining.
                Log.i("Reconnecting to room: " + RoomName + ", at scene: " + Application.loadedLevelName);
                AlertManager.ShowLoadingAlert();
                PhotonNetwork.LeaveRoom();
            }
            else
            {
                // Already in the right room, so Start calls Init directly.
                isSceneLoaded = true;
            }
        }
    }

    protected virtual void Start()
    {
        isMisionEnded = false;
        // Awake sets AccountState.isNetwork to false, so unless it changes in between, Init runs
        // here whenever a hero is loaded. Otherwise Init waits for the network flow.
        if (isSceneLoaded || (!AccountState.isNetwork && AccountState.CurrentHero != null))
        {
            Init();
        }
    }

    protected virtual void OnConnectedToMaster()
    {
        Log.i("Joined master at game manager, was loaded before: " + isSceneLoaded);
        // A successful master connection ends the retry streak, so later disconnects get the full
        // three tries again.
        reconnectTriesCount = 0;
        // A scene that was already set up rejoins its room, and one that never got in creates the
        // home room. OnPhotonJoinRoomFailed also falls back to creating it.
        if (isSceneLoaded)
        {
            Log.i("Rejoining room after leave: " + RoomName);
            PhotonNetwork.JoinRoom(RoomName);
        }
        else
        {
            Log.i("Creating home room: " + RoomName);
            HomeGameManager.CreateHomeRoom();
        }
    }

    protected virtual void OnJoinedRoom()
    {
        Log.i("Joined room: " + PhotonNetwork.room.name);
        // Time resumes only if this class paused it, and not while a popup is open unless the
        // castle is changing level. A pause the player opened therefore stays.
        if (pausedOnDisconnect)
        {
            if (!PopUpController.IsAnyPopupActive() || CastleGameManager.changingLevel)
            {
                TimeScaleManager.Pause(false);
            }
            pausedOnDisconnect = false;
        }

        // This handles rejoining a running scene. With a request pending, a stored PVE finish for
        // that request is discarded and the flow continues to refresh user info; with nothing
        // pending, the loading UI is hidden and nothing else happens.
        if (isSceneLoaded && AccountState.CurrentHero != null && Hero.instance != null)
        {
            if (CustomNetwork.IsRequestSent)
            {
                if (IsSerializedRequestAvailable && CustomNetwork.requestId == (int)Codes.OperationRequest.FinishPVEMission)
                {
                    RemoveFinishedParams();
                }
            }
            else
            {
                Log.i("Reconnected after disconnect, no pending request.");
                AlertManager.HideAlert();
                SceneLoader.HideIfLoadingComplete();
                return;
            }
        }

        isSceneLoaded = true;

        // A missing hero or a pending request needs fresh user info, whose handler chain ends in
        // Init. Otherwise Init runs at once if the hero object does not exist yet.
        if (AccountState.CurrentHero == null || CustomNetwork.IsRequestSent)
        {
            CustomNetwork.RequestUserInfo(Language.CurrentLanguage(), null, string.Empty, AccountState.CurrentPlatform);
        }
        else
        {
            Log.i("Reconnect, hero is loaded:" + (Hero.instance != null));
            AlertManager.HideAlert();
            SceneLoader.HideIfLoadingComplete();
            if (Hero.instance == null)
            {
                Init();
            }
        }
    }

    private void OnUserInfoHandler(OperationResponse response)
    {
        Log.i("Received user info, is fake response: " + (response == null) + ", hero is present: " + (Hero.instance != null));
        // Server progress is fetched only when the hero menu flags local data as stale; both paths
        // end in OnGetClientDataHandler.
        if (ChooseHeroMenu.NeedLocalDataUpdate)
        {
            AccountState.Progress.UpdateFromServer(OnGetClientDataHandler);
        }
        else
        {
            OnGetClientDataHandler(null);
        }
    }

    private void OnSyncStorageHandler(OperationResponse response)
    {
        // A one-shot subscription that removes itself before continuing.
        CustomNetwork.onSyncStorageHandler -= OnSyncStorageHandler;
        FinishSyncServer();
    }

    private void FinishSyncServer()
    {
        AlertManager.HideAlert();
        SceneLoader.HideIfLoadingComplete();
        // Shared end of the sync chain. Init runs only if no hero object exists, so a reconnect
        // does not spawn a second hero.
        if (Hero.instance == null)
        {
            Init();
        }
    }

    private void OnGetClientDataHandler(OperationResponse response)
    {
        AccountState.Progress.MarkLocalDataSynced();
        // A newer storage version on the account triggers a storage sync, whose response resumes
        // in OnSyncStorageHandler; otherwise the chain finishes here.
        if (AccountState.StorageVersion > Storage.Version)
        {
            Log.i("Update Storage data with version {0} to {1}", Storage.Version, AccountState.StorageVersion);
            CustomNetwork.onSyncStorageHandler += OnSyncStorageHandler;
            CustomNetwork.RequestSyncStorage(Storage.Version);
        }
        else
        {
            FinishSyncServer();
        }
    }

    protected virtual void OnDestroy()
    {
        CustomNetwork.onUserInfoHandler -= OnUserInfoHandler;
        // Clearing current makes the static helpers that check it, such as GoToMainMenu and
        // ProcessEscapeAction, skip the destroyed manager.
        current = null;
    }

    protected virtual void OnPhotonJoinRoomFailed(short code)
    {
        Log.i("Failed to join room: " + RoomName + ", return code: " + code + ", creating it at: " + Application.loadedLevelName);
        // Any failure to join falls back to creating the home room.
        HomeGameManager.CreateHomeRoom();
    }

    protected virtual void OnPhotonCreateRoomFailed()
    {
        Log.e("Failed to create room at base game manager. Regenerate it.");
        // A failed creation simply tries creation again.
        HomeGameManager.CreateHomeRoom();
    }

    protected virtual void OnCreatedRoom()
    {
        Log.i("Created room: " + PhotonNetwork.room.name + ", at scene: " + Application.loadedLevelName);
    }

    #endregion

    #region Reconnect

    protected virtual void OnApplicationPause(bool sleep)
    {
        Log.i(string.Format("Application pause {0}, network state {1}", sleep, PhotonNetwork.connected));
        // Records the first activity time once, on the first pause or resume event.
        if (AccountState.FirstActivityTime == 0)
        {
            AccountState.FirstActivityTime = Util.Now;
        }

        // Nothing else happens before a hero exists or in offline mode.
        if (AccountState.CurrentHero == null || offlineMode)
        {
            return;
        }

        LocalNotificationsRunner.ApplicationPaused(sleep);

        // During a temporary pause, or while a social login callback is awaited, the connection is
        // kept. Message processing only stops on sleep and resumes on wake.
        if (applicationPausedTemporary || CredentialsManager.Instance.WaitingForSocialCallback)
        {
            Log.w("Temporary pause on sleep, credentials {0}.", CredentialsManager.Instance.WaitingForSocialCallback);
            PhotonNetwork.isMessageQueueRunning = !sleep;
            return;
        }

        // On sleep the pause menu opens, the client disconnects and, if the mode needs a
        // connection, time pauses. In a raid the try counter is pushed to int.MaxValue so it stays
        // above maxReconnectCount.
        if (sleep)
        {
            Log.i("Start disconnect at sleep.");
            ShowPauseMenu();
            if (AccountState.isRaid)
            {
                reconnectTriesCount = int.MaxValue;
            }
            PhotonNetwork.Disconnect();

            if (ConnectionNeeded)
                PauseOnDisconnect();
        }
        else
        {
            // On wake, any surviving connection is dropped first so the reconnect starts from a
            // disconnected state.
            if (PhotonNetwork.connected)
            {
                Log.i("Disconnect on wake up.");
                PhotonNetwork.Disconnect();
            }

            if (ConnectionNeeded)
            {
                Log.i("Start reconnect after everything is disconnected.");
                TryReconnect();
            }
        }
    }

    protected void ShowPauseMenu()
    {
        // The pause popup is skipped while an interactive view is already shown.
        if (!UIManager.IsInteractiveViewVisible)
            PopUpController.OpenPopUp(Popups.PauseMenu, false);
    }

    private void PauseOnDisconnect()
    {
        // Pauses at most once and never on top of an existing pause, so pausedOnDisconnect marks
        // only pauses made here.
        if (!pausedOnDisconnect && !TimeScaleManager.isPaused)
        {
            pausedOnDisconnect = true;
            TimeScaleManager.Pause(true);
            Log.i("Paused on disconnect.");
        }
    }

    private void OnDisconnectedFromPhoton()
    {
        Log.i("Disconnected from photon, state: {0}.", PhotonNetwork.connectionStateDetailed);
        // Nothing happens after an authentication failure or when the mode can play without a
        // connection.
        if (stopReconnect || !ConnectionNeeded)
        {
            return;
        }

        // A raid does not reconnect. The loss is reported to statistics, and the lost-connection
        // alert sends the player to the castle.
        if (AccountState.isRaid)
        {
            Statistics.AddFlurryEvent("Raid", "LoseReason", RaidLoseReason.Disconnect, 
                "PartyMemberCount", PhotonNetwork.countOfPlayersInRooms);
            ShowLostConnectionAlert();
        }
        else if (reconnectTriesCount < maxReconnectCount || BotController.isBotMode)
        {
            // For example, after three failed tries (counter 0 to 1, 2, 3) the next disconnect
            // takes the final branch. Bot mode retries without a limit.
            reconnectTriesCount++;
            Log.i("Reconnect try, count now is: {0}", reconnectTriesCount);
            AlertManager.ShowLoadingAlert();
            CustomNetwork.Connect();
        }
        else
        {
            // Out of tries: time pauses and the player chooses between the main menu and a manual
            // reconnect.
            PauseOnDisconnect();
            AlertManager.HideAlert();
            SceneLoader.HideIfLoadingComplete();
            ShowReconnectAlert();
        }
    }

    private void OnCustomAuthenticationFailed(OperationResponse operationResponse)
    {
        if (operationResponse.ReturnCode == (short)Codes.OperationResult.InCombo)
        {
            // игнорим авторизацию для второго аккаунта, если первый в комбобухте
            return;
        }

        AlertManager.HideAlert();
        SceneLoader.HideIfLoadingComplete();
        // Stops automatic reconnects before pausing and showing the alert.
        stopReconnect = true;

        PauseOnDisconnect();
        // NotSafeToGame keeps the default main menu and reconnect buttons; any other code offers
        // only the main menu.
        if (operationResponse.ReturnCode == (short)Codes.OperationResult.NotSafeToGame)
        {
            ShowReconnectAlert(operationResponse.ReturnCode);
        }
        else
        {
            ShowReconnectAlert(operationResponse.ReturnCode, new DelegateButton.ButtonAction[] { GoToMainMenu }, new[] { Language.Get("Errors:Connection.Button.MainMenu") });
        }
    }

    /// <summary>
    /// Null actions or captions fall back to the two default buttons, main menu and reconnect, in
    /// matching order. errorCode selects the message text through ConnectSession.
    /// </summary>
    public static void ShowReconnectAlert(int errorCode = -1004, DelegateButton.ButtonAction[] actions = null, string[] captions = null)
    {
        SceneLoader.HideIfLoadingComplete();
        AlertManager.ShowAlert(
            Language.Get("Errors:Connection.Title"),
            ConnectSession.ConnectErrorText(errorCode),
            actions ?? new DelegateButton.ButtonAction[] { GoToMainMenu, TryReconnect },
            captions ?? new[] { Language.Get("Errors:Connection.Button.MainMenu"), Language.Get("Errors:Connection.Button.Reconnect") },
            OnClickSound.SoundType.Click);
    }

    public static void TryReconnect()
    {
        // Clears stopReconnect so the next disconnect may retry automatically again, then starts a
        // new connection behind a loading alert.
        stopReconnect = false;
        AlertManager.ShowLoadingAlert();
        CustomNetwork.Connect();
    }

    public static void ShowLostConnectionAlert()
    {
        // The alert's only button goes to the castle.
        AlertManager.ShowAlert(Language.Get("Errors:Connection.Title"), Language.Get("Errors:Connection.Disconnected"), GoToCastle);
    }

    private static void GoToMainMenu()
    {
        if (current != null)
        {
            // CheckExp first rolls back experience that ShowTeleport granted but no win confirmed,
            // then the scene changes.
            current.CheckExp();
        }
        SceneLoader.LoadScene("MainMenu");
    }

    private static void GoToCastle()
    {
        if (current != null)
        {
            current.CheckExp();
        }
        SceneLoader.LoadScene("Castle");
    }

    #endregion

    protected virtual void Init()
    {
        // Requires AccountState.CurrentHero to be set; it is dereferenced without a check below.
        Log.i("Init is called at scene: " + Application.loadedLevelName);
        PurchasesTool.Initialize();
        startTime = Time.time;

        // These observers route enemy deaths, potion use and defeat to the counters and screens
        // below.
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnAnyEnemyDeath, "OnEnemyDeath");

        DelegateNotificationCenter.DefaultCenter.AddObserver(OnRestoreHealth, "OnRestoreHealth");
        DelegateNotificationCenter.DefaultCenter.AddObserver(OnRestoreMana, "OnRestoreMana");
        DelegateNotificationCenter.DefaultCenter.AddObserver(ShowDefeat, "OnDefeat");

        // The old hero UI and party are cleared before the leader is spawned, so no stale entries
        // remain.
        UIManager.Instance.ClearHeroUI();
        Hero.party.Clear();

        GameObject heroPrefab = InstantiateHero(AccountState.CurrentHero.Type);
        Hero.SetHero(heroPrefab.GetComponent<BaseUnit>(), AccountState.CurrentHero);

        if (withPartyMembers)
        {
            // Each party member spawns at heroPosition with its index, and ForceHomePosition is
            // applied once all members are added.
            int index = 0;
            foreach (var heroView in AccountState.CurrentHero.Party)
            {
                GameObject prefab = LoadPrefab(heroView.Type);
                GameObject hero = Instantiate(prefab, heroPosition, Quaternion.identity) as GameObject;
                Hero.AddPartyMember(hero.GetComponent<BaseUnit>(), heroView, index);
                index++;
            }

            Hero.ForceHomePosition();
        }

        CameraFollowTargets cameraFollowTargets = Camera.main.GetComponent<CameraFollowTargets>();
        if (cameraFollowTargets != null)
        {
            cameraFollowTargets.target = Hero.Unit.transform;
            cameraFollowTargets.MoveCameraToTarget(true);
        }

        TeleportArriveScript teleportArrive = GetComponent<TeleportArriveScript>();
        if (teleportArrive != null)
        {
            teleportArrive.PlayScript();
        }

        if (enemySpawner)
        {
            // A spawner without a collider spawns every enemy at once; its all-dead callback ends
            // the mission.
            enemySpawner.onAllEnemiesDied = OnAllEnemiesDied;
            if (enemySpawner.collider == null)
            {
                enemySpawner.SpawnAllEnemies();
            }
        }

        if (PathShower.Instance != null)
        {
            PathShower.Instance.onTargetAchieve = OnPathTargetAchieve;

            // The path target is a scene object named DestinationPoint, or else the teleport
            // transform. The arrow shows only when the path has no navigation points and the level
            // is not a dungeon.
            if (GameObject.Find("DestinationPoint") != null)
            {
                destinationPoint = GameObject.Find("DestinationPoint").transform;
            }
            else if (teleportTransform != null)
            {
                destinationPoint = teleportTransform;
            }

            if (destinationPoint != null && PathShower.Instance.navigationPoints.Count == 0 && !AccountState.isDungeon)
            {
                PathShower.Instance.stoppingDistance = 5f;
                PathShower.Target = destinationPoint;
                PathShower.ShowArrow();
            }
        }

        if (details != null)
        {
            UIManager.Instance.ShowNotification(details.Title, 1.5f, 2.5f);
            // Mission experience is computed up front from the level number and hero level;
            // ShowTeleport later grants it provisionally.
            LootedExp = (ObscuredInt)FinishLevelHelper.GetExp(details.levelNumber, AccountState.CurrentHeroLevel);
        }
        else
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Details are not set for scene: {0}.", Application.loadedLevelName);
        }

        if (onHeroInitialized != null)
        {
            onHeroInitialized(Hero.Unit);
        }

        if (AccountState.isHomeOrCastle)
        {
            MessageService.Instance.LoadNewsAndEvents();
        }

        if (!AccountState.isHomeOrCastle)
        {
            // Outside home and castle, the bag button's OpenBag runs 2.5 seconds later through
            // Unity's Invoke by name.
            UIManager.TheMainUI.bagButton.Invoke("OpenBag", 2.5f);
        }

        FacebookHelper.Initialize();
        LootGenerator.LoadPrefabs();
        // Marks the manager ready; ProcessEscapeAction ignores escape until then.
        initialized = true;
        SceneLoader.HideIfLoadingComplete();
    }

    private void ShowMysteryBagTutorial()
    {
        UIManager.ShowTutorial("Tutorial:MysteryBag.Title", "Tutorial:MysteryBag.Text", "tutorial_mystery_bags");
    }

    #region Bags and gold

    private int MaxBagCount
    {
        get
        {
            // The default cap comes from the level number read as a LevelProgressType; arenas and
            // valid dungeons replace it. details must be set.
            var type = (LevelProgressType)details.levelNumber;
            int maxBagCount = FinishLevelHelper.GetBagCount(type);
            if (AccountState.isNazgulArena)
            {
                maxBagCount = FinishRaidHelper.GetBagCount(RaidType.Nazgul);
            }
            else if (AccountState.isDragonArena)
            {
                maxBagCount = FinishRaidHelper.GetBagCount(RaidType.Dragon);
            }
            else if (AccountState.isDungeon)
            {
                var dungeonType = type.DungeonTypeFromLevelType();
                if (dungeonType != DungeonType.Invalid)
                {
                    maxBagCount = DungeonLevelHelper.GetMaxBagsCount(dungeonType);
                }
            }
            return maxBagCount;
        }
    }

    public void LootBag()
    {
        lootedBags++;
        // Increment then clamp: with a cap of 3 and 3 bags already, the count goes to 4 and back
        // to 3. The mystery bag tutorial shows once, on the second bag in level 0.
        lootedBags = (ObscuredInt)Mathf.Min(lootedBags, MaxBagCount);

        if (lootedBags == 2 && details.levelNumber == 0 && !TutorialScroll.IsTutorialPassed(ScrollTutorials.MysteryBag))
        {
            ShowMysteryBagTutorial();
            TutorialScroll.MarkTutorialPassed(ScrollTutorials.MysteryBag);
        }
    }

    public void LootSilverBag()
    {
        lootedSilverBags++;
        var dungeonType = ((LevelProgressType)details.levelNumber).DungeonTypeFromLevelType();
        int maxSilverBagCount = DungeonLevelHelper.GetMaxSilverBagsCount(dungeonType);
        // Clamped to the dungeon's silver bag cap, as in LootBag.
        lootedSilverBags = (ObscuredInt)Mathf.Min(lootedSilverBags, maxSilverBagCount);
    }

    public void LootGold(int amount)
    {
        lootedGold = lootedGold + amount;
    }

    public void LootCrystals(int amount)
    {
        lootedCrystal = lootedCrystal + amount;
    }

    public bool AvailableBags(bool isBoss)
    {
        var type = (LevelProgressType)details.levelNumber;
        int availableBagCount;
        var dungeonType = type.DungeonTypeFromLevelType();
        // Dungeons use one cap for mobs and bosses, while other levels pick the boss or mob cap.
        // The result tells whether fewer bags were generated than the cap: 2 generated against a
        // cap of 3 gives true.
        if (dungeonType != DungeonType.Invalid)
        {
            availableBagCount = DungeonLevelHelper.GetMaxBagsCount(dungeonType);
        }
        else
        {
            availableBagCount = isBoss ? FinishLevelHelper.GetBossBagCount(type) : FinishLevelHelper.GetMobBagCount(type);
        }
        return generatedBags < availableBagCount;
    }

    public bool AvailableSilverBags()
    {
        var type = (LevelProgressType)details.levelNumber;
        var dungeonType = type.DungeonTypeFromLevelType();
        int availableBagCount = DungeonLevelHelper.GetMaxSilverBagsCount(dungeonType);
        return generatedSilverBags < availableBagCount;
    }

    #endregion

    protected virtual void OnPathTargetAchieve(GameObject target)
    {
        PathShower.HideArrow();
        // Unsubscribes itself, so the arrow is hidden on the first arrival only.
        PathShower.Instance.onTargetAchieve -= OnPathTargetAchieve;
    }


    public void ShowVictory()
    {
        FightResultInfo info = new FightResultInfo();
        info.mnPotions = mnPotionUsed;
        info.hpPotions = hpPotionUsed;
        info.kills = killed;
        info.time = Time.time - startTime;
        // The victory screen uses a fixed reward of 10 along with the potion, kill and time
        // counters.
        info.reward = 10;
        UIManager.Instance.ShowFightResult(info);
    }

    protected virtual void ShowDefeat(NotificationCenter.Notification notification)
    {
        // A second defeat while the screen is already up is only logged.
        if (isGameOverMode)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Showing defeat again, when in game over mode, notification: {0}.", notification.name);
            return;
        }

        isGameOverMode = true;

        FightResultInfo info = new FightResultInfo();
        // Timed missions offer a timeout revive, the infinity tower has its own mode, and any
        // other mission offers a hero revive.
        if (AccountState.isTimedMission)
        {
            info.mode = FightResultInfo.Mode.TimeoutRevive;
        }
        else if (AccountState.isInfinityTower)
        {
            info.mode = FightResultInfo.Mode.InfiniteTower;
        }
        else
        {
            info.mode = FightResultInfo.Mode.HeroRevive;
        }
        info.win = false;
        info.mnPotions = mnPotionUsed;
        info.hpPotions = hpPotionUsed;
        info.kills = killed;
        info.time = Time.time - startTime;
        info.reward = 0;
        UIManager.Instance.ShowFightResult(info);
    }


    public virtual void ReviveParty()
    {
        // Clears the game over flag so a later defeat shows the screen again.
        isGameOverMode = false;
        Hero.instance.ReviveWithAttack();

        var current = BaseGameManager.current;
        // The price is added for the current revive count before the count is incremented. The
        // first revive pays RevivePrice at count 0 and leaves the count at 1.
        paidForRevive += current.RevivePrice;
        current.reviveCount++;
        Statistics.AddReviveEvent("Crystals Purchase", current.reviveCount, current.RevivePrice.Crystal);
        Statistics.AddFlurryFundsEvent("Revive", current.RevivePrice,
            "ReviveCount", current.reviveCount, 
            "CommonCrystalPaid", paidForRevive.Crystal, 
            "MissionName", current.details.stringId,
            "Area", GameParams.GetLocationType((LevelProgressType)current.details.levelNumber)
            );

        if (AccountState.isTimedMission)
        {
            TimedMission.instance.Revive();
        }
    }

    protected virtual GameObject InstantiateHero(HeroType heroType)
    {
        // Subclasses can override where and how the leader is spawned; this version uses the
        // Resources prefab of the type at heroPosition.
        GameObject hero = Instantiate(LoadPrefab(heroType), heroPosition, Quaternion.identity) as GameObject;
        return hero;
    }

    #region Hero try finish arena

    /// <summary>
    /// A potion fills the party's health (the "Heal" notification shows it); it leaves the count at
    /// once, which the HUD shows, and goes to the server, or to the finish in a single player mission.
    /// </summary>
    protected virtual void OnRestoreHealth(NotificationCenter.Notification notification)
    {
        // hpPotionUsed feeds the victory and defeat screens.
        hpPotionUsed++;
        foreach (BaseCharacter character in Hero.Characters)
        {
            character.HealPercent(1f);
        }
        AccountState.HealthPotions--;
        CustomNetwork.RequestUseItem((long)ItemType.HealthPotion);
        DelegateNotificationCenter.DefaultCenter.PostNotification(this, "Heal");
    }

    protected virtual void OnRestoreMana(NotificationCenter.Notification notification)
    {
        // Same steps as OnRestoreHealth for mana, except that no notification is posted
        // afterwards.
        mnPotionUsed++;
        foreach (BaseCharacter character in Hero.Characters)
        {
            character.RestoreManaPercent(1f);
        }
        AccountState.ManaPotions--;
        CustomNetwork.RequestUseItem((long)ItemType.ManaPotion);
    }

    protected virtual void RegisterKilledMob(MobType mobType)
    {
        byte key = (byte)mobType;
        // The first kill of a type stores 1, and later kills increment it.
        if (killedMobs.ContainsKey(key))
        {
            killedMobs[key]++;
        }
        else
        {
            killedMobs[key] = 1;
        }
    }

    protected virtual void OnAnyEnemyDeath(NotificationCenter.Notification notification)
    {
        killed++;
        // The notification sender must be a BaseEnemy, or the cast throws.
        RegisterKilledMob(((BaseEnemy)notification.sender).mobType);
        int enemyCount = 0;
        foreach (BaseUnit u in BaseUnit.all)
        {
            if (u is BaseEnemy)
                enemyCount++;
        }
        // When living enemies plus dying ones exceed 15, for example 10 alive and 6 in allKilled,
        // every dying enemy's delay before death is set to 0.
        if (BaseEnemy.allKilled.Count + enemyCount > 15) // not pretty simple decision but it will work
        {
            foreach (BaseEnemy enemy in BaseEnemy.allKilled)
            {
                enemy.delayBeforeDeath = 0;
            }
        }
    }

    public void CheatWinMission()
    {
        // Ends the mission with the teleport placed at the hero's position.
        EndMission(Hero.Unit.transform.position);
        Hero.Unit.godMode = true; // чтобы еще и тайм-аут не спасал
    }

    protected virtual void OnAllEnemiesDied()
    {
        EndMission();
    }

    protected virtual void EndMission(Vector3? teleportPosition = null)
    {
        // Marks the mission ended, leaves NeedShowStartPackage true and opens the teleport.
        isMisionEnded = true;
        if (!AccountState.NeedShowStartPackage)
        {
            AccountState.NeedShowStartPackage = true;
        }
        ShowTeleport(ExperienceType.Mission, teleportPosition);
    }

    protected void ShowTeleport(ExperienceType experienceType, Vector3? tPosition = null)
    {
        // The teleport goes to the given position, else to teleportTransform, else to the origin.
        if (teleportPrefab != null)
        {
            PathShower.HideArrow();
            GameObject teleport = Instantiate(teleportPrefab) as GameObject;

            if (tPosition != null)
            {
                teleport.transform.position = (Vector3)tPosition;
            }
            else
            {
                teleport.transform.position = teleportTransform == null ? Vector3.zero : teleportTransform.position;
            }

            //move the ground object if it exists
            if (groundTeleportObject != null)
            {
                // With a ground object, the teleport's collider stays off while the ground rises
                // 0.5 units over 1.3 seconds. EnableTeleport turns it back on after the same time,
                // so it cannot be entered mid-animation.
                const float animationTime = 1.3f;
                teleport.collider.enabled = false;
                Vector3 pos = groundTeleportObject.transform.position;
                iTween.MoveTo(groundTeleportObject, new Vector3(pos.x, pos.y + .5f, pos.z), animationTime);
                StartCoroutine(EnableTeleport(teleport.collider, animationTime));
            }

            foreach (var effect in finishGroundTeleportEffects)
            {
                effect.Play();
            }
        }
        else
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "No arenaTeleport prefab assigned at: {0}.", Application.loadedLevelName);
            // Without a prefab, the victory screen opens after 2 seconds, called by name through
            // Invoke.
            Invoke("ShowVictory", 2f);
        }

        // Experience is granted now and marked temporary; with the buff, the same amount is added
        // a second time.
        if (LootedExp > 0)
        {
            AccountState.UpdateExp(LootedExp, experienceType);
            if (AdditionExp > 0)
            {
                AccountState.UpdateExp(AdditionExp, experienceType);
            }
            isExpAddedTemporary = true;
        }
    }

    public void CheckExp()
    {
        if (isExpAddedTemporary)
        {
            // Rolls back the base plus bonus amount, matching what ShowTeleport added: 100 with
            // the buff and LootedExp 50.
            AccountState.RollbackExp(LootedExp + AdditionExp);
        }
    }

    private IEnumerator EnableTeleport(Collider col, float delay)
    {
        yield return new WaitForSeconds(delay);
        col.enabled = true;
    }

    #endregion

    #region How to win screen and staff

    private void ShowHowToWin(string text = "")
    {
        // Random.Range(0, 2) gives 0 or 1, so outside raids the tutorial shows half the time.
        // Otherwise a promotion popup opens if one is available, or the player goes straight back.
        // Each branch either calls BackFromMission or passes it on as the close action.
        if (Random.Range(0, 2) == 0 || AccountState.isRaid)
        {
            UIManager.ShowTutorial("Tutorial:HowToWin.Title", "Tutorial:" + text, 
                AccountState.isRaid ? null : "tutorial_how_to_win", BackFromMission);
        }
        else if (PromotionManager.IsFreeGiftAvailable() || PromotionManager.IsPromotionAvailable())
        {
            GameObject adv = PopUpController.OpenPopUp(Popups.SmartShoppingAdv);
            SmartShoppingAdv component = adv.GetComponent<SmartShoppingAdv>();
            if (component != null)
            {
                component.closeDelegate = BackFromMission;
            }
        }
        else
        {
            BackFromMission();
        }
    }

    public virtual void FinishLevel(FightResult result = FightResult.Lose)
    {
        PopUpController.ClosePopUp();
        bool win = result == FightResult.Win;

        // A win beyond the recorded level raises FinishedLevel and flags a new finish.
        if (win && details.levelNumber > AccountState.FinishedLevel)
        {
            AccountState.newLevelFinish = true;
            AccountState.FinishedLevel = details.levelNumber;
        }

        if (win)
        {
            // A win makes the provisional experience permanent, so CheckExp in LeaveLevel keeps
            // it.
            isExpAddedTemporary = false;
        }

        if (AccountState.isRaid)
        {
            if (!win)
            {
                ShowHowToWin(howWinTexts[(int)HowToWhinIndex.RaidLoss]);
            }
            else
            {
                BackFromMission();
            }
        }
        else
        {
            bool tutorPassed = TutorialScroll.IsTutorialPassed(ScrollTutorials.HowToWin);
            // Before the tutorial is passed, losses 1, 2 and 3 show texts 0, 1 and 2; the third
            // also marks the tutorial passed, syncs progress and resets the count. After that,
            // advice comes only on the fifth consecutive loss, with a random text from the first
            // three, and the count resets then or on any win.
            int defeatCount = AccountState.Progress.DefeatCount + (win ? 0 : 1);
            if (!win && (!tutorPassed || defeatCount == 5))
            {
                int tutorialIndex = tutorPassed ? Random.Range(0, 3) : (defeatCount - 1);
                ShowHowToWin(howWinTexts[tutorialIndex]);
                //give advice
            }
            else
            {
                BackFromMission();
                //don't give advice
            }

            if (!tutorPassed)
            {
                if (defeatCount > 2)
                {//was given advice thrice
                    TutorialScroll.MarkTutorialPassed(ScrollTutorials.HowToWin);
                    AccountState.Progress.SynchronizeWithServer();
                    AccountState.Progress.DefeatCount = 0;
                }
                else
                {
                    AccountState.Progress.DefeatCount = defeatCount;
                }
            }
            else
            {
                AccountState.Progress.DefeatCount = (defeatCount > 4 || win) ? 0 : defeatCount;
            }
        }
    }

    protected void BackFromMission()
    {
        // LeaveLevel runs half a second later through the TeleportHeroes coroutine.
        StartCoroutine("TeleportHeroes");
    }

    private IEnumerator TeleportHeroes()
    {
        yield return new WaitForSeconds(0.5f);
        LeaveLevel();
    }

    public void LeaveLevel()
    {
        // Unconfirmed experience is rolled back first. Raids return to the castle, the infinity
        // tower to the map, and everything else to the home scene.
        CheckExp();
        string nextScene = "HomeScene";
        if (AccountState.isRaid)
        {
            Statistics.AddFlurryEvent("Raid", "LoseReason", RaidLoseReason.ExitRaid, 
                "PartyMemberCount", PhotonNetwork.countOfPlayersInRooms);
            nextScene = "Castle";
        }
        else if (AccountState.isInfinityTower)
        {
            nextScene = "MapScene";
        }
        SceneLoader.LoadScene(nextScene);
    }

    #endregion


    public static GameObject LoadPrefab(HeroType heroType)
    {
        return Resources.Load(PrefabPath(heroType), typeof(GameObject)) as GameObject;
    }

    public static string PrefabPath(HeroType heroType)
    {
        // The Resources path is the enum name itself, so HeroType.Archer loads "Archer";
        // LoadPrefab returns null if no such asset exists.
        return heroType.ToString();
    }

    private static void OnFinishLevelResponse(OperationResponse response)
    {
        Log.i("On finished level: " + response.ToStringFull());
        // Return code 0 counts as a win and NotEnoughResources as an accepted non-win; any other
        // code is logged and ignored.
        if (response.ReturnCode != 0 && response.ReturnCode != (short)Codes.OperationResult.NotEnoughResources)
        {// NotEnoughResources норм ответ на оффлайн результат
            Log.w("Level finished failed: " + response.ReturnCode + ", " + response.DebugMessage);
            return;
        }

        bool win = response.ReturnCode == 0;
        if (win && current.details.levelNumber > AccountState.FinishedLevel)
        {
            AccountState.newLevelFinish = true;
            AccountState.FinishedLevel = current.details.levelNumber;
        }

        // Used items are deducted here only if SerializeFinishedParams has not already marked them
        // removed.
        if (!areItemsAlreadyRemoved)
        {
            foreach (long uid in current.usedItems)
            {
                if (uid == (long)ItemType.HealthPotion)
                {
                    AccountState.HealthPotions--;
                }
                else if (uid == (long)ItemType.ManaPotion)
                {
                    AccountState.ManaPotions--;
                }
                else
                {
                    AccountState.CurrentHero.HeroInventory.RemoveItem(uid);
                }
            }
        }

        UIManager.TheMainUI.bagButton.UpdateButton();
        // Server-generated items are added on both outcomes; on a loss the handler stops after
        // this.
        List<InvGameItem> generatedItems = ItemResponseData.DeserializeToGameItems(CustomNetwork.Get(response, CustomParameterCode.Items));
        AccountState.AddGeneratedItems(generatedItems);

        if (!win)
        {
            return;
        }

        // Negative loot is only logged, and processing continues.
        if (current.lootedGold < 0 || current.lootedCrystal < 0 || current.lootedTeeth < 0 || current.LootedExp < 0)
        {
            Log.e("Looted resource must be more Gold {0} Crystal {1} Teeth {2} Exp {3}",
                current.lootedGold, current.lootedCrystal, current.lootedTeeth, current.LootedExp);
        }

        // The account receives the loot before the currency entries are appended, so
        // OnMissionFinished sees only the server's item list.
        AccountState.OnMissionFinished(current.details.levelNumber, new Funds(current.lootedGold, current.lootedCrystal, current.lootedTeeth),
            generatedItems);

        // Gold, crystals, teeth and experience are appended as items so the reward alert can list
        // them.
        if (current.lootedGold > 0)
        {
            generatedItems.Add(InvGameItem.Create((long)ItemType.Gold, current.lootedGold));
        }
        if (current.lootedCrystal > 0)
        {
            generatedItems.Add(InvGameItem.Create((long)ItemType.Crystal, current.lootedCrystal));
        }
        if (current.lootedTeeth > 0)
        {
            generatedItems.Add(InvGameItem.Create((long)ItemType.Teeth, current.lootedTeeth));
        }
        if (current.LootedExp > 0)
        {
            generatedItems.Add(InvGameItem.Create((long)ItemType.ArenaExp, current.LootedExp));
        }

        DelegateButton.ButtonAction action1 = delegate
        {
            // Base plus bonus experience is applied when the alert's button action runs.
            AccountState.UpdateExp(current.LootedExp + current.AdditionExp, ExperienceType.Mission);
        };

        if (generatedItems.Count > 0 && response.ReturnCode == 0)
        {
            AlertManager.ShowItemsAlert(generatedItems, action1, Language.Get("Screens:Alert.MissionRewardTitle"),
                    Language.Get("Screens:Alert.RewardSubtitle"), Language.Get("Screens:Alert.SyncMissionDesc"), OnClickSound.SoundType.Coins);
        }
    }

    public void SerializeFinishedParams(bool isWin)
    {
        StringBuilder sbDead = new StringBuilder();
        foreach (var pair in killedMobs)
        {
            // Mob entries take the form "type|count,", so three kills of type 4 give "4|3,". Items
            // and hero ids are comma lists with a trailing comma.
            sbDead.AppendFormat("{0}|{1},", (int)pair.Key, pair.Value);
        }

        StringBuilder sbItems = new StringBuilder();
        foreach (long i in usedItems)
        {
            sbItems.AppendFormat("{0},", i);
        }

        StringBuilder killedHeroesSb = new StringBuilder();
        foreach (var pair in Hero.party)
        {
            // Only dead heroes owned by this account are listed.
            if (pair.unit.IsDead && pair.heroView.AccountId == AccountState.Id)
            {
                killedHeroesSb.AppendFormat("{0},", pair.heroView.Id);
            }
        }

        // The field order is level, gold, crystals, bags, revives, win flag, used items, killed
        // mobs and killed heroes. For example, level 3, 120 gold, 0 crystals, 2 bags, 1 revive, a
        // win and items 1 and 2 start "3__@__120__@__0__@__2__@__1__@__1__@__1,2,__@__", followed
        // by the mob and hero lists.
        string finishResult = string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}{0}{9}", finishDelimiter,
            details.levelNumber, lootedGold, lootedCrystal, lootedBags, reviveCount, isWin ? 1 : 0, sbItems, sbDead, killedHeroesSb);
        AccountState.LocalSettings.FinishResult = finishResult;

        areItemsAlreadyRemoved = true;
    }

    public static bool IsSerializedRequestAvailable
    {
        // True whenever a finish string is stored; RemoveFinishedParams clears it.
        get { return AccountState.LocalSettings.FinishResult != null; }
    }

    public static void MakeSerializedRequest()
    {
        var finishResult = AccountState.LocalSettings.FinishResult;
        if (finishResult == null)
        {
            return;
        }

        string str = finishResult;
        // Splitting with None keeps empty fields, so the indices stay fixed. The lists are split
        // with RemoveEmptyEntries to drop trailing commas; long.Parse, int.Parse and byte.Parse
        // throw on malformed text.
        string[] arr = str.Split(new string[] { finishDelimiter }, System.StringSplitOptions.None);

        string[] itemsSplitted = arr[6].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        current.usedItems = new List<long>(itemsSplitted.Length);
        foreach (string s in itemsSplitted)
        {
            long lid = long.Parse(s);
            current.usedItems.Add(lid);
        }

        string[] splittedIDs = arr[8].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        current.KilledHeroIds = new List<long>(itemsSplitted.Length);
        foreach (string s in splittedIDs)
        {
            long lid = long.Parse(s);
            current.KilledHeroIds.Add(lid);
        }

        var mobsTable = new Hashtable();
        string[] mobsSplitted = arr[7].Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        foreach (string mobSeparated in mobsSplitted)
        {
            string[] typeCount = mobSeparated.Split(new char[] { '|' });
            mobsTable.Add(byte.Parse(typeCount[0]), int.Parse(typeCount[1]));
        }

        int lv = int.Parse(arr[0]);
        // Experience is recomputed from the stored level and the current hero level, because it is
        // not part of the string.
        current.LootedExp = (ObscuredInt)FinishLevelHelper.GetExp(lv, AccountState.CurrentHeroLevel);
        current.lootedGold = int.Parse(arr[1]);
        current.lootedCrystal = int.Parse(arr[2]);
        int b = int.Parse(arr[3]);
        int r = int.Parse(arr[4]);
        bool w = arr[5].Equals("1");

        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Finish level offline {0}, is win {1}. Find gold {2}, crystal {3}, bags {4}; use revive {5}. Use this items: {6}.",
            current.details.levelNumber, w, current.lootedGold, current.lootedCrystal, b, r, AnimationHelper.GetUsedItemStr(current.usedItems));
        // Replaces any previous finish handler with OnFinishLevelResponse before the request is
        // sent.
        CustomNetwork.onFinishLevelHandler = OnFinishLevelResponse;
        CustomNetwork.RequestFinishLevel(lv, current.lootedGold, current.lootedCrystal, b, r, w, current.usedItems, mobsTable, current.KilledHeroIds.ToArray());
    }

    public static void RemoveFinishedParams()
    {
        // Also resets areItemsAlreadyRemoved, so a later finish response deducts used items
        // itself.
        AccountState.LocalSettings.FinishResult = null;
        areItemsAlreadyRemoved = false;
    }

    public static bool ProcessEscapeAction()
    {
        // Returns true only when a pause menu opened. It returns false without an initialized
        // manager or when the pause button is inactive.
        if (current == null || !current.initialized)
        {
            return false;
        }

        MainUIElement pauseElement = UIManager.TheMainUI.pauseButton.GetComponent<MainUIElement>();
        if (pauseElement == null || !pauseElement.IsActive())
        {
            return false;
        }

        return PopUpController.OpenPopUp(Popups.PauseMenu, false) != null;
    }
}
