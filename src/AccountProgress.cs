/*
 * Stores account progress flags and counters in two places: LocalData keys, which are serialized
 * to binary and exchanged with the server, and integer entries in Keys. The constructor subscribes
 * to the CustomNetwork get and update responses. UpdateFromServer requests the server copy. When
 * that copy arrives, LocalData is replaced, the Keys tutorial flags are rebuilt from it, and its
 * hash becomes the known server version before the stored callback runs. SynchronizeWithServer
 * uploads nothing until that first sync, or MarkLocalDataSynced, has happened. After that it
 * uploads only when the current LocalData hash differs from the last version the server confirmed.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class AccountProgress {
	
	/// <summary>
	/// Hash of the LocalData the server is believed to hold. It is set from the local hash by
	/// MarkLocalDataSynced, or from the version returned in a successful update response, and is
	/// compared with the current hash to decide whether to upload.
	/// </summary>
	private int serverSideVersion;
	/// <summary>
	/// Callback for one pending UpdateFromServer request. A second request made before the response
	/// arrives replaces the first callback.
	/// </summary>
	private OperationHandler updateCallback;
	/// <summary>
	/// Gates SynchronizeWithServer, so local defaults cannot be uploaded over server data before
	/// that data has been fetched at least once.
	/// </summary>
	private bool recievedFirstSyncFromServer;

	/// <summary>
	/// The handlers go on static CustomNetwork events, so each constructed instance receives every
	/// get and update response.
	/// </summary>
	public AccountProgress()
	{
		CustomNetwork.onUpdateClientDataHandler += OnUpdateClientDataHandler;
		CustomNetwork.onGetClientDataHandler += OnGetClientDataHandler;
	}

    public bool FacebookFriendsRequested
    {
        get { return LocalData.BoolForKey(LocalData.LocalDataKeys.FacebookFriendsRequested); }
        set { LocalData.AddValueForKey(LocalData.LocalDataKeys.FacebookFriendsRequested, value); }
    }

    public bool SocialConnectBonusReceived
    {
        get { return LocalData.BoolForKey(LocalData.LocalDataKeys.SocialConnectBonusReceived); }
        set { LocalData.AddValueForKey(LocalData.LocalDataKeys.SocialConnectBonusReceived, value); }
    }

    public int ScrollTutorials
    {
        get { return LocalData.IntForKey(LocalData.LocalDataKeys.ScrollTutorials); }
        set { LocalData.AddValueForKey(LocalData.LocalDataKeys.ScrollTutorials, value); }
    }

    public bool WelcomeNewShowed
    {
        get { return LocalData.BoolForKey(LocalData.LocalDataKeys.WelcomeNewShowed); }
        set { LocalData.AddValueForKey(LocalData.LocalDataKeys.WelcomeNewShowed, value); }
    }

    public int WelcomeNewCreateTime
    {
        get { return LocalData.IntForKey(LocalData.LocalDataKeys.WelcomeNewCreateTime); }
        set { LocalData.AddValueForKey(LocalData.LocalDataKeys.WelcomeNewCreateTime, value); }
    }

    /// <summary>
    /// Keys flags are stored as 1 or 0, and any nonzero value reads as true.
    /// </summary>
    public bool MigrateAlertShowed
    {
        get { return Keys.GetInt("MigrateAlertShowed") != 0; }
        set { Keys.SetInt("MigrateAlertShowed", value ? 1 : 0); }
    }


    public bool Tutorial
    {
        get { return Keys.GetInt("TutorialPassed") != 0; }
        set { Keys.SetInt("TutorialPassed", value ? 1 : 0); }
    }

    public bool HomeTutorial
    {
        get { return LocalData.BoolForKey(LocalData.LocalDataKeys.HomeTutorial); }
        set { LocalData.AddValueForKey(LocalData.LocalDataKeys.HomeTutorial, value); }
    }
    
    public bool HomeTutorialArrivalDialog
    {
        get { return Keys.GetInt("HomeTutorial.ArrivalDialog") != 0; }
        set { Keys.SetInt("HomeTutorial.ArrivalDialog", value ? 1 : 0); }
    }
    
    public bool HomeTutorialPurchase
    {
        get { return Keys.GetInt("HomeTutorial.Purchase") != 0; }
        set { Keys.SetInt("HomeTutorial.Purchase", value ? 1 : 0); }
    }
    
    public bool HomeTutorialInventory
    {
		get{ return Keys.GetInt("HomeTutorial.Inventory") != 0; }
		set{ Keys.SetInt("HomeTutorial.Inventory", value ? 1 : 0);}
    }
    
    public bool HomeTutorialTeleport
    {
        get { return Keys.GetInt("HomeTutorial.Teleport") != 0; }
        set { Keys.SetInt("HomeTutorial.Teleport", value ? 1 : 0); }
    }
    
    public bool ForestTutorial
    {
        get { return LocalData.BoolForKey(LocalData.LocalDataKeys.ForestTutorial); }
        set { LocalData.AddValueForKey(LocalData.LocalDataKeys.ForestTutorial, value); }
    }
    
    public bool ForestLocationCleared
    {
        get { return LocalData.BoolForKey(LocalData.LocalDataKeys.ForestLocationEnd); }
        set { LocalData.AddValueForKey(LocalData.LocalDataKeys.ForestLocationEnd, value); }
    }
    
    public bool DesertLocationCleared
    {
        get { return LocalData.BoolForKey(LocalData.LocalDataKeys.DesertLocationEnd); }
        set { LocalData.AddValueForKey(LocalData.LocalDataKeys.DesertLocationEnd, value); }
    }
    
    public bool SwampLocationCleared
    {
        get { return LocalData.BoolForKey(LocalData.LocalDataKeys.SwampLocationEnd); }
        set { LocalData.AddValueForKey(LocalData.LocalDataKeys.SwampLocationEnd, value); }
    }

    /// <summary>
    /// All four rescue flags are read-only and mirror ForestTutorial, so they become true together.
    /// </summary>
    public bool FamilyRescued
    {
        get { return ForestTutorial; }
    }
    
    public bool PartyManagerRescued
    {
        get { return ForestTutorial; }
    }
    
    public bool ArenaMasterRescued
    {
        get { return ForestTutorial; }
    }
    
    public bool WeaponSmithRescued
    {
        get { return ForestTutorial; }
    }

    public int DefeatCount
    {
        get { return Keys.GetInt("DefeatCount"); }
        set { Keys.SetInt("DefeatCount", value); }
    }

    public bool CraftTutorial
    {
        get { return LocalData.BoolForKey(LocalData.LocalDataKeys.CraftTutorial); }
        set { LocalData.AddValueForKey(LocalData.LocalDataKeys.CraftTutorial, value); }
    }
    
    /// <summary>
    /// Runs after server data is loaded. It marks Tutorial as passed no matter what, and copies
    /// HomeTutorial into the four Keys step flags. If HomeTutorial is false, all four are reset to
    /// 0.
    /// </summary>
    private void UpdateFromLocalData()
    {
        Tutorial = true;
        
        HomeTutorialArrivalDialog = HomeTutorial;
        HomeTutorialPurchase = HomeTutorial;
        HomeTutorialInventory = HomeTutorial;
        HomeTutorialTeleport = HomeTutorial;
    }

	/// <summary>
	/// Only starts the request; OnGetClientDataHandler later calls the callback, whether the
	/// request succeeded or failed.
	/// </summary>
	public void UpdateFromServer(OperationHandler callback)
	{
		updateCallback = callback;
		CustomNetwork.RequestGetClientData();
		
		Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST,
		                 "Requesting client data from server.");
	}
	
	/// <summary>
	/// Treats the current LocalData as matching the server without contacting it. This enables
	/// uploads and sets the current hash as the baseline, so nothing is sent until the data
	/// changes.
	/// </summary>
	public void MarkLocalDataSynced()
	{
		recievedFirstSyncFromServer = true;
		serverSideVersion = LocalData.Instance.GetHashCode();
	}
	
	public void SynchronizeWithServer()
	{
		if(!recievedFirstSyncFromServer)
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE,
			                 "Want to sync local data but waiting for first sync from server.");
			return;
		}
				
		// Change detection depends on LocalData's GetHashCode changing when its contents change.
		int localVersion = LocalData.Instance.GetHashCode();
		
		if(serverSideVersion != localVersion)
		{
			byte[] data = LocalData.Instance.ToBinaryData();
			
			Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST,
			                 "Sending client data to server, length {0}.", data.Length);
			
			// serverSideVersion is not updated here but only when a successful update response
			// arrives, so calls made before that reply send the data again.
			CustomNetwork.RequestUpdateClientData(data, localVersion);
		}
	}
		
	private void OnGetClientDataHandler(OperationResponse response)
	{
		if(response.ReturnCode == 0) //success
		{
			// The payload is read from parameter 128 and must be a byte array, or the cast throws.
			byte[] data = (byte[])response.Parameters[(byte)128];
			Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE,
			                 "Received client data from server, new length {0}.", data.Length);

			LocalData.Instance.FromBinaryData(data);
			AccountState.Progress.UpdateFromLocalData();
			// Making the loaded data the baseline means a sync right after loading sends nothing.
			MarkLocalDataSynced();
		}
		else
		{
			Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE,
			                 "Failed to request local data from server.");
		}
		
		// The callback also runs on failure, so callers must check ReturnCode. It is cleared so
		// that later get responses do not call it again.
		if(updateCallback != null)
		{
			updateCallback(response);
			updateCallback = null;
		}
	}
	
	private void OnUpdateClientDataHandler(OperationResponse response)
	{
		Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE,
		                 "Sent client data to server.");
		
		if(response.ReturnCode == 0)  //success
		{
			// On failure the old version is kept, so the next SynchronizeWithServer resends the
			// same data.
			serverSideVersion = (int)response.Parameters[(byte)117];
		}
	}
	
}
