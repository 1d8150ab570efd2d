/*
 * Keeps the client in a Photon room that matches the current scene and runs scene work once that
 * room is ready. Reconnect starts a connection or a room choice. When Photon reports the master
 * connection, OnConnectedToMaster creates, joins or randomly joins a room as RoomName dictates. A
 * joined room leads to a user-info request; its response, through the handler hooked in Awake, may
 * sync progress and then ends in SuccessfullyConnected. The state field, the action stored by
 * Execute and the leave callback tie these async steps together, while disconnects are retried a
 * few times or replay a stored authentication failure.
 */
using System;
using UnityEngine;
using ExitGames.Client.Photon;
using Epic.DataCommon;
using Epic.DataCommon.Types;

public class Connection : MonoBehaviour
{
	/// <summary>
	/// Reconnect attempts allowed for consecutive disconnects; OnConnectedToMaster resets the
	/// count, so the fourth disconnect in a row without reaching master stops retrying.
	/// </summary>
	private const int COUNT_TRY_CONNECTION = 3;
	/// <summary>
	/// Return code of a failed random join that makes the client choose a castle floor before
	/// falling back to creating a room.
	/// </summary>
	private const short NoRandomMatchFoundErrorCode = 32736;
	private const MatchmakingMode RecommendedFloorMatching = (MatchmakingMode)3;
	/// <summary>
	/// Set by the first Connection to Awake; every static member dereferences it, so that Awake
	/// must have run first.
	/// </summary>
	private static Connection instance;
    /// <summary>
    /// Static, so it outlives Connection instances; once set, later joins skip the user-info
    /// request until HandleFailedResponse clears it.
    /// </summary>
    private static bool isUserInfoReceived = false;

    /// <summary>
    /// Connection required - если false то коннекшн соединяеться, но отъединяться не будет
    /// Переходы между сценами будут через Execute
    /// </summary>
    private bool isConnectionRequired = true;
    
    //внешний слушатель состояния коннекшена
    private IConnectionListener connectionListener;

    private int currentTryConnection;
	/// <summary>
	/// Normal lets OnConnectedToMaster pick and join a room; StayOnMaster, set by a leave, keeps
	/// the client on master until Reconnect resets it to Normal.
	/// </summary>
	private State state;
    /// <summary>
    /// Authentication failure kept until the following disconnect, where HandleFailedResponse acts
    /// on it; reaching master discards it.
    /// </summary>
    private OperationResponse storedAuthenticationFailedResponse = null;
    private Action onLeaveRoom;

    /// <summary>
    /// At most one action waits for a room; SuccessfullyConnected runs it and clears it.
    /// </summary>
    private Action pendingAction;

	private void Awake()
	{
		// A later Connection leaves instance untouched and does not subscribe, so user-info
		// responses reach only the first one.
		if (instance == null)
		{
			instance = this;

			CustomNetwork.onUserInfoHandler += OnUserInfoHandler;
		}
	}

    void Start()
    {
        ConnectToRoom();
    }

    void OnApplicationPause(bool paused)
    {
        Log.i("[CON] OnApplicationPause. Is pause {0}, message queue {1}.", paused, PhotonNetwork.isMessageQueueRunning);

        //Ignore force pause/unpause from leave room
        if (!PhotonNetwork.isMessageQueueRunning) return;
    }
	
	public static bool IsConnectionRequired
	{
        get
        {
            return instance.isConnectionRequired;
        }
        set
        {
            // Reconnects only on a false-to-true change; setting false does not disconnect, it
            // makes Reconnect and the disconnect handler do nothing.
            bool wasRequired = instance.isConnectionRequired;
            instance.isConnectionRequired = value;

            // нужно переподключится к комнате
            if (value == true && wasRequired == false)
                ConnectToRoom();
        }
    }

    //--------ConnectionManager-------------------------
    public static void SetListener(IConnectionListener connectionListener)
    {
        instance.connectionListener = connectionListener;
    }
    //--------ConnectionManager-------------------------

    //--------ConnectionLidt-----------------
    public static void LeaveRooom(Action onLeaveRoom)
    {
        instance.DoLeaveRooom(onLeaveRoom);
    }

    private void DoLeaveRooom(Action onLeaveRoom)
    {
        // Stops OnConnectedToMaster from joining another room once the client falls back to
        // master.
        state = State.StayOnMaster;
        // If another leave arrives before OnLeftRoom, its callback replaces the stored one.
        this.onLeaveRoom = onLeaveRoom;

        // Nothing to leave, so the callback runs at once instead of waiting for OnLeftRoom.
        if (!PhotonNetwork.connected || PhotonNetwork.room == null)
        {
            Log.i("[CON] LeaveRoom. Already not in room in scene {0}.", Application.loadedLevelName);
            CallLeftRoomCallback();
            return;
        }

        Log.i("[CON] LeaveRoom. Leaving {0}, scene {1}.", PhotonNetwork.room.name, Application.loadedLevelName);
        PhotonNetwork.LeaveRoom();
    }

    /// <summary>
    /// Photon callback after LeaveRoom completes; hands control to the stored callback.
    /// </summary>
    private void OnLeftRoom()
    {
        Log.i("[CON] OnLeftRoom. {0}.", PhotonNetwork.connectionStateDetailed);
        CallLeftRoomCallback();
    }

    private void CallLeftRoomCallback()
    {
        // Each stored callback runs once; clearing it keeps a later OnLeftRoom from running it
        // again.
        if (onLeaveRoom != null)
        {
            onLeaveRoom();
            onLeaveRoom = null;
        }
    }
    //--------ConnectionLidt-----------------

    //--------CredentialsLid-----------------
    public static void Login(bool autoLogin=false)
    {
        Log.i("[con]Login : auto " + autoLogin);

        // Falls back to guest credentials when none are active, so a login can still proceed.
        if (CredentialsManager.Instance.ActiveCredentials == null)
        {
            CredentialsManager.Instance.SetActiveCredentials(LoginInfoKind.Guest);
        }

        ICredentials Credentials = CredentialsManager.Instance.ActiveCredentials;

        if (Credentials != null)
        {

            // A true autoLogin calls Login and a false one calls LoginSilent; either way the
            // result arrives in OnLogin_ServerConnection.
            if (autoLogin)
            {
                Credentials.Login(OnLogin_ServerConnection);
            }
            else
            {
                Credentials.LoginSilent(OnLogin_ServerConnection);
            }
        }
        else
        {
            Log.e("[con]Failed Login ");
        }

    }

    // вызывается при запросе на вход в одну комнату из другой
    public static void Logout()
    {
        if (AccountState.CurrentHero != null)
        {
            Logger.WriteInfo(LevelType.AUTH, LogOperation.NONE, "Logout user {0}.", AccountState.CurrentHero.AccountId);
        }

        AccountState.OnLogout();

        //Можно отменить* вход в текущую комнату,например через выход из истории chat-а
        CredentialsManager.Instance.ResetState();
		
        PhotonNetwork.Disconnect();
    }

    private static void OnLogin_ServerConnection(ICredentials credentials)
    {
        if (credentials.IsLoggedIn)
        {
            // Created on demand; the credentials' auth data, as a string, becomes the parameters
            // Photon uses for custom authentication.
            if (PhotonNetwork.AuthValues == null)
                PhotonNetwork.AuthValues = new AuthenticationValues();
            PhotonNetwork.AuthValues.AuthParameters = credentials.AuthData.ToString();
        }
        else
        {
            // A failed login leaves AuthValues as they were.
            Log.i("[con]Failed to connect to social network ");
        }
    }

    //--------CredentialsLid-----------------


    // Чтобы соблюдать последовательность необходимо 
    // закомментить все обращения в сцену и проверять тут как необходимо
    public static void Execute(Action action)
    {
        // Runs at once only when already in a room; otherwise the action waits for
        // SuccessfullyConnected.
        if (PhotonNetwork.connected && PhotonNetwork.room != null)
        {
            action();
        }
        else
        {
            // A second action arriving while one is pending is logged and dropped, and the first
            // one is kept.
            if (instance.pendingAction != null)
            {
                Log.e("[CON] Pending action aready exists. Stored {0}, current {1}.", instance.pendingAction, action);
            }
            else
            {
                Log.i("[CON] Storing pending action {0}.", action);
                instance.pendingAction = action;
            }
        }
    }

	private void SuccessfullyConnected()
	{    
        Log.i("[CON] Successfully connected, pending action {0}.", pendingAction);
        // With no pending action the loading UI is hidden here; otherwise the loading alert stays
        // up and the pending action runs instead.
        if (pendingAction == null)
        {
            AlertManager.HideLoadingAlert();
            SceneLoader.HideIfLoadingComplete();
		}
		else
		{
            pendingAction();
            pendingAction = null;
		}

        // The listener is notified after either branch, so it follows any pending action.
        if (connectionListener != null)
            connectionListener.OnConnected();
	}

    private string GetDeviceID()
    {
        return NetworkInitializer.AndroidPushId;
    }

	//Once connected we need to request a username for the current device.
	private void RequestUserInfo()
	{
        Log.i("[CON] RequestUserInfo. Already received {0}.", isUserInfoReceived);

		//We don't need to request user info if already done in this session.
		if (isUserInfoReceived)
		{
			SuccessfullyConnected();
		}
		else
		{
            CustomNetwork.RequestUserInfo(Language.CurrentLanguage(), GetDeviceID(), 
                string.Empty,
                AccountState.CurrentPlatform);
		}
	} 

    /// <summary>
    /// Any value other than Normal makes OnUserInfoHandler fetch progress from the server before
    /// the connection counts as done.
    /// </summary>
    public static Epic.DataCommon.Types.UserAuthStateType userAuthStateType = UserAuthStateType.Normal;
	
    //устанавливаем текущего героя через OnUserInfoHandler - OperationCode:  OperationCode.USER_INFO, 
    private void OnUserInfoHandler(OperationResponse response)
    {
		Log.i("[CON] OnUserInfoHandler. Response code {0}.", response.ReturnCode);
		// Set even on an error return, so the request is not repeated on the next join unless
		// HandleFailedResponse clears the flag.
		isUserInfoReceived = true;
		if (response.ReturnCode == (short)CustomOperationCode.ERR_OK)
		{
            // Progress is refreshed when the auth state is not Normal or the local user changed;
            // OnGetClientDataHandler then completes the connection.
            if (userAuthStateType != UserAuthStateType.Normal || AccountState.LocalSettings.IsUserChanged)
            {
                AccountState.Progress.UpdateFromServer(new OperationHandler(OnGetClientDataHandler));
            }
            else
            { 
				SuccessfullyConnected();
            }
            // Cleared after either branch, so one user change causes one sync.
            AccountState.LocalSettings.IsUserChanged = false;
    	}
    	else
    	{
    		// Any error return disconnects, which leads into OnDisconnectedFromPhoton and its
    		// retry logic.
    		PhotonNetwork.Disconnect();
    	}
    }
	
    private void OnGetClientDataHandler(OperationResponse response)
    {
        // The response content is not read; the data is marked synced and the connection finishes.
        AccountState.Progress.MarkLocalDataSynced();
		SuccessfullyConnected();
    }

    public static void ConnectToRoom()
    {
        instance.Reconnect();
    }
	
	//Syn methods
    private void Reconnect()
    {
        // With connection not required, the client is left exactly as it is.
        if (!isConnectionRequired)
        {
            Log.i("[CON] Reconnect. Do nothing because connection is not required.");
            return;
        }

        Log.i("[CON] Reconnect started. Connected: {0}, current room: {1}, future room name: {2}.", 
			PhotonNetwork.connected, PhotonNetwork.room, RoomName.Get);

        // SuccessfullyConnected or the already-in-room branch below hides this loading alert.
        AlertManager.ShowLoadingAlert(null, 30);
		// Clears a StayOnMaster left by a leave so that the next master callback joins a room
		// again.
		state = State.Normal;

        // Not connected starts a connection; connected without a room runs the master step
        // directly; already in a room just hides the alert.
        if (!PhotonNetwork.connected)
        {
           CustomNetwork.Connect();
        }
        else if(PhotonNetwork.room == null)
        {
            OnConnectedToMaster();
        }
        else
        {
            AlertManager.HideLoadingAlert();
		}        

	}

	private void OnConnectedToMaster()
	{
        // Reaching master counts as success, so the retry count and any stored auth failure are
        // reset.
        currentTryConnection = 0;
		storedAuthenticationFailedResponse = null;

        Log.i("[CON] ConnectedToMaster. Connection state: {0}.", state);

		//Если не вышли из текущей комнаты, то вторично не подключаемся
		if (state == State.StayOnMaster)
			return;

        string roomName = RoomName.Get;

		// Scenes without a mapped name get a private room: unnamed, hidden, closed and capped at
		// one player.
		if(roomName == null)
		{
            Log.i("[CON] ConnectedToMaster. Creating home room.");
            PhotonNetwork.CreateRoom(null, false, false, 1);
		}
		else if (RoomName.IsRandomCastleJoin)
		{
			// For example, CurrentFloor -1 in the Castle scene gives CastleFloor-1, which selects
			// a random join with no property filter and no player-count filter.
			Log.i("[CON] ConnectedToMaster. Joining recommended castle floor.");
            PhotonNetwork.JoinRandomRoom(null, 0, RecommendedFloorMatching);
		}
		else
		{
            Log.i("[CON] ConnectedToMaster. Joining online room {0}.", roomName);
            PhotonNetwork.JoinRoom(roomName);
		}
	}

	/// <summary>
	/// Photon callback after a create or join succeeds; user info is requested before the
	/// connection counts as done.
	/// </summary>
	private void OnJoinedRoom()
	{
        Log.i("[CON] OnJoinedRoom. Room {0}.", PhotonNetwork.room.name);
		RequestUserInfo();
    }

    /// <summary>
    /// Falls back to creating the room it could not join, public and open for up to 100 players;
    /// RoomName.Get is read again, so it reflects any floor just chosen.
    /// </summary>
    private void OnPhotonJoinRoomFailed(short code)
    {
		string roomName = RoomName.Get;
        Log.i("[CON] OnPhotonJoinRoomFailed. Creating online room {0}, code {1}.", roomName, code);
        PhotonNetwork.CreateRoom(roomName, true/*вошли в существующую комнату, значит комната публичная*/, true, 100, null, null);
    }
	
	private void OnPhotonRandomJoinFailed(OperationResponse operationResponse)
    {
		Log.i("[CON] OnPhotonRandomJoinFailed. Error code {0}.", operationResponse.ReturnCode);
        // Only this code picks a floor; other codes go straight to creating a room under the
        // current name.
        if (operationResponse.ReturnCode == NoRandomMatchFoundErrorCode)
		{
	        if (operationResponse.Parameters != null && operationResponse.Parameters.ContainsKey(255))
			{
				// Takes the floor from parameter 255 of the response, with -1 as the fallback
				// passed to CustomNetwork.Get.
				CastleGameManager.CurrentFloor = CustomNetwork.Get<int>(operationResponse, 255, -1);
				
				Log.i("[CON] OnPhotonRandomJoinFailed. Recommended floor {0}.", CastleGameManager.CurrentFloor);	
			}
	        else
			{
				// With integers Range excludes the upper bound, so the floor is 1 to 49; floor 12,
				// for example, makes the room created next CastleFloor12.
				CastleGameManager.CurrentFloor = UnityEngine.Random.Range(1, 50);
				Log.i("[CON] OnPhotonRandomJoinFailed. Random floor {0}.", CastleGameManager.CurrentFloor);	
			}
		}
        OnPhotonJoinRoomFailed(operationResponse.ReturnCode);
    }

    /// <summary>
    /// Re-runs room selection from the start; state and RoomName decide what is tried next.
    /// </summary>
    private void OnPhotonCreateRoomFailed()
    {
		Log.e("[CON] OnPhotonCreateRoomFailed.");
        OnConnectedToMaster();
    }

    //Здесь суть в следующем -
    //состояние normal необходимо для того, что при переходе с одного уровня на другой комната перезаходила
    //но с невыходом из корневой комнаты.
    //То есть если игрок заходит в замок лобби то он будет неуходить в комнату.
    //вернется в корневую комнату по выходу из сцены.
    private void OnDisconnectedFromPhoton()
    {
        Log.i("[CON] OnDisconnectedFromPhoton. Connection tries done {0}, current instance state {1}, connection required {2}.", 
			currentTryConnection, state, isConnectionRequired);

        // No retry while logging out or when connection is not required.
        if (state == State.Logout || !isConnectionRequired)
            return;

		// A stored auth failure takes precedence over retrying and does not use up an attempt.
		if (storedAuthenticationFailedResponse != null)
		{
			Log.i("[CON] OnDisconnectedFromPhoton. Processing stored auth response.");
			HandleFailedResponse();
		}
		else if (currentTryConnection < COUNT_TRY_CONNECTION)
        {
            // Attempts count 1, 2, 3; reaching master resets the counter to 0.
            currentTryConnection++;
            Log.i("[CON] OnDisconnectedFromPhoton. Reconnect attempt {0}.", currentTryConnection);

            ConnectToRoom();
        }
    }

    private void OnCustomAuthenticationFailed(OperationResponse operationResponse)
    {
        // Handled later in OnDisconnectedFromPhoton rather than here.
        Log.i("[CON] OnCustomAuthenticationFailed. Storing response with error {0}.", operationResponse.ReturnCode);

        storedAuthenticationFailedResponse = operationResponse;
    }

    private void HandleFailedResponse()
    {
		switch (storedAuthenticationFailedResponse.ReturnCode)
		{
            // This code alone clears the user-info flag and reconnects, so the next join requests
            // user info again; any other code is dropped.
            case 32720:
				isUserInfoReceived = false;
				ConnectToRoom();
				break;
			default:
				break;
		}

		storedAuthenticationFailedResponse = null;
    }
    
    private enum State
    {
        Normal,
        StayOnMaster,   
        Logout,  
    }
}
