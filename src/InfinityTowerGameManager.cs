/*
 * Runs the timed tower mode: after loading it opens the start popup, and once the server accepts
 * entry it spawns each floor's wave and counts down a 60-second floor timer in Update. Floor
 * progress lives in static fields shared with the spawner and the popups, and the floor-clear
 * popup raises currentFloor and calls OnContinue for the next wave. ResetTime and ShowFloorPopup
 * run through Invoke by name, so renaming either breaks the timers.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using UnityEngine;

public class InfinityTowerGameManager : BaseGameManager
{
	public static float timePassed = 0;
	private float floorTime = 60.0f;
	
	public static short maxFloor;
	public static short currentFloor;
	public static int score;
	public static float fullTime;
	
	/// <summary>
	/// True only while the floor countdown runs; ResetTime and ReviveParty set it, and a timeout or
	/// a cleared floor clears it.
	/// </summary>
	private bool updateTime = false;

	private bool blinkEffectStart = false;

    public System.Collections.Generic.List<int> enemyLevelPerWave = new System.Collections.Generic.List<int>();

	TimeoutEffect timeOutEffect;

	float delaySpawn = 0;

	protected override void Awake()
	{
		base.Awake();
		onHeroInitialized += OnHeroInitialized;
		CustomNetwork.onReviveHandler = OnReviveResponse;
		UIManager.TheMainUI.TowerStats.timeLabel.text = AnimationHelper.ConvertTime(floorTime - timePassed);
		UIManager.TheMainUI.TowerStats.timerIcon.SetActive(true);
		UIManager.Instance.HideHud();
		timePassed = 0;
		fullTime = 0;
	}

    protected override void Start()
    {
        if (isSceneLoaded) Init();
        else AlertManager.ShowLoadingAlert((OnLoadingTimeoutDelegate) null, 30);
    }

    protected override void Init()
	{
		StartCoroutine(WaitLoad());
    }

    protected override void OnDestroy()
	{
		base.OnDestroy();
		onHeroInitialized -= OnHeroInitialized;
	}

	void OnHeroInitialized(BaseUnit heroUnit)
	{
	}

	System.Collections.IEnumerator WaitLoad()
	{
		while (SceneLoader.IsSceneLoading)
			yield return new WaitForEndOfFrame();

		timeOutEffect = EffectsManager.instance.GetComponent<TimeoutEffect>();
		SceneLoader.HideIfLoadingComplete();
		PopUpController.OpenPopUp(Popups.InfiniteTowerStart, false, "GUI", false);
	}

	public void OnHomeStart()
	{
		CustomNetwork.RequestEnterTheTower();
		CustomNetwork.onEnterTheTowerHandler = OnTowerEnterResponse;
		AlertManager.ShowLoadingAlert((OnLoadingTimeoutDelegate) null, 30);
	}
	
	private void OnTowerEnterResponse(OperationResponse response)
	{
		AlertManager.HideAlert();
        SceneLoader.HideIfLoadingComplete();

        if (response.ReturnCode != 0)
		{
			Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Enter the tower failed {0}.", response.ReturnCode);
			string failMessage = Language.GetFormatted("Errors:InfiniteTowerEnter.Message", response.ReturnCode);
			AlertManager.ShowAlert(Language.Get("Errors:InfiniteTowerEnter.Title"), failMessage, () => { SceneLoader.LoadScene("HomeScene", true); });
			return;
        }

		Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Enter the tower");
		// The run starts one floor above the best cleared one, e.g. maxFloor 4 gives floor 5.
		currentFloor = (short)(maxFloor + 1);
		base.Init();
        delaySpawn = ((WaveEnemySpawner)enemySpawner).delaySpawn;
        enemySpawner.SpawnAllEnemies();
        LootedExp = 0;

        // The countdown waits for the spawner's delay so that spawn time is not charged to the
        // floor.
        Invoke("ResetTime", delaySpawn);
		UIManager.Instance.ShowNotification(Language.GetFormatted("Screens:InfinityTower.Floor", currentFloor), 2, 0);
		UpdateRewardData();
		UIManager.Instance.ShowHud();
	}

	public override void ReviveParty()
	{
		base.ReviveParty();
		// reviveCount is read after base.ReviveParty has run, and the request sends it minus one
		// as a byte.
		CustomNetwork.RequestRevive((byte)(reviveCount - 1));
		timeOutEffect.EndEffect();
		blinkEffectStart = false;
		UIManager.TheMainUI.TowerStats.BlinkEffect(false);
		updateTime = true;
		// A revive gives back 30 seconds, clamped to 0..60: 45 seconds passed becomes 15, and 20
		// becomes 0. Setting updateTime above also restarts the clock if a timeout had stopped it.
		timePassed = Mathf.Clamp(timePassed - 30, 0, floorTime);
		Hero.Unit.noobMode = false;
	}

	private void OnReviveResponse(OperationResponse response)
	{
		if (response.ReturnCode != 0)
		{
			Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Sync revive failed with code {0}", response.ReturnCode);
			return;
		}
		Logger.WriteInfo(LevelType.ACTION, LogOperation.RESPONSE, "Sync revive success");
    }

    void Update()
	{
		if (updateTime)
		{
			timePassed += Time.deltaTime;
			fullTime += Time.deltaTime;
			UIManager.TheMainUI.TowerStats.timeLabel.text = AnimationHelper.ConvertTime(floorTime - timePassed);
			
			// Blinking starts once fewer than 10 seconds remain, e.g. at 50.1 seconds passed; the
			// flag keeps it from starting again each frame.
			if (floorTime - timePassed < 10 && !blinkEffectStart)
			{
				blinkEffectStart = true;
				UIManager.TheMainUI.TowerStats.BlinkEffect(true);
			}
			// At 60 seconds the timeout effect starts and the clock stops until a revive or the
			// next ResetTime.
			if (TimePressure >= 1)
			{
				timeOutEffect.StartEffect();
				updateTime = false;
			}
		}
		
	}
	
	protected override void OnAllEnemiesDied()
	{
		// A stopped timer here may mean the timeout effect is showing, so it is ended before the
		// clear popup appears.
		if (!updateTime)
		{
			timeOutEffect.EndEffect();
		}
		updateTime = false;
		Invoke("ShowFloorPopup",3f);
	}

	void ShowFloorPopup()
	{
		PopUpController.OpenPopUp(Popups.InfiniteTowerFloorClear, false, "GUI", true);
		EffectsManager.instance.PlaySFX("HurraySFX");
	}

	public void OnContinue()
	{
		Invoke("ResetTime", delaySpawn);		
		enemySpawner.SpawnAllEnemies();
		UIManager.Instance.ShowNotification(Language.GetFormatted("Screens:InfinityTower.Floor", currentFloor), 2, 0);
        TimeScaleManager.Pause(false);
		UIManager.TheMainUI.TowerStats.BlinkEffect(false);
        UIManager.TheMainUI.TowerStats.timeLabel.text = AnimationHelper.ConvertTime(60f);
		UpdateRewardData();
	}

	public void UpdateRewardData()
	{
		Funds rewards = new Funds(0, 0, 0);
		int rewardScore;
		// Rewards cover the floors from the first one of this run up to currentFloor, and the
		// results replace the base class's looted gold and score.
		FinishTowerLevelHelper.GetReward((short)(maxFloor + 1), currentFloor, out rewards, out rewardScore, true);
		lootedGold = rewards.Gold;
		lootedScore = rewardScore;
	}

    float TimePressure
	{
		// Lerp clamps its factor, so this is the fraction of the floor that has passed, limited to
		// 0..1; e.g. 30 seconds gives 0.5.
		get { return Mathf.Lerp(0, 1, timePassed / floorTime); }
	}

	void ResetTime()
	{
		updateTime = true;
		timePassed = 0f;
	}
}
