/*
 * Manages a stack of UI screens, with the last list entry on top, plus a shared header and
 * optional footers. LoadScreen maps a screen name to a prefab under Resources, hides the previous
 * top screen, instantiates the new one and runs its Init, Open and ScreenWillAppear hooks before
 * pushing it. Back pops one screen and re-shows the one below, or closes everything when only one
 * is left. Close tears down the whole stack, the header and the footers, then calls closeCallback.
 * All public entry points go through the static instance set in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public delegate void CloseCallback();

public class ScreenController : MonoBehaviour {
	
	public GameObject commonHeaderPrefab;
	
	/// <summary>
	/// Created when the first screen loads and destroyed when the stack empties. SetupHeader relies
	/// on it existing.
	/// </summary>
	private Header headerConfig;
	
	public GameObject gemFooterPrefab;
	public GameObject legendaryFooterPrefab;
	
	private GemFooter gemFooter;
	private LegendaryFooter legendaryFooter;
	
	private static ScreenController instance = null;
	
	private List<UIScreen> Screens;
	
	
	/// <summary>
	/// Called after every Close that finds screens open. It is not cleared afterwards.
	/// </summary>
	public static CloseCallback closeCallback;
	
	void Awake()
	{
		Screens = new List<UIScreen>(2);
		instance = this;
	}
	
	public static bool ScreenShows
	{
		get
		{
			// Unlike CurrentScreen and PreviousScreen, this is safe to read before any
			// ScreenController has woken.
			return (instance != null) && (instance.Screens != null) && (instance.Screens.Count > 0);
		}	
	}
	
	public static NPC.ScreenNames CurrentScreen
	{
		get
		{
			if (instance.Screens.Count == 0)
				return NPC.ScreenNames.None;
			else
				return instance.Screens[instance.Screens.Count - 1].screenType;
		}
	}
	
	public static NPC.ScreenNames PreviousScreen
	{
		get
		{
			if (instance.Screens.Count < 2)
				return NPC.ScreenNames.None;
			else
				return instance.Screens[instance.Screens.Count - 2].screenType;
		}
	}
	
	public static GameObject LoadOrReplaceScreen(NPC.ScreenNames screen, params object[] param)
	{
		if (instance.Screens.Count > 0)
		{
			// Pops the top screen without calling its ScreenWillDisappear. The header is kept, so
			// a replace on a single screen does not recreate it.
			instance.DestroyCurrentScreen(false);
		}
		return LoadScreen(screen, param);
	}
		
	public static GameObject LoadScreen(NPC.ScreenNames screen, params object[] param)
	{
		AudioListenerFollowTarget.MoveListnerUp(true);
		
		PopUpController.HidePopUp();
		
		GameObject prefab = null;
		// An unknown screen name returns null before the stack or header changes.
		switch (screen)
		{
		case NPC.ScreenNames.WeaponShop:
			prefab = (GameObject)Resources.Load("WeaponShop", typeof(GameObject));
			// Any caller that passes parameters must pass at least two: the second sets whether
			// the crystal chest shows, and only the first reaches the screen's Open.
			if (param.Length > 0)
			{
				if ((int)param[1] == 1)
				{
					GearChestSlot.crystalChestShows = false;
				}
				else
				{
					GearChestSlot.crystalChestShows = true;
				}
				param = new object[]{param[0]};
			} else {
				// Without parameters, the shop opens on tab 0 when the character has reached the
				// required level, otherwise on tab 1.
				int selectedTab = AccountState.MaxCharacterLevel >= AccountState.minLevelRequired ? 0 : 1;
				param = new object[] { selectedTab };
			}
			break;
		case NPC.ScreenNames.AlchemyShop:
			prefab = (GameObject)Resources.Load("AlchemyShop", typeof(GameObject));
			break;
		case NPC.ScreenNames.Inventory:
			prefab = (GameObject)Resources.Load("InventoryHolder", typeof(GameObject));
			break;
		case NPC.ScreenNames.Tavern:
			prefab = (GameObject)Resources.Load("TavernHolder", typeof(GameObject));
			break;
		case NPC.ScreenNames.Quests:
			prefab = (GameObject)Resources.Load("QuestScreen", typeof(GameObject));
			break;
		case NPC.ScreenNames.ResourceShop:
			prefab = (GameObject)Resources.Load("ResourcesShop", typeof(GameObject));
			break;
		case NPC.ScreenNames.NPCScreen:
			prefab = (GameObject)Resources.Load("NPCScreen", typeof(GameObject));
			break;	
		case NPC.ScreenNames.Profile:
			prefab = (GameObject)Resources.Load("ProfileRoot", typeof(GameObject));
			break;		
		case NPC.ScreenNames.CraftSelectMenu:
			prefab = (GameObject)Resources.Load("CraftSelectMenu", typeof(GameObject));
			break;
		case NPC.ScreenNames.Craft:
			prefab = (GameObject)Resources.Load("CraftDetails", typeof(GameObject));
			break;
		case NPC.ScreenNames.AbilityUnlock:
			prefab = (GameObject)Resources.Load("AbilityListScreen", typeof(GameObject));
			break;
		case NPC.ScreenNames.AbilityDetails:
			prefab = (GameObject)Resources.Load("AbilityDetailsScreen", typeof(GameObject));
			break;
		case NPC.ScreenNames.CastleShop:
			prefab = (GameObject)Resources.Load("CastleShop", typeof(GameObject));
			break;
		case NPC.ScreenNames.RatingMenu:
			prefab = (GameObject)Resources.Load("RatingMenu", typeof(GameObject));
			break;
		case NPC.ScreenNames.RatingList:
			prefab = (GameObject)Resources.Load("RatingList", typeof(GameObject));
			break;
		case NPC.ScreenNames.EventsList:
			prefab = (GameObject)Resources.Load("EventsList", typeof(GameObject));
			break;
		case NPC.ScreenNames.EventDetails:
			prefab = (GameObject)Resources.Load("EventDetails", typeof(GameObject));
			break;
		case NPC.ScreenNames.ChooseParty:
			prefab = (GameObject)Resources.Load("PartyHolder", typeof(GameObject));
			break;
		case NPC.ScreenNames.Wings:
			prefab = (GameObject)Resources.Load("WingsScreen", typeof(GameObject));
			break;
		case NPC.ScreenNames.GemShop:
			prefab = (GameObject)Resources.Load("GemShop", typeof(GameObject));
			break;
		case NPC.ScreenNames.GemList:
			prefab = (GameObject)Resources.Load("GemList", typeof(GameObject));
			break;
		case NPC.ScreenNames.CraftGemList:
			prefab = (GameObject)Resources.Load("GemList", typeof(GameObject));
			break;
		case NPC.ScreenNames.ChestItemsList:
			prefab = (GameObject)Resources.Load("ChestItemsList", typeof(GameObject));
			break;
		case NPC.ScreenNames.LegendaryChestShop:
			prefab = (GameObject)Resources.Load("LegendaryShop", typeof(GameObject));
			break;
		case NPC.ScreenNames.CrystalShop:	
			prefab = (GameObject)Resources.Load("CrystalShop", typeof(GameObject));
			break;
		case NPC.ScreenNames.FunScrollShop:	
			prefab = (GameObject)Resources.Load("FunScrollShop", typeof(GameObject));
			break;
		default:
			return null;
		}
		
		// hide inventory screen
		UIManager.Instance.CloseBag();
		
		// Must run before the new screen is added, so the header exists and the old top screen is
		// the one deactivated.
		instance.CommonScreenLoad();
		
		prefab = UIManager.AddUIObjectScaled(prefab, instance.gameObject);
		
		UIScreen script = prefab.GetComponent<UIScreen>();
		script.screenType = screen;
		script.Init();
		// Open runs before the push, so CurrentScreen still reports the previous screen while Open
		// executes.
		script.Open(param);
		script.ScreenWillAppear();
		instance.Screens.Add(script);
		
		// Runs after the push, so the back button appears once two or more screens are stacked.
		instance.SetupHeader(script);
		
		instance.SetupFooter(script);
		
		Input.multiTouchEnabled = false;
		
		return prefab;
	}
	
	private void CommonScreenLoad()
	{
		if (Screens.Count == 0)
		{
			if (headerConfig == null)
			{
				headerConfig = UIManager.AddUIObjectScaled(commonHeaderPrefab, this.gameObject).GetComponent<Header>();
			}
		} 
		else
		{
			Screens[Screens.Count - 1].ScreenWillDisappear();
			Screens[Screens.Count - 1].gameObject.SetActive(false);
		}
	}
	
	private void InstanceBack()
	{
		DestroyCurrentScreen(true);
		if (Screens.Count > 0)
		{
			// An uncovered screen gets ScreenWillAppear, then is reactivated, then gets
			// ScreenRestored.
			Screens[Screens.Count -1].ScreenWillAppear();
			Screens[Screens.Count -1].gameObject.SetActive(true);
			Screens[Screens.Count -1].ScreenRestored();
			SetupHeader(Screens[Screens.Count - 1]);
			SetupFooter(Screens[Screens.Count - 1]);
		}
		else
		{
			SetupFooter(null);
			DestroyHeader();
		}
	}
	
	private void DestroyCurrentScreen(bool playSFX)
	{	
		Screens[Screens.Count - 1].CloseScreen();
		Screens.RemoveAt(Screens.Count - 1);
	}
	
	private void DestroyHeader()
	{
		Destroy(headerConfig.gameObject);
		headerConfig = null;
		
		if (HomeTutorialScript.IsActive)
			HomeTutorialScript.Instance.OnCloseScreen();
	}
	
	public static bool Back()
	{	
		if (instance == null)
			return false;
		
		if (instance.Screens.Count == 0)
		{
			return false;
		}
		else if (instance.Screens.Count == 1)
		{
			// With a single screen, Back closes everything, which also destroys the header and
			// runs closeCallback.
			Close();
		}
		else
		{
			instance.InstanceBack();
		}
		return true;
	}
	
	public static bool ProcessEscapeAction()
	{
		// While a tutorial is active, escape is reported as handled without closing anything.
		if (HomeTutorialScript.IsActive || CraftTutorialScript.IsActive)
			return true;
		
		return Back();
	}
	
	private void InstanceClose()
	{
		// Screens are closed from the top down.
		for (int ind=Screens.Count - 1; ind >= 0; ind--)
		{
			Screens[ind].CloseScreen();
		}
		Screens.Clear();
		SetupFooter(null);
		DestroyHeader();
	}
	
	public static void Close()
	{
		// Closing with nothing open does nothing, and closeCallback is not invoked.
		if (instance.Screens.Count == 0)
			return;

		AudioListenerFollowTarget.MoveListnerUp(false);
		
		Input.multiTouchEnabled = true;
		
		instance.InstanceClose();
		UIManager.Instance.HideScreen();

		if (closeCallback != null)
		{
			closeCallback();
		}
		
	}

	private void SetupHeader(UIScreen screen)
	{
		(headerConfig as Header).titleLabel.text = screen.title;
		(headerConfig as Header).backButton.gameObject.SetActive(Screens.Count > 1);
	}

	private void SetupFooter(UIScreen screen)
	{
		if (screen != null)
		{
			Epic.DataCommon.Types.NpcType npcType = Epic.DataCommon.Types.NpcType.None;
			// The type rewrites below stay on the screen, so CurrentScreen later reports
			// CraftSelectMenu or LegendaryChestShop for these NPC screens.
			if (screen is NPCScreenUI)
				npcType = (screen as NPCScreenUI).npcType;
			
			if (npcType == Epic.DataCommon.Types.NpcType.WeaponUpgrade)
				screen.screenType = NPC.ScreenNames.CraftSelectMenu;
			else if (npcType == Epic.DataCommon.Types.NpcType.LegendaryVendor)
				screen.screenType = NPC.ScreenNames.LegendaryChestShop;
			
			switch (screen.screenType)
			{
				case NPC.ScreenNames.GemShop:
				case NPC.ScreenNames.GemList:			
				case NPC.ScreenNames.CraftSelectMenu:
				{
					// Footers are created lazily and reused across screens of the same kind. Any
					// other screen type destroys both.
					if (gemFooter == null)
					{
						gemFooter = UIManager.AddUIObjectScaled(gemFooterPrefab, this.gameObject).GetComponent<GemFooter>();
					}
					gemFooter.OnScreenAppear(screen.screenType);
					break;
				}
				
				case NPC.ScreenNames.LegendaryChestShop:
				{
					if (legendaryFooter == null)
					{
						legendaryFooter = UIManager.AddUIObjectScaled(legendaryFooterPrefab, this.gameObject).GetComponent<LegendaryFooter>();
					}
					legendaryFooter.OnScreenAppear(screen.screenType);
					break;
				}
				
				default: ClearFooters(); break;
			}
		} else {
			ClearFooters();
		}
	}

	private void ClearFooters()
	{
		if (gemFooter != null)
		{
			Destroy(gemFooter.gameObject);
			gemFooter = null;
		}
		
		if (legendaryFooter != null)
		{
			Destroy(legendaryFooter.gameObject);
			legendaryFooter = null;
		}
	}
	
	void OnApplicationPause(bool sleep)
	{
		// On resuming the app, the top screen gets ScreenWillAppear again.
		if (!sleep)
		{
			if (Screens.Count > 0)
			{
				Screens[Screens.Count - 1].ScreenWillAppear();
			}
		}
	}
}
