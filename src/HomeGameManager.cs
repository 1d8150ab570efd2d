/*
 * Sets up the home scene and names the player's Photon home room. The room name is built lazily
 * from a new GUID and replaced each time CreateHomeRoom runs. Init updates tutorial progress,
 * removes rescued NPCs the player has not yet freed, syncs progress, and then either sends a
 * serialized request or offers the first completed daily tavern bonus quest. Confirming that alert
 * sends the completion request, and the one-shot response handler hides the alert.
 */
using UnityEngine;
using ExitGames.Client.Photon;
using Epic.DataCommon.Types;
using Epic.Data.Common.QuestModel;

public class HomeGameManager : BaseGameManager
{
	public GameObject dialogBlockPrefab;
	public GameObject guard;
	public GameObject[] family;
	public GameObject partyManager;
	public GameObject arenaMaster;
	public GameObject weaponSmith;

	/// <summary>
	/// Stays null until HomeRoomName is first read or a name is generated explicitly.
	/// </summary>
	private static string homeRoomName = null;

	public static string HomeRoomName
	{
		get
		{
			if (homeRoomName == null)
			{
				GenerateHomeRoomName();
			}
			return homeRoomName;
		}
	}

	public static void GenerateHomeRoomName()
	{
		// Each call overwrites the previous name with a fresh GUID-based one, so older names are
		// no longer returned.
		homeRoomName = "Home " + System.Guid.NewGuid();
	}

	public static void CreateHomeRoom()
	{
		GenerateHomeRoomName();
		// The name is regenerated first, so every created room gets a new name rather than one
		// read earlier.
		PhotonNetwork.CreateRoom(homeRoomName, true, true, 3);
	}

	protected override void Init()
	{
		base.Init();
		// A FinishedLevel above -1 marks the forest tutorial as done and pushes it to the server,
		// but only while the flag is still unset.
		if (AccountState.FinishedLevel > -1 && !AccountState.Progress.ForestTutorial)
		{
			AccountState.Progress.ForestTutorial = true;
			AccountState.Progress.SynchronizeWithServer();
		}

		// Runs after the flag update above, so a player who has just finished a level keeps the
		// guard.
		UpdateRescuedCharacters();
		UpdateAbilitiesBlock();

		FriendsManager.Instance.UpdateFriends(1800f);
		Hero.instance.enableDoubleTap = AccountState.Progress.ForestTutorial;

		foreach (var character in Hero.Characters)
		{
			NGUITools.AddChild(character.gameObject, dialogBlockPrefab);
		}
		
		// Synchronize progress
		AccountState.Progress.SynchronizeWithServer();

		if(IsSerializedRequestAvailable)
		{
			MakeSerializedRequest();
		}
		else
		{
			// Only the first completed quest is offered; the break stops the loop after one alert.
			foreach (var quest in AccountState.FindQuestsOfType<TavernHireQuestModel>(QuestType.DailyTavernBonus))
			{
				if (quest.Status == QuestStatus.Completed)
				{
					// Stored on AccountState because the parameterless SendCompleteQuest callback
					// reads the id from there later.
					AccountState.tavernBonusQuestId = quest.Id;
						
					AlertManager.ShowItemsAlert(quest.GetRewardItems(),
					                            SendCompleteQuest, Language.Get("Screens:TavernBonus.Title"), Language.Get("Screens:TavernBonus.Reward"),
					                            string.Format(Language.Get("Screens:TavernBonus.Description"), quest.Count),
					                            OnClickSound.SoundType.Click);
						
					Statistics.AddBonusFundsReceiveEvent(BonusType.TavernHire, (int)quest.Type, new Epic.DataCommon.Types.Funds(quest.Count, 0, 0));
					
					break;
				}
			}
		}
	}

	private void UpdateAbilitiesBlock()
	{
		UIManager.TheMainUI.abilitiesBlock.SetActive(AccountState.Progress.ForestTutorial);
	}

	private void UpdateRescuedCharacters()
	{
		// Each NPC whose progress flag is false is destroyed and stays gone for the life of this
		// scene.
		if (!AccountState.Progress.ForestTutorial) Destroy(guard);
		if (!AccountState.Progress.FamilyRescued) 
		{ 
			for (int i = 0; i < family.Length; ++i) Destroy(family[i]);
		}
		if (!AccountState.Progress.PartyManagerRescued) Destroy(partyManager);
		if (!AccountState.Progress.ArenaMasterRescued) Destroy(arenaMaster);
		if (!AccountState.Progress.WeaponSmithRescued) Destroy(weaponSmith);
	}
	
	protected override void OnCreatedRoom()
	{
		Log.i ("Created room: " + PhotonNetwork.room.name + ", at scene: " + Application.loadedLevelName);
	}
	
	private void SendCompleteQuest()
	{
		Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Complete tavern quest {0}.", AccountState.tavernBonusQuestId);
		CustomNetwork.RequestCompleteQuest(AccountState.tavernBonusQuestId);
		// A handler is added on every send; OnQuestCompleteHandler removes itself, so each
		// response is handled once.
		CustomNetwork.onQuestCompleteHandler += OnQuestCompleteHandler;
	}
	
	private void OnQuestCompleteHandler(OperationResponse response)
	{
		CustomNetwork.onQuestCompleteHandler -= OnQuestCompleteHandler;
		AlertManager.HideAlert();
	}
}
