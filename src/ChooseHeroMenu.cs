/*
 * Drives the main menu scene. It shows one screen at a time: server selection, login, name entry,
 * leader choice, social connect or main menu. Alongside, a per-frame connection state machine
 * connects to Photon, puts the client in the home room, requests user info and account progress,
 * syncs storage and, for Facebook logins, the friend list. Start subscribes to network, billing
 * and escape-key events, and OnDestroy removes those handlers. Update waits for
 * NetworkInitializer, then picks a screen through DecideSceneState and starts connecting, while
 * Photon and CustomNetwork callbacks move connectionState out of its waiting states. Hero choice,
 * unlocking, naming and the 3D hero model (picking, idle animation, tweening) all share
 * selectedType and heroObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;

public class ChooseHeroMenu : MonoBehaviour
{
	/// <summary>
	/// Set when a leader choice finishes while state is ChooseLeader, just before the home scene
	/// loads. It is true only if the server accepted the change.
	/// </summary>
	public static bool leaderChanged = false;
	/// <summary>
	/// Static and shared across scene loads. It is reset to Normal whenever the connection machine
	/// reaches Ready or Failed. Any other value makes NeedLocalDataUpdate true, so progress is
	/// pulled from the server.
	/// </summary>
	public static UserAuthStateType userAuthStateType;

    /// <summary>
    /// Spacing between the social bonus label and its buttons. Half of it is added to the leftward
    /// shift in UpdateSocialBonusSection.
    /// </summary>
    private const float SOCIAL_BONUS_X_GAP = 12f;

	public ConnectSession connectSession;
	public GameObject enterNameScreen;
	public GameObject mainScreen;
	public GameObject partyHeroesBlock;
	public GameObject loginSection;
	public SelectHeroSection selectHeroSection;
	public SocialConnectSection socialConnectSection;
	public RegionSelectMenu regionSelectMenu;

	public UIInput heroNameInput;
	public UILabel heroNameLabel;
	public UILabel heroLevelLabel;
	public EmoticonsLabel socialBonusLabel;
	public GameObject socialBonusButtons;

	public Transform heroCenterPosition;
	public Transform heroLeftPosition;
	public BaseUnit[] units;
	
	[HideInInspector]
	public GameObject heroObject;

	// Internal variables
	private HeroType selectedType = HeroType.Any;
    /// <summary>
    /// Hero passed to the latest OnUnlock call. OnUnlockHeroHandler reads it back for logging and
    /// for the refresh after the server answers.
    /// </summary>
    private HeroType unlockType = HeroType.Any;

    /// <summary>
    /// Set when a disconnect is expected: app pause or resume, an expired secret, or one specific
    /// auth failure code. The next OnDisconnectedFromPhoton then reconnects silently instead of
    /// showing the reconnect alert, and clears the flag.
    /// </summary>
    private bool forcedReconnect = false;

    /// <summary>
    /// Captured once in InitSocialBonusSection, so each update offsets from the design position
    /// instead of adding up shifts.
    /// </summary>
    private Vector3 socialBonusSectionButtonsDefaultPos;
    private Vector3 socialBonusSectionLabelDefaultPos;

    /// <summary>
    /// Hero for which StartSelectionAnimation last started its idle sequence. UpdateEquipment
    /// resets it when the models are rebuilt.
    /// </summary>
    private GameObject prevSelectHero;

	/// <summary>
	/// Screen chosen by SetStateAndUpdateView. Initial activates none of the sections and lasts
	/// until the first Update after network init.
	/// </summary>
	private enum State
	{
		Initial,
		ServerSelection,
		LoginMenu,
		ChangeName,
		ChooseLeader,
		SocialConnectMenu,
		MainMenu
	}
	
	/// <summary>
	/// Written only by SetStateAndUpdateView, so the visible sections always match it.
	/// </summary>
	private State sceneState;
	
	/// <summary>
	/// Steps of the connection pipeline. Waiting states are left only through callbacks, while
	/// StartConnection, CheckRoom, Logout, Ready and Failed are acted on each frame in
	/// UpdateConnection.
	/// </summary>
	private enum ConnectionState
	{
		Idle,

		Logout,
		Disconnecting,

		StartConnection,
		ServerConnecting,
		CheckRoom,
		JoiningRoom,
		RequestingUserInfo,
		RequestingAccountProgress,
		GettingFacebookFriends,
		UpdatingFacebookFriends,

		Ready,

		Failed,
	}
	
	private ConnectionState connectionState = ConnectionState.Idle;

	/// <summary>
	/// Static mode set from outside this class. When it is ChooseLeader, DecideSceneState opens the
	/// leader screen and a finished choice loads the home scene directly. OnDestroy resets it to
	/// Normal.
	/// </summary>
	public static MainMenuState state = MainMenuState.Normal;

	/// <summary>
	/// Static, so it lasts across scene reloads. The first connect of the process uses AutoLogin
	/// and later ones use Login. It also changes the error code mapping in OnConnectToServer.
	/// </summary>
	private static bool initialConnectTried = false;
	
	// Use this for initialization
	void Start () 
	{
		// Resets pause, scale and mode to normal time before the menu runs.
		TimeScaleManager.Pause(false);
		TimeScaleManager.SetScale(1.0f);
		TimeScaleManager.Mode = TimeScaleManager.TimeMode.Normal;
		

		SceneLoader.WaitForSceneLoading();
		// The timeout handler reports the hang as a connect failure through OnConnectTimeout.
		AlertManager.ShowLoadingAlert(new OnLoadingTimeoutDelegate(OnConnectTimeout), 50);

		// Each of these static subscriptions is removed in OnDestroy, so a destroyed menu stops
		// receiving callbacks.
		CustomNetwork.onUserInfoHandler += OnUserInfoHandler;
		CustomNetwork.onChangeHeroHandler += OnChangeHeroHandler;
		CustomNetwork.onChangeNameHandler += OnChangeNameHandler;
        CustomNetwork.onUpdateFBFriends += OnFBFriendsUpdated;

        GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;

        InitSocialBonusSection();

        InputManager.onEscapeButtonDelegate += OnEscapeActions;

		// Until initialization completes, Update only pumps NetworkInitializer and the state
		// machine stays idle.
		if (!NetworkInitializer.Initialized)
		{
			NetworkInitializer.Init();
		}

		// With Photon already up, Guest credentials are activated if none are set. Otherwise the
		// null-credentials check in OnDisconnectedFromPhoton would treat a later drop as a user
		// logout and skip reconnecting.
		if (PhotonNetwork.connected)
		{
			// activate first CredentialsGuest for network disconnect/reconnect 
			if (CredentialsManager.Instance.ActiveCredentials == null)
			{
				CredentialsManager.Instance.SetActiveCredentials(LoginInfoKind.Guest);
			}
		}

		// Initial hides every section. Update chooses the real screen once the network layer is
		// ready.
		SetStateAndUpdateView(State.Initial);
	}
	
	void OnDestroy()
	{
		state = MainMenuState.Normal;

        CustomNetwork.onUserInfoHandler -= OnUserInfoHandler;
        CustomNetwork.onChangeHeroHandler -= OnChangeHeroHandler;
        CustomNetwork.onChangeNameHandler -= OnChangeNameHandler;
        CustomNetwork.onUpdateFBFriends -= OnFBFriendsUpdated;

        GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;

        InputManager.onEscapeButtonDelegate -= OnEscapeActions;
        ScreenController.closeCallback -= ResourceShopClosed;
	}

    /// <summary>
    /// Runs when the store reports billing support. It asks for data on a fixed set of product ids
    /// and splits the returned products into resource packs and promotions by their map value.
    /// </summary>
    private void BillingSupportedEvent()
    {
        Debug.Log("IAP.billingSupportedEvent");
        Debug.Log("IAP.billingSupportedEvent++");


        // Map values for the table below. The check at the callback compares only against
        // resourcesID, so any other value counts as a promotion.
        const string resourcesID = "Resources";
        const string promotionsID = "Promotions";

        Dictionary<string, string> ids = new Dictionary<string, string>()
        {
            { "com.ralratia.elements.stackofcrystal", resourcesID},
            { "com.ralratia.elements.bagofcrystal", resourcesID},
            { "com.ralratia.elements.chestofcrystal", resourcesID},
            { "com.ralratia.elements.cartofcrystal", resourcesID},
            { "com.ralratia.elements.shipofcrystal", resourcesID},
            { "com.ralratia.elements.zeppelinofcrystal", resourcesID},
            { "com.ralratia.elements.stackofgold", resourcesID},
            { "com.ralratia.elements.bagofgold", resourcesID},
            { "com.ralratia.elements.chestofgold", resourcesID},
            { "com.ralratia.elements.cartofgold", resourcesID},
            { "com.ralratia.elements.shipofgold", resourcesID},
            { "com.ralratia.elements.zeppelinofgold", resourcesID},

            { "com.ralratia.elements.airforce", promotionsID},
            { "com.ralratia.elements.alchemistswonder", promotionsID},
            { "com.ralratia.elements.archersfervor", promotionsID},
            { "com.ralratia.elements.archersguidance", promotionsID},
            { "com.ralratia.elements.crystaldesire", promotionsID},
            { "com.ralratia.elements.crystalmadness", promotionsID},
            { "com.ralratia.elements.crystalmess", promotionsID},
            { "com.ralratia.elements.crystalpower", promotionsID},
            { "com.ralratia.elements.earthgear", promotionsID},
            { "com.ralratia.elements.fieryset", promotionsID},
            { "com.ralratia.elements.goldfever", promotionsID},
            { "com.ralratia.elements.goldmountains", promotionsID},
            { "com.ralratia.elements.goldrush", promotionsID},
            { "com.ralratia.elements.knightsascension", promotionsID},
            { "com.ralratia.elements.knightsvigilance", promotionsID},
            { "com.ralratia.elements.knightsembrace", promotionsID},
            { "com.ralratia.elements.potionmaster", promotionsID},
            { "com.ralratia.elements.potionsthirst", promotionsID},
            { "com.ralratia.elements.riversofgold", promotionsID},
            { "com.ralratia.elements.warriorstenacity", promotionsID},
            { "com.ralratia.elements.warriorswrath", promotionsID},
            { "com.ralratia.elements.warriorscalling", promotionsID},
            { "com.ralratia.elements.wellbrewedelixirs", promotionsID},
            { "com.ralratia.elements.archerswish", promotionsID},
            { "com.ralratia.elements.summerpkg", promotionsID},
            { "com.ralratia.elements.magicset", promotionsID},
            { "com.ralratia.elements.wizardsmind", promotionsID},
            { "com.ralratia.elements.wizardspower", promotionsID},
            { "com.ralratia.elements.wizardsmiracles", promotionsID}
        };

        Debug.Log("IAP.requestProductData");
        // The same key array is passed for both product id arguments.
        IAP.requestProductData(new List<string>(ids.Keys).ToArray(), new List<string>(ids.Keys).ToArray(),
            delegate(List<IAPProduct> products)
            {
                if (products != null) Debug.Log("products count=" + products.Count);

                List<IAPProduct> resourceProducts = new List<IAPProduct>();
                List<IAPProduct> promotionProducts = new List<IAPProduct>();

                // A null product list still reaches both setters as empty lists, and UpdateIAP
                // still reports success.
                if (products != null)
                {
                    foreach (var product in products)
                    {
                        // Returned products whose id is not in the map are dropped.
                        if (ids.ContainsKey(product.productId))
                        {
                            if (ids[product.productId] == resourcesID)
                            {
                                resourceProducts.Add(product);
                            }
                            else
                            {
                                promotionProducts.Add(product);
                            }
                        }
                    }
                }

                ResourcesShopLoader.SetProductList(resourceProducts);
                PromotionManager.SetPromotions(promotionProducts);
                NetworkInitializer.UpdateIAP(success: true);
            });
    }
    /// <summary>
    /// Reports the failure so NetworkInitializer can go on without the store.
    /// </summary>
    private void BillingNotSupportedEvent(string error)
    {
        Debug.Log("billingNotSupportedEvent: " + error);
        NetworkInitializer.UpdateIAP(success: false);
    }

	// Update is called once per frame
	void Update () 
	{
		if (!NetworkInitializer.Initialized)
		{
			NetworkInitializer.Update();
			return;
		}
		
		// Only Initial is handled per frame. Later screen changes come from callbacks and button
		// handlers.
		switch (sceneState)
		{
		case State.Initial:
			// A hero may already be loaded, for example on return from another scene. Models and
			// equipment are then refreshed before the screen is chosen.
			if (AccountState.CurrentHero != null)
			{
				UpdateHeroData();
			}
			DecideSceneState();
			if (sceneState == State.ServerSelection)
			{
				HideLoading();
			}
			else
			{
				// Connecting begins in the UpdateConnection call below in this same frame.
				// DecideSceneState has already moved sceneState away from Initial, so this branch
				// runs only once.
				connectionState = ConnectionState.StartConnection;
			}
			break;
		}
		
		UpdateConnection();
	}
	
	/// <summary>
	/// Central screen switch. It activates only the GameObjects that belong to the new state, then
	/// updates the displayed hero. PickHero runs before UpdateLeaderInfo and MoveHeroToLocation
	/// because both of those act on heroObject.
	/// </summary>
	private void SetStateAndUpdateView(State newState)
	{
		Log.i("SetStateAndUpdateView " + newState + " NameChosen=" + AccountState.LocalSettings.NameChosen + " HeroTypeChosen=" + AccountState.LocalSettings.HeroTypeChosen);

		sceneState = newState;
		
		regionSelectMenu.gameObject.SetActive(sceneState == State.ServerSelection);
		loginSection.SetActive(sceneState == State.LoginMenu);
		enterNameScreen.SetActive(sceneState == State.ChangeName);
		partyHeroesBlock.SetActive(sceneState == State.ChangeName);
		selectHeroSection.gameObject.SetActive(sceneState == State.ChooseLeader);
		mainScreen.SetActive(sceneState == State.MainMenu || sceneState == State.SocialConnectMenu);
		socialConnectSection.gameObject.SetActive(sceneState == State.SocialConnectMenu);
		
		// Login and server screens reset the selection to HeroType.Any, so a later MainMenu visit
		// shows that type until hero data sets selectedType again.
		if (sceneState == State.LoginMenu || sceneState == State.ServerSelection)
		{
			selectedType = HeroType.Any; 
			PickHero(selectedType);
		}

		if (sceneState == State.MainMenu)
		{
			PickHero(selectedType);

			UpdateLeaderInfo();
			// Game Center authentication is tried only once, the first time the main menu shows.
			if (GameCenterHelper.IsTriedToAuthenticate == false)
			{
				GameCenterHelper.Authenticate();
			}
		}
        else
        {
            // Every screen other than the main menu closes any open popup, such as game info.
            PopUpController.ClosePopUp(false);
        }

		if (sceneState == State.ChangeName)
		{
			PickHero(HeroType.Any); // default
		}

		if (sceneState == State.ChooseLeader)
		{
			// Cancel is offered only if a leader type was already chosen, so a first-time player
			// must pick one.
			selectHeroSection.ShowCancelButton(AccountState.LocalSettings.HeroTypeChosen);
            ShowAlertCanIfUnlockCharacter();
			PickHero(selectedType);
			selectHeroSection.UpdateSelection();
			MoveHeroToLocation(heroCenterPosition);
		}

		if (sceneState == State.SocialConnectMenu)
		{
			socialConnectSection.UpdateInterface();
		}

        // True for both MainMenu and SocialConnectMenu.
        if (mainScreen.activeSelf)
        {
            UpdateSocialBonusSection();
        }
	}

    /// <summary>
    /// Shows an alert when Mage is still locked but qualifies for a free unlock at the lowest
    /// default hero level. It only informs the player; the unlock itself happens in OnUnlock.
    /// </summary>
    private void ShowAlertCanIfUnlockCharacter()
    {
        if (AccountState.HeroIsLocked(HeroType.Mage) && HeroHelper.CanBeUnlockedForFree(HeroType.Mage, AccountState.MinDefaultHeroesLevel))
        {
            DelegateButton.ButtonAction[] actions = {
                 new DelegateButton.ButtonAction(AlertManager.HideAlert),
            };

            AlertManager.ShowAlert(Language.Get("Screens:CharacterUnlocked.Confirm.Title"),
                Language.GetFormatted("Screens:CharacterUnlocked.Confirm.Message", HeroType.Mage.GameType()),
                actions, new[] { Language.Get("General.OK") });
        }
    }
	
	/// <summary>
	/// Checks run in priority order. For example, with a hero loaded, a name chosen and no type
	/// chosen, the result is ChooseLeader whatever the static state is. Main menu is chosen only
	/// when every check passes.
	/// </summary>
	private void DecideSceneState()
	{
		// choose initial state
		State resultState = State.MainMenu;
		
		if (AccountState.CurrentHero == null)
		{
			resultState = State.LoginMenu;
		}
		else if (!AccountState.LocalSettings.NameChosen)
		{
			resultState = State.ChangeName;	
		}
		else if (!AccountState.LocalSettings.HeroTypeChosen)
		{
			resultState = State.ChooseLeader;
		}
		else if (state == MainMenuState.ChooseLeader)
		{
			resultState = State.ChooseLeader;
		}
		
		SetStateAndUpdateView(resultState);
	}
	
	private void HideLoading()
	{
		AlertManager.HideLoadingAlert();
		HideScreenLoading();
	}
	
	/// <summary>
	/// Hides the scene loader only if scene loading has already finished.
	/// </summary>
	private void HideScreenLoading()
	{		
		SceneLoader.HideIfLoadingComplete();
	}
	
	private string GetDeviceID()
	{
		return NetworkInitializer.AndroidPushId;
	}
	
	/// <summary>
	/// The first switch only logs, and it skips the waiting states so they are not logged every
	/// frame.
	/// </summary>
	private void UpdateConnection()
	{
		switch (connectionState)
		{
		case ConnectionState.Idle:
		case ConnectionState.Disconnecting:
		case ConnectionState.ServerConnecting:
		case ConnectionState.JoiningRoom:
		case ConnectionState.RequestingUserInfo:
		case ConnectionState.RequestingAccountProgress:
		case ConnectionState.GettingFacebookFriends:
		case ConnectionState.UpdatingFacebookFriends:
			break;

		default:
			Log.i("connectionState=" + connectionState);
			break;
		}

		switch (connectionState)
		{
		case ConnectionState.Idle:
			break;

		// Moves to Disconnecting before calling Logout, so the next frame does not log out again.
		// OnDisconnectFromServer or the timeout brings the machine back to Idle.
		case ConnectionState.Logout:
			AlertManager.ShowLoadingAlert(new OnLoadingTimeoutDelegate(OnDisconnectTimeout));
			connectionState = ConnectionState.Disconnecting;
			connectSession.Logout(new ConnectSession.ServerDisconnectDelegate(OnDisconnectFromServer));
			break;
		
		case ConnectionState.StartConnection:
			AlertManager.ShowLoadingAlert(new OnLoadingTimeoutDelegate(OnConnectTimeout));
			// Already connected to Photon: login is skipped and the machine goes straight to the
			// room check.
			if (PhotonNetwork.connected)
			{
				// CustomLoginKind.Guest auth and not connect to server yet OR new login type, but PhotonNetwork is connected already
				connectionState = ConnectionState.CheckRoom;
			}
			else
			{
				// all finish - simple reconect
				connectionState = ConnectionState.ServerConnecting;
				// initialConnectTried is set in OnConnectToServer and in LoginWithType.
				if (initialConnectTried == false)
				{
					connectSession.AutoLogin(new ConnectSession.ServerConnectDelegate(OnConnectToServer));
				}
				else
				{
					connectSession.Login(new ConnectSession.ServerConnectDelegate(OnConnectToServer));
				}
			}
			break;
		
		case ConnectionState.ServerConnecting:
		case ConnectionState.JoiningRoom:
		case ConnectionState.RequestingUserInfo:
		case ConnectionState.RequestingAccountProgress:
        case ConnectionState.GettingFacebookFriends:
        case ConnectionState.UpdatingFacebookFriends:
			break;
		
		// Re-entered until the client is in the home room. With no room, one is created. In
		// another room, the client leaves it and OnConnectedToMaster returns here. In the home
		// room, user info is requested or the progress step starts directly.
		case ConnectionState.CheckRoom:
			if (PhotonNetwork.room == null)
			{
				connectionState = ConnectionState.JoiningRoom;
				HomeGameManager.CreateHomeRoom();
			}
			else if (!PhotonNetwork.room.name.Equals(HomeGameManager.HomeRoomName))
			{
				connectionState = ConnectionState.JoiningRoom;
				PhotonNetwork.LeaveRoom();
			}
			else if (AccountState.CurrentHero == null || CustomNetwork.IsRequestSent)
			{
				connectionState = ConnectionState.RequestingUserInfo;
				CustomNetwork.RequestUserInfo(Language.CurrentLanguage(), GetDeviceID(), string.Empty, AccountState.CurrentPlatform);
			}
			else
			{
				UpdateHeroData();
				connectionState = ConnectionState.RequestingAccountProgress;
				GetClientDataIfNeeded();				
			}
			break;
		
		// Both end states collapse to Idle on the next frame and reset the auth type to Normal.
		case ConnectionState.Ready:
		case ConnectionState.Failed:
			userAuthStateType = UserAuthStateType.Normal;
			connectionState = ConnectionState.Idle;
			break;
		}
	}

	/// <summary>
	/// The default code is used for an unexpected Photon disconnect.
	/// </summary>
	private void ShowReconnectAlert(int errorCode = -1004)
    {
        BaseGameManager.ShowReconnectAlert(
            errorCode,
            new DelegateButton.ButtonAction[] {
                Reconnect,
                CancelReconnect
            },
            new string[] {
                Language.Get("Errors:Connection.Button.Reconnect"),
                Language.Get("General.Cancel")
            }
        );
    }

	/// <summary>
	/// Clears the loading UI and restarts the whole pipeline from StartConnection on the next
	/// frame.
	/// </summary>
	private void Reconnect()
	{
		HideLoading();
		connectionState = ConnectionState.StartConnection;
	}

	/// <summary>
	/// The player gave up: the session is logged out, the state becomes Failed, and with no hero
	/// loaded DecideSceneState falls back to the login screen.
	/// </summary>
	private void CancelReconnect()
	{
		AlertManager.HideAlert();
		connectSession.Logout();
		connectionState = ConnectionState.Failed;
		DecideSceneState();
	}
	
	/// <summary>
	/// A connect timeout is reported through the normal result path with a fixed code.
	/// </summary>
	private void OnConnectTimeout()
	{
		OnConnectToServer(-1003);
	}
	
	private void OnConnectToServer(int errorCode)
	{
		Log.i("Connect To Server result: " + errorCode);

		// The first result in the process marks the initial try as done, so StartConnection uses
		// Login afterwards. A -1001 on that first try is passed on as -1002.
		if (!initialConnectTried)
		{
			initialConnectTried = true;
			if (errorCode == -1001)
			{
				errorCode = -1002;
			}
		}

		if (errorCode == 0)
		{
			connectionState = ConnectionState.CheckRoom;
		}
		else
		{
			OnConnectFail(errorCode);
		}
	}

	private void OnConnectFail(int errorCode)
	{
		HideLoading();

		bool showAlert = ConnectSession.ShouldShowAlert(errorCode);
		// Reconnect is offered only when a hero is already loaded and ConnectSession marks the
		// code as both worth an alert and reconnectable. Every other case logs out and sets
		// Failed.
		bool reconnect = (AccountState.CurrentHero != null && ConnectSession.IsReconnectableError(errorCode));

		if (showAlert && reconnect)
		{
            ShowReconnectAlert(errorCode);
		}
		else
		{
			connectSession.Logout();
			connectionState = ConnectionState.Failed;
			
			if (showAlert)
			{
				DelegateButton.ButtonAction onClick = null;
				// For these codes the error dialog's button either quits the app or calls
				// ConnectSession.OnVersionResponse. Other codes pass null as the click action.
				if (errorCode == -1005 || errorCode == 32715)
				{
					onClick = () => { Application.Quit(); };
				}
				else if (errorCode == 32722 || errorCode == 32721)
				{
					onClick = ConnectSession.OnVersionResponse;
				}
				ConnectSession.ShowConnectErrorMessage(errorCode, onClick);
			}
			
			DecideSceneState();
		}
	}
	
	private void OnDisconnectTimeout()
	{
		OnDisconnectFromServer();
	}
	
	/// <summary>
	/// Also used by the disconnect timeout, so the menu returns to Idle even if Logout never calls
	/// back.
	/// </summary>
	private void OnDisconnectFromServer()
	{
		HideLoading();
		connectionState = ConnectionState.Idle;
		DecideSceneState();
	}

	/// <summary>
	/// Photon callback after LeaveRoom. Going back to CheckRoom lets the home room be created.
	/// </summary>
	private void OnConnectedToMaster()
	{
		if (connectionState == ConnectionState.JoiningRoom)
		{
			connectionState = ConnectionState.CheckRoom;
		}
	}
	
	/// <summary>
	/// Photon callback. It ignores drops during ServerConnecting and after credentials are cleared.
	/// Otherwise it either reconnects silently or asks the player.
	/// </summary>
	private void OnDisconnectedFromPhoton()
	{
		if (connectionState == ConnectionState.ServerConnecting)
		{
			// handled in CheckAuthentication
			return;
		}

		if (CredentialsManager.Instance.ActiveCredentials == null)
		{
			return; // exit connection by user
		}
		
		if (forcedReconnect)
		{
			forcedReconnect = false;
			Reconnect();
		}
		else
		{
			HideLoading();
			ShowReconnectAlert(-1004);
		}
	}
	
	/// <summary>
	/// Photon callback. It flags the disconnect that follows for a silent reconnect.
	/// </summary>
	private void OnPhotonSecretExpired(OperationResponse operationResponse)
	{
		if (connectionState == ConnectionState.ServerConnecting)
		{
			// handled in CheckAuthentication
			return;
		}
		
		forcedReconnect = true;
	}
	
	private void OnCustomAuthenticationFailed(OperationResponse operationResponse)
	{
		if (connectionState == ConnectionState.ServerConnecting)
		{
			// handled in CheckAuthentication
			return;
		}
		
		// Only this return code leads to a silent reconnect. Other auth failures end in the
		// reconnect alert when the disconnect arrives.
		if (operationResponse.ReturnCode == 32755)
		{
			forcedReconnect = true;
		}
	}

	/// <summary>
	/// Retries creating the home room on every failure, with no limit.
	/// </summary>
	private void OnPhotonCreateRoomFailed()
	{
		Log.e("Failed to create room.");
		HomeGameManager.CreateHomeRoom();
	}
	
	/// <summary>
	/// Goes back to CheckRoom so the joined room's name is checked against the home room.
	/// </summary>
	private void OnJoinedRoom()
	{
		Log.i("Private room created: " + PhotonNetwork.room.name);
		if (connectionState == ConnectionState.JoiningRoom)
		{
			connectionState = ConnectionState.CheckRoom;
		}
	}
	
	/// <summary>
	/// May also arrive outside the connect flow. In that case only the hero data is refreshed and
	/// the connection state is left alone.
	/// </summary>
	void OnUserInfoHandler(OperationResponse response)
	{
		if (AccountState.CurrentHero != null)
		{
			UpdateHeroData();
		}
		
		if (connectionState == ConnectionState.RequestingUserInfo)
		{
			if (response.ReturnCode != 0)
			{
				OnConnectFail(response.ReturnCode);
			}
			else
			{
				connectionState = ConnectionState.RequestingAccountProgress;
				GetClientDataIfNeeded();
			}
		}
	}

	/// <summary>
	/// One-shot handler: it unsubscribes itself before finishing the sync.
	/// </summary>
	void OnSyncStorageHandler(OperationResponse response)
	{
		CustomNetwork.onSyncStorageHandler -= OnSyncStorageHandler;
		FinishSyncServer();
	}

	/// <summary>
	/// Rebuilds hero models, then shows a hero suited to the screen: Any on the name screen, a
	/// refreshed grid on the leader screen, and otherwise the current hero with animation and
	/// leader info.
	/// </summary>
	private void UpdateHeroData()
	{
		UpdateEquipment();
		
		// selectedType follows the server's hero only once a type was chosen. Before that the
		// player's own pick is kept.
		if (AccountState.LocalSettings.HeroTypeChosen)
		{
			selectedType = AccountState.CurrentHero.Type;
		}
		
		if (sceneState == State.ChangeName)
		{
			PickHero(HeroType.Any);
		}
		else if (sceneState == State.ChooseLeader)
		{
			selectHeroSection.UpdateSelection();
		}
		else
		{
			PickHero(selectedType);
			StartSelectionAnimation();
			UpdateLeaderInfo();
		}
	}

	/// <summary>
	/// True after a non-Normal auth or a user change. Progress is then loaded from the server
	/// instead of from local data.
	/// </summary>
	public static bool NeedLocalDataUpdate {
		get {
			bool needUpdateFromNetwork = (userAuthStateType != UserAuthStateType.Normal);
			bool isUserChanged = AccountState.LocalSettings.IsUserChanged;

			return needUpdateFromNetwork || isUserChanged;
		}
	}

	private void GetClientDataIfNeeded()
	{
	    if (NeedLocalDataUpdate) {
            AccountState.Progress.UpdateFromServer(OnGetClientDataHandler);
		} else {
			OnGetClientDataHandler(null);
		}

		// Cleared right after the request is started, so a later reconnect with the same user
		// takes the local path.
		AccountState.LocalSettings.IsUserChanged = false;
	}

	/// <summary>
	/// Acts only while still in RequestingAccountProgress and ignores late calls. Friends are
	/// fetched for a Facebook login whose progress has not yet requested them; every other case
	/// finishes the connection here.
	/// </summary>
	private void FinishSyncServer()
	{
		if (connectionState == ConnectionState.RequestingAccountProgress)
		{
			if (AccountState.Progress.FacebookFriendsRequested == false &&
				CredentialsManager.Instance.ActiveCredentials != null &&
				CredentialsManager.Instance.ActiveCredentials.LoginType == LoginInfoKind.Facebook)
			{
				connectionState = ConnectionState.GettingFacebookFriends;
				CredentialsFB credentialsFB = (CredentialsFB)CredentialsManager.Instance.GetCredentials( LoginInfoKind.Facebook );
				credentialsFB.GetFriendsInGame(OnFBGetFriendsInGame);
			}
			else
			{
				OnConnectSuccess();
			}
		}
	}

	/// <summary>
	/// The response is not read; local data is marked synced either way. If the account's storage
	/// version is newer than the local Storage.Version, a storage sync runs before finishing.
	/// </summary>
	void OnGetClientDataHandler(OperationResponse response)
	{
		AccountState.Progress.MarkLocalDataSynced();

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

    void OnFBGetFriendsInGame(List<String> friendsInGame, string error)
    {
        Log.w("Delegate return {0}, {1}.", friendsInGame, error);

        // A failed friend fetch does not block login: the connection completes and the bonus alert
        // is still allowed.
        if (error != null)
        {
            OnConnectSuccess(canShowAlert:true);
        }
        else
        {
            connectionState = ConnectionState.UpdatingFacebookFriends;
            CustomNetwork.RequestUpdateFBFriends(friendsInGame);
        }
    }

    void OnFBFriendsUpdated(OperationResponse response)
    {
        Log.w("OnFBFriendsUpdated return {0}, {1}.", connectionState, response == null ? "null" : response.ReturnCode.ToString());
        if (connectionState != ConnectionState.UpdatingFacebookFriends)
        {
            return;
        }

        // A null response counts as success. On an error the bonus alert is suppressed and the
        // server error is shown instead.
        bool isError = response != null && response.ReturnCode != 0;
        OnConnectSuccess(canShowAlert: !isError);
        if (isError)
        {
            ConnectSession.ShowConnectErrorMessage(response.ReturnCode);
        }
    }

	/// <summary>
	/// Sets Ready, which UpdateConnection turns into Idle on the next frame. The screen is
	/// re-decided only from the login menu; other screens were already chosen.
	/// </summary>
	void OnConnectSuccess(bool canShowAlert = true)
	{
		connectionState = ConnectionState.Ready;
		AccountState.LocalSettings.LoggedInOnce = true;

		HideLoading();

        // The social bonus alert shows only for a new user who received the bonus, and only when
        // the caller allows alerts.
        if (userAuthStateType == UserAuthStateType.NewUser && CredentialsManager.Instance.SocialBonusReceived && canShowAlert)
        {
            CredentialsManager.ShowConnectBonusAlert(LoginInfoKind.Facebook);
        }

		if (sceneState == State.LoginMenu)
		{
			DecideSceneState();
		}
	}

	/// <summary>
	/// Unity callback. While a social login waits for its external callback, Photon's message queue
	/// is paused and resumed instead of disconnecting.
	/// </summary>
	private void OnApplicationPause(bool sleep)
	{
		Log.i("Application pause: " + sleep + ", WaitingForSocialCallback(from outside, social network)=" + CredentialsManager.Instance.WaitingForSocialCallback);

		if (connectionState == ConnectionState.Disconnecting)
		{
			// do nothig, do not restart connection
			return;
		}
		
		if (CredentialsManager.Instance.WaitingForSocialCallback)
		{
			PhotonNetwork.isMessageQueueRunning = !sleep;
		}
		else
		{
			// Otherwise a live connection is dropped on both sleep and wake with forcedReconnect
			// set, so OnDisconnectedFromPhoton reconnects without an alert.
			if (sleep)
			{
				if (PhotonNetwork.connected)
				{
					Log.i("Start disconnect on sleep.");
					forcedReconnect = true;
					PhotonNetwork.Disconnect();
				}
			}
			else
			{
				if (PhotonNetwork.connected)
				{
					Log.i("Disconnect on wake up.");
					forcedReconnect = true;
					PhotonNetwork.Disconnect();
				}

				TimeScaleManager.Pause(false);
				TimeScaleManager.SetScale(1.0f);
				TimeScaleManager.Mode = TimeScaleManager.TimeMode.Normal;
			}
		}
	}
	
	public void OnServerSelect()
	{
		DecideSceneState();
	}
	
	/// <summary>
	/// Called by the login UI. It marks the initial try as done so StartConnection uses Login
	/// rather than AutoLogin.
	/// </summary>
	public void LoginWithType(LoginInfoKind loginInfoKind)
	{
		CredentialsManager.Instance.SetActiveCredentials(loginInfoKind);
		initialConnectTried = true;
		connectionState = ConnectionState.StartConnection;
	}
	
	/// <summary>
	/// Checks the name locally and shows the matching reason; only a valid name is sent. For a
	/// Length error, the message is formatted with 3 and 12.
	/// </summary>
	private void OnCreateClick()
	{
		UserHelper.ErrorCode error = UserHelper.IsValidUsername(heroNameInput.text);
		if (error != UserHelper.ErrorCode.Valid)
		{
			string errorText = string.Empty;
			switch (error)
			{
				case UserHelper.ErrorCode.Format:
					errorText = Language.Get("MainMenu.Alert.Nickname.Format");
					break;
				case UserHelper.ErrorCode.Reserved:
				case UserHelper.ErrorCode.Banned:
					errorText = Language.Get("MainMenu.Alert.Nickname.NotAllowed");
					break;
				case UserHelper.ErrorCode.Length:
					errorText = Language.GetFormatted("MainMenu.Alert.Nickname.Length", 3, 12);
					break;
			}
			AlertManager.ShowAlert(Language.Get("MainMenu.Alert.Nickname.title"), errorText);
			return;
		}

		CustomNetwork.RequestChangeName(heroNameInput.text);
		AlertManager.ShowLoadingAlert();
	}
	
	/// <summary>
	/// A non-zero code shows the name-in-use alert and keeps the name screen open.
	/// </summary>
	void OnChangeNameHandler(OperationResponse response)
	{		
		HideLoading();
		if (response.ReturnCode != 0)
		{
			AlertManager.ShowAlert(Language.Get("MainMenu.Alert.Nickname.title"), Language.Get("MainMenu.Alert.Nickname.Used"));
		}
		else
		{
			AccountState.PartyName = heroNameInput.text;

			PhotonNetwork.playerName = AccountState.PartyName;
			AccountState.LocalSettings.NameChosen = true;
			// The device-level user name is updated only when this account is the device's user.
			if (AccountState.LocalSettings.DeviceUserId == AccountState.Id)
			{
				AccountState.LocalSettings.DeviceUserName = AccountState.PartyName;
			}
			Statistics.AddRegistrationEvent(CredentialsManager.Instance.ActiveCredentials.LoginType);
			Statistics.AddFlurryEvent("Registration", "LoginType",
				CredentialsManager.Instance.ActiveCredentials.LoginType.ToString());
		
			DecideSceneState();
		}
	}

    /// <summary>
    /// Refreshes the selection section's item levels, interface and hero block after the hero list
    /// changes.
    /// </summary>
    private void UpdateUnlockHero(HeroType heroType)
    {
        selectHeroSection.UpdateItemsLevel();
        selectHeroSection.UpdateInterface();
		selectHeroSection.UpdateHeroBlock();
    }

    void ResourceShopClosed()
    {
        UIManager.Instance.HideHud();
    }

    /// <summary>
    /// Locked heroes only. A free unlock sends the request at once. Otherwise CheckPrice decides
    /// whether a confirm dialog appears, and its OK button sends the request. The handler is
    /// subscribed just before each request and unsubscribes itself.
    /// </summary>
    public void OnUnlock(HeroType currentSelectedType)
    {
        if (!AccountState.HeroIsLocked(currentSelectedType))
        {
            return;
        }

        unlockType = currentSelectedType;

        if (HeroHelper.CanBeUnlockedForFree(currentSelectedType, AccountState.MinDefaultHeroesLevel))
        {
            Log.i("Hero {0} be unlocked for free ", currentSelectedType.ToString());
            CustomNetwork.onUnlockHeroHandler += OnUnlockHeroHandler;
            CustomNetwork.RequestUnlockHero(currentSelectedType);
            return;
        }

        //check cost
        if (AlertManager.CheckPrice(AccountState.Funds, HeroHelper.GetHeroPriceUnlock(currentSelectedType), ResourceShopClosed))
        {
            DelegateButton.ButtonAction okAction = () =>
                {
                    AlertManager.HideAlert();
                    Log.i("Hero {0} be unlocked for {1} money ", currentSelectedType.ToString(), AccountState.Funds.ToString());
                    CustomNetwork.onUnlockHeroHandler += OnUnlockHeroHandler;
                    CustomNetwork.RequestUnlockHero(currentSelectedType);
                };
            DelegateButton.ButtonAction cancelAction = () =>
                {
                    AlertManager.HideAlert();
                };

            DelegateButton.ButtonAction[] actions = {
                 okAction,
                 cancelAction
            };

            AlertManager.ShowAlert(
                    Language.Get("Hero:Confirm.Unlock.Title")
                    , Language.GetFormatted("Hero:Confirm.Unlock.Message",
                          currentSelectedType.GameType(),
                          HeroHelper.GetHeroPriceUnlock(currentSelectedType).ToPriceStr())
                , actions, new[] { Language.Get("General:General.OK"), Language.Get("General:General.Cancel") });
        }
    }

    /// <summary>
    /// Finishes the selection without marking a type as chosen.
    /// </summary>
    public void OnHeroSelectionCancel(HeroType currentSelectedType)
    {
        OnHeroSelectionComplete(typeChanged:false);
    }

	/// <summary>
	/// In ChooseLeader mode the scene loader is shown, because completion loads the home scene.
	/// Otherwise a loading alert covers the wait.
	/// </summary>
	public void OnHeroSelectionConfirm(HeroType currentSelectedType)
	{
		selectedType = currentSelectedType;

		long heroId = AccountState.GetHeroIdByType(selectedType);
		CustomNetwork.RequestChangeHero(heroId);
		if (state == MainMenuState.ChooseLeader)
		{
			SceneLoader.Show();
		}
		else
		{
			AlertManager.ShowLoadingAlert();
		}
	}
	
	/// <summary>
	/// On failure the selection still completes, but as unchanged.
	/// </summary>
	void OnChangeHeroHandler(OperationResponse response)
	{
		if (response.ReturnCode != 0)
		{
			Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Change leader failed with code {0}.", new object[] { response.ReturnCode });
			SceneLoader.HideIfLoadingComplete();
			OnHeroSelectionComplete(false);
		}
		else
		{
			AccountState.UpdateReceivedHeroes(response);
			long heroId = AccountState.GetHeroIdByType(selectedType);
			AccountState.SetLeader(heroId);
			Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Change leader to {0} with party member1 {1} and party member2 {2}.",
				new object[] { heroId, AccountState.CurrentHero.Party[0].Id, AccountState.CurrentHero.Party[1].Id });

			OnHeroSelectionComplete(true);
		}
	}

	void OnUnlockHeroHandler(OperationResponse response)
	{
        CustomNetwork.onUnlockHeroHandler -= OnUnlockHeroHandler;
        if (response.ReturnCode != 0)
		{
			Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Unlock hero {0} failed with code {1}.", new object[] { unlockType, response.ReturnCode });
			SceneLoader.HideIfLoadingComplete();
		}
		else
		{
			AccountState.UpdateReceivedHeroes(response);
            UpdateUnlockHero(unlockType);

            DelegateButton.ButtonAction[] actions = {
                 new DelegateButton.ButtonAction(AlertManager.HideAlert),
            };

            AlertManager.ShowAlert(Language.Get("Screens:CompleteUnlockedMage.Confirm.Title"),
                Language.Get("Screens:CompleteUnlockedMage.Confirm.Message"),
                actions, new []{ Language.Get("General.OK") });

			Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Unlock hero {0}.",
				new object[] { unlockType });
		}
	}

	/// <summary>
	/// In ChooseLeader mode the home scene loads whatever the outcome, and leaderChanged records
	/// whether it succeeded. Otherwise the menu returns to the decided screen.
	/// </summary>
	private void OnHeroSelectionComplete(bool typeChanged)
	{
		if (typeChanged)
		{
			AccountState.LocalSettings.HeroTypeChosen = true;
		}

		if (state == MainMenuState.ChooseLeader)
		{
			leaderChanged = typeChanged;
			OnPlayClick();
		}
		else
		{
			HideLoading();
			DecideSceneState();
		}		
	}
	
	/// <summary>
	/// HeroRotate is toggled only when the object actually changes, so re-picking the same hero
	/// does nothing. The old model is disabled before the new one is enabled.
	/// </summary>
	void PickHero(HeroType type)
	{
        GameObject oldHeroObject = heroObject;

        heroObject = type.GameObject();

        if (oldHeroObject != heroObject)
        {
            if (oldHeroObject != null)
            {
                oldHeroObject.GetComponent<HeroRotate>().SetAvailable(false);
            }
            if (heroObject != null)
            {
                heroObject.GetComponent<HeroRotate>().SetAvailable(true);
            }
        }
	}
	
	/// <summary>
	/// UI callback: shows the picked hero, starts its idle sequence and moves it to the center
	/// spot.
	/// </summary>
	public void OnPickHero(HeroType type)
	{
		PickHero(type);
		StartSelectionAnimation();
		MoveHeroToLocation(heroCenterPosition);
	}


	/// <summary>
	/// Returns early when the hero is the same one as on the previous call. Otherwise it plays
	/// idleUI, queues the unit's normal idle after idleUI's duration, and schedules itself again.
	/// </summary>
	private void StartSelectionAnimation()
	{
		if (heroObject == null) return;
		
		// Start idle animation only if wasn't start before
		if (prevSelectHero == null)
		{
			prevSelectHero = heroObject;
		}
		else if ( prevSelectHero == heroObject)
		{
			return;
		}

		prevSelectHero = heroObject;

		SelectHeroAnimator animationComponent = heroObject.GetComponent<SelectHeroAnimator>();
		if (animationComponent == null) return;
		
		BaseUnitAnimationRunner animRun = animationComponent.animationRunner;
		if (animRun == null) return;

		// Cancels any queued delayed play before starting the new sequence.
		animRun.InterruptDelaingPlay();

		if (animRun.HasAnimation("idleUI"))
		{
			animRun.Play("idleUI");
			animRun.Play(animRun.idleAnimationName, animRun.AnimationDuration("idleUI"));
		}
		else
		{
			return;
		}

		// play additional idleUI animation based on period
		const float idleAnimStartDelay = 15.0f;
		// Cancelling first keeps at most one pending call. The next one comes after idleUI's
		// duration plus 15 seconds.
		CancelInvoke("StartSelectionAnimation");
		Invoke("StartSelectionAnimation", animRun.AnimationDuration("idleUI") + idleAnimStartDelay);
	}
	
	public void OnConnectSectionClose()
	{
		SetStateAndUpdateView(State.MainMenu);
	}
	
	public void ShowChooseLeader()
	{
		SetStateAndUpdateView(State.ChooseLeader);
	}

	void OnChangeClick()
	{
        SetStateAndUpdateView(State.ChooseLeader);
	}
	
	void OnPlayClick()
	{
        SceneLoader.LoadScene("HomeScene", true);
	}

    void OnSocialConnectClick()
    {
        SetStateAndUpdateView(State.SocialConnectMenu);
    }
	
	void OnLogoutClick()
	{
		connectionState = ConnectionState.Logout;
	}
	
	void OnGameInfoClick()
	{
        PopUpController.OpenPopUp(Popups.GameInfo, false, "GUI", false);
        UIManager.Instance.HideHud();
	}

	void HideGameInfo()
    {
        PopUpController.ClosePopUp(false);
	}

    private void InitSocialBonusSection()
    {
        socialBonusLabel.text = Language.GetFormatted("MainMenu.Connect.BonusHint", SocialHelper.SocialConnectFunds().ToPriceStr());
        socialBonusSectionButtonsDefaultPos = socialBonusButtons.transform.localPosition;
        socialBonusSectionLabelDefaultPos = socialBonusLabel.transform.localPosition;
    }

    /// <summary>
    /// Copies the bonus flag into progress and syncs it, hides the hint once the bonus is received,
    /// then shifts label and buttons together. Example: a label 200 wide gives offset.x = -100 - 6
    /// = -106; with the label hidden the offset is zero.
    /// </summary>
    public void UpdateSocialBonusSection()
    {
        AccountState.Progress.SocialConnectBonusReceived = CredentialsManager.Instance.SocialBonusReceived;
        AccountState.Progress.SynchronizeWithServer();

        bool labelActive = !AccountState.Progress.SocialConnectBonusReceived;
        socialBonusLabel.gameObject.SetActive(labelActive);

        // we remove label when hidden so buttons would be centered
        Vector3 offset = new Vector3(0f, 0f, 0f);
        if (labelActive)
        {
            offset.x = -(socialBonusLabel.label1.relativeSize * socialBonusLabel.label1.font.size).x / 2f - SOCIAL_BONUS_X_GAP/2f;
        }
        socialBonusButtons.transform.localPosition = socialBonusSectionButtonsDefaultPos + offset;
        socialBonusLabel.transform.localPosition = socialBonusSectionLabelDefaultPos + offset;
    }
	
	private void UpdateLeaderInfo()
	{
		heroNameLabel.text = AccountState.PartyName;
		heroLevelLabel.text = AccountState.CurrentHero.Type.NameColored() + " - " + Language.Get("General.Level") + " " + AccountState.CurrentHeroLevel;
		MoveHeroToLocation(heroLeftPosition);
	}

	/// <summary>
	/// Tweens the hero's position and rotation to the target over half a second.
	/// </summary>
	private void MoveHeroToLocation(Transform transform)
	{
        if (heroObject == null)
        {
            return;
        }

        iTween.MoveTo(heroObject, transform.position, 0.5f);
        iTween.RotateTo(heroObject, transform.rotation.eulerAngles, 0.5f);
	}
	
	/// <summary>
	/// Every unit is deactivated and reset to the local origin, so heroObject and prevSelectHero
	/// are cleared and the next PickHero sees no previous model. Units with no hero view skip level
	/// and equipment but are still hidden.
	/// </summary>
	private void UpdateEquipment() {
        heroObject = null;
        prevSelectHero = null;
		foreach (BaseUnit unit in units) {
			HeroView heroView = AccountState.GetHeroViewByType(unit.GetHeroType());
			if (heroView != null) {
				unit.SetLevel(heroView.Level);
				unit.UnequipWings(true, true);
				Inventory.UpdateEquipment(heroView.HeroInventory, unit, false);
            }
            unit.gameObject.SetActive(false);
			unit.transform.localPosition = Vector3.zero;
		}
		
		selectHeroSection.UpdateItemsLevel();
		selectHeroSection.UpdateHeroBlock();
	}

    /// <summary>
    /// The selection section gets the first chance to handle escape, by cancelling. An open social
    /// section closes back to the main menu. Otherwise a quit confirmation appears.
    /// </summary>
    private void OnEscapeActions()
    {
        if (selectHeroSection.gameObject.activeSelf)
        {
            if (selectHeroSection.CancelSelection())
            {
                return;
            }
        }

        if (socialConnectSection.gameObject.activeSelf)
        {
            OnConnectSectionClose();
        }
        else
        {
            // Shared prefix for the exit dialog's localization keys.
            string key = "CloseApplication.";
            AlertManager.ShowAlert(Language.Get(key + "Title"), Language.Get(key + "Message"),
                new DelegateButton.ButtonAction[] { ExitGame, AlertManager.HideAlert },
                new string[] { Language.Get("General.Yes"), Language.Get("General.Cancel") }
                , OnClickSound.SoundType.Click);
        }
    }

    private void ExitGame()
    {
        Application.Quit();
    }
}
