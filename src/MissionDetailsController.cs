/*
 * Fills the details popup for a map flag. When the flag has mission details, it shows the title,
 * description, objective or level requirement, experience reward and enemy list. Otherwise it
 * shows a special location from the scene's config, either a dungeon block or a city-style block
 * with an image. The flag's dragging is off while the popup exists. OnStart either shows an alert
 * or closes the popup and lets the flag continue loading its scene.
 */
using UnityEngine;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;

public class MissionDetailsController : MonoBehaviour {
    public UILabel titleLabel;
	
    public UILabel detailsText;
	
    public UILabel objectiveLabel;
    public UILabel objectiveCaption;
	
	public EmoticonsLabel expLabel;
	
	public GameObject startButton;
	public GameObject cancelButton;
	public GameObject towerButtonsBlock;
	
	public EmoticonsLabel entrancePriceLabel;
	public UILabel currentFloorLabel;
	public UIButton strButton;
	public UILabel actionButtonLabel;
	
	public UITexture cityImage;
	public UILabel cityDesc;
	public GameObject enemiesPanel;
	public GameObject enemyPrefab;
	
	public GameObject missionBlock;
	public GameObject cityBlock;
	public GameObject dungeonBlock;
	
	private LevelFlag flag;

    private MissionDetails missionDetails;
	
	public void Init(LevelFlag flag){
		// OnDestroy turns dragging back on, so Init must run before the popup is destroyed.
		flag.dragScript.enabled = false;
		this.flag = flag;
		dungeonBlock.SetActive(false);
        missionDetails = flag.missionDetails;
		
		if (flag.missionDetails == null) {
			missionBlock.SetActive(false);
			// locConfig is set only here, so it stays null for missions, and OnStart's location
			// checks are skipped for them.
			locConfig = SpecialLocations.ConfigForScene(flag.sceneName);
			switch (locConfig.Type){
			case LevelProgressType.DungeonDesert:
			case LevelProgressType.DungeonSwamp:
				cityBlock.SetActive(false);
				dungeonBlock.SetActive(true);
				if (locConfig.Type == LevelProgressType.DungeonDesert) {
					LevelDungeonGameManager.CurrentType = DungeonType.Desert;
				} else {
					LevelDungeonGameManager.CurrentType = DungeonType.Swamp;
				}
				dungeonBlock.GetComponent<UIDungeon>().Init(this);
				actionButtonLabel.text = Language.Get("General.Enter");
				break;
			default:
				cityBlock.SetActive(true);
				// Resource name by type: Home gives village, Tower gives tower, Guild gives guild,
				// and any other type gives castle.
				string texture = locConfig.Type == LevelProgressType.Home ? "village" : "castle";
				if (locConfig.Type == LevelProgressType.Tower)
				{
					texture = "tower";
					actionButtonLabel.text = Language.Get("General.Enter");;
				}
				else if (locConfig.Type == LevelProgressType.Guild)
				{
					// The guild cannot be entered yet, so the button is disabled, greyed, and
					// labelled as coming soon.
					strButton.isEnabled = false;
					strButton.GetComponentInChildren<UISprite>().spriteName = "buttons_grey_big_04";
					texture = "guild";
					actionButtonLabel.text = Language.Get("General:MainMenu.ComingSoon");;
				}
				else
				{
					actionButtonLabel.text = Language.Get("General.Enter");;
				}
				// Only the Castle description receives the count of players in Photon rooms; other
				// locations get an empty argument.
				cityDesc.text = MissionDetails.GetDescription (locConfig.StringId, locConfig.Type == LevelProgressType.Castle ? PhotonNetwork.countOfPlayersInRooms.ToString () : string.Empty);
				cityImage.mainTexture = Resources.Load(texture, typeof(Texture2D)) as Texture2D;
				//upscale
				cityImage.MakePixelPerfect();
				break;
			}
			titleLabel.text = MissionDetails.GetTitle (locConfig.StringId);
			return;
		}
		
		missionBlock.SetActive(true);
		cityBlock.SetActive(false);
		
		actionButtonLabel.text = Language.Get("General.Start");;
        titleLabel.text = missionDetails.Title;
        detailsText.text = missionDetails.Description;
        if (isLevelDisallowed){
            objectiveLabel.text = Language.GetFormatted("Screens:MissionDetails.RequirementsValue", missionDetails.levelRequirements);
            // A requirement the hero has not met is shown in red (247, 80, 71).
            objectiveLabel.color = new Color(247 / 255f, 80 / 255f, 71 / 255f);
            objectiveCaption.text = Language.Get("Screens:MissionDetails.Requirements");
        } else{
            objectiveLabel.text = missionDetails.Objective;
            objectiveCaption.text = Language.Get("Screens:MissionDetails.Objective");
        }

        int exp = FinishLevelHelper.GetExp(missionDetails.levelNumber, AccountState.CurrentHeroLevel);
        int fullExp = FinishLevelHelper.GetFullExp(missionDetails.levelNumber, AccountState.CurrentHeroLevel);
		string expText = "‡ " + exp;
		
		// The plain amount is shown when the hero earns full experience; otherwise it is wrapped
		// in the reduced-experience text.
		expLabel.text = exp == fullExp ? expText : Language.GetFormatted ("Screens:MissionDetails.ExpReducedFormat", expText);
		
		// Clears entries from a previous Init so enemies are not listed twice.
		AnimationHelper.ClearChildren(enemiesPanel.transform);
        foreach (MissionDetails.EnemyDetails enemy in missionDetails.enemies){
            // Pilons and the three trap types are not shown as enemies.
            if (enemy.type == Epic.DataCommon.Types.MobType.Pilon ||
                enemy.type == Epic.DataCommon.Types.MobType.InteractionTrap ||
                enemy.type == Epic.DataCommon.Types.MobType.StaticTrap ||
                enemy.type == Epic.DataCommon.Types.MobType.DynamicTrap)
                continue;
			GameObject obj = NGUITools.AddChild(enemiesPanel, enemyPrefab);
			MissionEnemyController controller = obj.GetComponent<MissionEnemyController>();
			controller.Init(missionDetails, enemy);
		}
		// The grid is repositioned after all children are added so they are laid out together.
		enemiesPanel.GetComponent<UIGrid>().Reposition();
	}
	
	void OnDestroy(){
		flag.dragScript.enabled = true;
	}
	
	bool isLevelDisallowed{
		get{
			// Blocks only the next unfinished level. Example: FinishedLevel 4, levelNumber 5, hero
			// level 3 and requirement 5 is blocked, but replaying level 3 is not.
			return missionDetails != null && missionDetails.levelNumber == AccountState.FinishedLevel + 1 && AccountState.CurrentHeroLevel < missionDetails.levelRequirements;
		}
	}
	
	SpecialLocations.Config locConfig;
	
	public void OnStart() {
		if (isLevelDisallowed){
			AlertManager.ShowAlert(Language.Get("Screens:MissionDetails.LowLevelAlert.Title"), Language.GetFormatted("Screens:MissionDetails.LowLevelAlert.Text", missionDetails.levelRequirements));
		} else {
			if (locConfig != null)
			{
				if (locConfig.Type == LevelProgressType.Guild)
				{
					// The guild shows an alert and returns without loading its scene.
					AlertManager.ShowAlert(Language.Get("CommingSoon", "Locations"), Language.Get("Location." + SpecialLocations.ConfigForScene(flag.sceneName).StringId + ".Description", "Locations"));
					return;
				}
				if (locConfig.Type == LevelProgressType.Castle)
				{
					// Resets the castle floor before loading the scene.
					CastleGameManager.CurrentFloor = -1;
				}
			}
			// The popup is closed before the flag resumes loading its scene.
			PopUpController.ClosePopUp(false);
			flag.ContinueLoadScene();
		}
	}
	
	public void OnClose() {
		PopUpController.ClosePopUp(false);
	}
}
