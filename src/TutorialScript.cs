/*
 * Runs a scripted tutorial scene alongside a PlayMaker state machine. Init builds the scene: it
 * registers the current leader and two spawned companions in heroes, hands their units to FSM
 * variables, wires enemy spawners and dialogs, hides parts of the UI, and enables the FSM last.
 * The private step methods then advance the story: they swap the leader as companions join, stage
 * the boss fight, death, resurrection and teleport effects, and finally clear the heroes and load
 * the main menu. The heroes dictionary, Hero.Characters and the static Hero leader are the shared
 * state every step works on.
 */
using System;
using System.Collections.Generic;
using Epic.DataCommon.Types;
using UnityEngine;

public class TutorialScript : MonoBehaviour
{
	public Transform swordsmanPosition;
	public Transform archerPosition;
	
	public GameObject deadman;
	public GameObject mage;
	
	public GameObject teleportEffectPrefab;
	public GameObject dialogBlockPrefab;
	
	public EnemySpawner enemySpawnerFirst;
	public EnemySpawner enemySpawnerBuddy1;
	public EnemySpawner enemySpawnerBuddy2;
	public EnemySpawner enemySpawnerLast;
	public EnemySpawner enemySpawnerBoss;
	public EnemySpawner enemySpawnerOthers;
	
	public Transform archerAttackBossPosition;
	public Transform axemanAttackBossPosition;
	public Transform swordsmanAttackBossPosition;
	
	public GameObject deathBloodParticlesPrefab;
	
	public GameObject bossTarget;
	
	private BaseEnemy boss;
	[HideInInspector]
	public GameObject bossGO;
	
	public PlayMakerFSM playMakerFSM;
	
	public DialogLibrary dialogLibrary;
	
	private struct HeroConfig
	{
		public BaseUnit unit;
		public HeroData data;
	}
	
	/// <summary>
	/// Holds one entry per hero type. Add throws on a repeated key, so Init may run only once, and
	/// the starting leader must be an AxeMan because Init looks up that key.
	/// </summary>
	private Dictionary<HeroType, HeroConfig> heroes = new Dictionary<HeroType, HeroConfig>();
	
	public bool Buddy1EnemiesDead
	{
		get
		{
			return enemySpawnerBuddy1.AreAllDead();
		}
	}
	
	public bool Buddy2EnemiesDead
	{
		get
		{
			return enemySpawnerBuddy2.AreAllDead();
		}
	}
	
	/// <summary>
	/// True when no character is alive, which includes the case where Hero.Characters is empty.
	/// </summary>
	public bool PartyDead
	{
		get
		{
			foreach (var tmp in Hero.Characters)
			{
				if (!tmp.unit.IsDead)
					return false;
			}
			
			return true;
		}
	}
	
	public void Init()
	{
		// The leader, deadman and mage get their dialog blocks here; the companions and the boss
		// get theirs when they are created.
		NGUITools.AddChild(Hero.Unit.gameObject, dialogBlockPrefab);
		NGUITools.AddChild(deadman, dialogBlockPrefab);
		GameObject mageChild = NGUITools.AddChild(mage, dialogBlockPrefab);
		mageChild.GetComponent<DialogBlock>().dialogPanel.transform.localPosition = Vector3.zero;
		// The mage needs a child named DialogPosition. Its dialog block is placed there, with the
		// panel at the block's origin.
		mageChild.transform.position = mage.transform.FindChild("DialogPosition").position;
		
		HeroData data = (HeroData)Hero.instance.heroView;
		heroes.Add(data.Type, new HeroConfig(){ unit = Hero.Unit, data = data });
		
		// Hold and double-tap input are turned off, godMode is set, and the weapon stays hidden
		// until TakeWeapon shows it.
		Hero.instance.enableHoldUpdate = false;
		Hero.instance.enableDoubleTap = false;
		Hero.Unit.godMode = true;
		Hero.Unit.HideWeapon();
		
		CreateFutureBuddy(1, HeroType.SwordsMan, swordsmanPosition);
		BaseUnit archer = CreateFutureBuddy(2, HeroType.Archer, archerPosition);
		archer.minJumpDistance = 0.01F;
		
		// These FSM variables keep the same units for the whole scene. HeroUnit and HeroGO instead
		// follow the leader and are refreshed after each swap.
		playMakerFSM.FsmVariables.GetFsmObject("axemanUnit").Value = heroes[HeroType.AxeMan].unit;
		playMakerFSM.FsmVariables.GetFsmObject("swordsmanUnit").Value = heroes[HeroType.SwordsMan].unit;
		playMakerFSM.FsmVariables.GetFsmObject("archerUnit").Value = heroes[HeroType.Archer].unit;
		
		playMakerFSM.FsmVariables.GetFsmGameObject("axemanGO").Value = heroes[HeroType.AxeMan].unit.gameObject;
		playMakerFSM.FsmVariables.GetFsmGameObject("swordsmanGO").Value = heroes[HeroType.SwordsMan].unit.gameObject;
		playMakerFSM.FsmVariables.GetFsmGameObject("archerGO").Value = heroes[HeroType.Archer].unit.gameObject;
		
		UpdatePlayMakerVariables();
		
		// InitEnemies must run before InitDialogLibrary. The boss dialog reads boss and bossGO,
		// which only the boss spawner's onEnemySpawned handler assigns, so the boss must have
		// spawned by then.
		InitEnemies();
		InitDialogLibrary();
		
		UIManager.TheMainUI.manaButtonCooldown.gameObject.SetActive(false);
		UIManager.TheMainUI.heathButtonCooldown.gameObject.SetActive(false);
		
		UIManager.TheMainUI.abilitiesBlock.SetActive(false);
		UIManager.TheMainUI.bagBlock.SetActive(false);
		
		// The FSM is enabled only after every variable, enemy and dialog it relies on is in place.
		playMakerFSM.enabled = true;
	}
	
	/// <summary>
	/// Builds a companion from new hero data with the given id and an empty long array, and
	/// registers that data with AccountState. It then instantiates the type's prefab at the given
	/// transform and equips it. Companions start in godMode and noobMode; AddBuddy turns noobMode
	/// off when a companion takes the lead.
	/// </summary>
	private BaseUnit CreateFutureBuddy(int id, HeroType type, Transform position)
	{
		HeroData data = HeroData.CreateNewHero(id, type, new long[0]);
		AccountState.UpdateHero(data);
		
		GameObject go = (GameObject)Instantiate(BaseGameManager.LoadPrefab(type), position.position, position.rotation);
		BaseUnit hero = go.GetComponent<BaseUnit>();
		Inventory.UpdateEquipment(data.HeroInventory, hero, false);
		
		NGUITools.AddChild(go, dialogBlockPrefab);
		
		heroes.Add(type, new HeroConfig(){ unit = hero, data = data });
		hero.godMode = true;
		hero.noobMode = true;
		
		return hero;
	}
	
	private void InitEnemies()
	{
		// Each spawner's handler sets the maximum health of every enemy it spawns, for example 20
		// for enemies from enemySpawnerFirst.
		enemySpawnerFirst.onEnemySpawned += delegate(BaseEnemy enemy) {
			enemy.maxHealth = 20F;
		};
		
		enemySpawnerBuddy1.onEnemySpawned += delegate(BaseEnemy enemy) {
			enemy.maxHealth = 15F;
		};
		
		enemySpawnerBuddy2.onEnemySpawned += delegate(BaseEnemy enemy) {
			enemy.maxHealth = 23F;
		};
		
		enemySpawnerLast.onEnemySpawned += delegate(BaseEnemy enemy) {
			enemy.maxHealth = 9F;
		};
		
		// Only the first enemy from the boss spawner becomes boss and gets a dialog block one unit
		// above its origin. Every enemy from this spawner must be a TutorialBoss, as the cast
		// requires, and each is sent toward bossTarget.
		enemySpawnerBoss.onEnemySpawned += delegate(BaseEnemy enemy) {
			if (boss == null)
			{
				boss = enemy;
				bossGO = boss.gameObject;
				
				GameObject go = NGUITools.AddChild(bossGO, dialogBlockPrefab);
				go.transform.localPosition = new Vector3(0F, 1F, 0F);
			}
			
			((TutorialBoss)enemy).moveDestination = bossTarget.transform;
		};
		
		EnemySpawner[] spawners = new EnemySpawner[] {
			enemySpawnerFirst,
			enemySpawnerBuddy1,
			enemySpawnerBuddy2,
			enemySpawnerBoss,
			enemySpawnerOthers
		};
		
		foreach (var tmp in spawners)
		{
			// Only spawners without a collider are spawned here; enemySpawnerLast is not in this
			// list.
			if (tmp.collider == null)
				tmp.SpawnAllEnemies();
		}
	}
	
	private DialogAction SpeechAction(HeroType heroType)
	{
		return SpeechAction(heroes[heroType].unit.gameObject);
	}
	
	/// <summary>
	/// The SoundEffects component is looked up each time the action runs, so a speaker without one
	/// stays silent.
	/// </summary>
	private DialogAction SpeechAction(GameObject go, string sfx = "SpeechSFX")
	{
		return new DialogAction(delegate() {
			SoundEffects sfxManager = go.GetComponentInChildren<SoundEffects>();
			if (sfxManager != null)
				sfxManager.PlaySFX(sfx);
		});
	}
	
	private void InitDialogLibrary()
	{
		DialogAction axemanSpeechAction = SpeechAction(HeroType.AxeMan);
		DialogAction archerSpeechAction = SpeechAction(HeroType.Archer);
		DialogAction swordsmanSpeechAction = SpeechAction(HeroType.SwordsMan);
		
		DialogAction mageSpeech1 = SpeechAction(mage);
		DialogAction mageSpeech2 = SpeechAction(mage, "Speech2SFX");
		
		DialogAction deadmanSpeech = SpeechAction(deadman);
		
		// In each item, the first Phrase argument is the speaker's index in the GameObject array,
		// as the paired speech actions show: here 0 is the deadman and 1 is the axeman. The
		// deadman's fourth and fifth phrases have no sound action.
		dialogLibrary.Add("deadman", new DialogLibrary.Item(
			new GameObject[] {
				deadman,
				heroes[HeroType.AxeMan].unit.gameObject
			},
			new Dialog.Phrase[] {
				new Dialog.Phrase(0, "NPC:Tutorial.Deadman.Phrase0", 0F, deadmanSpeech),
				new Dialog.Phrase(1, "NPC:Tutorial.Deadman.Phrase1", 0F, axemanSpeechAction),
				new Dialog.Phrase(0, "NPC:Tutorial.Deadman.Phrase2", 0F, deadmanSpeech),
				new Dialog.Phrase(0, "NPC:Tutorial.Deadman.Phrase3"),
				new Dialog.Phrase(0, "NPC:Tutorial.Deadman.Phrase4"),
				new Dialog.Phrase(1, "NPC:Tutorial.Deadman.Phrase5", 0F, axemanSpeechAction)
			},
			displayTime: null
		));
		
		dialogLibrary.Add("before_swordsman.part1", new DialogLibrary.Item(
			new GameObject[] { heroes[HeroType.SwordsMan].unit.gameObject },
			new Dialog.Phrase[] {
				new Dialog.Phrase(0, "NPC:Tutorial.BeforeSwordsman1.Phrase0", 2.5F, swordsmanSpeechAction)
			},
			displayTime: null
		));
		
		dialogLibrary.Add("before_swordsman.part2", new DialogLibrary.Item(
			new GameObject[] { heroes[HeroType.AxeMan].unit.gameObject },
			new Dialog.Phrase[] {
				new Dialog.Phrase(0, "NPC:Tutorial.BeforeSwordsman2.Phrase0", 1.5F, axemanSpeechAction)
			},
			displayTime: null
		));
		
		dialogLibrary.Add("swordsman", new DialogLibrary.Item(
			new GameObject[] {
				heroes[HeroType.SwordsMan].unit.gameObject,
				heroes[HeroType.AxeMan].unit.gameObject
			},
			new Dialog.Phrase[] {
				new Dialog.Phrase(0, "NPC:Tutorial.Swordsman.Phrase0", 0F, swordsmanSpeechAction),
				new Dialog.Phrase(1, "NPC:Tutorial.Swordsman.Phrase1", 0F, axemanSpeechAction),
				new Dialog.Phrase(0, "NPC:Tutorial.Swordsman.Phrase2", 0F, swordsmanSpeechAction),
				new Dialog.Phrase(1, "NPC:Tutorial.Swordsman.Phrase3", 0F, axemanSpeechAction)
			},
			displayTime: null
		));
		
		dialogLibrary.Add("swordsman_healed", new DialogLibrary.Item(
			new GameObject[] {
				heroes[HeroType.SwordsMan].unit.gameObject,
				heroes[HeroType.AxeMan].unit.gameObject
			},
			new Dialog.Phrase[] {
				new Dialog.Phrase(0, "NPC:Tutorial.SwordsmanHealed.Phrase0", 0F, swordsmanSpeechAction),
				new Dialog.Phrase(1, "NPC:Tutorial.SwordsmanHealed.Phrase1", 0F, axemanSpeechAction),
				new Dialog.Phrase(1, "NPC:Tutorial.SwordsmanHealed.Phrase2", 0F, axemanSpeechAction)
			},
			displayTime: null
		));
		
		dialogLibrary.Add("archer", new DialogLibrary.Item(
			new GameObject[] {
				heroes[HeroType.AxeMan].unit.gameObject,
				heroes[HeroType.SwordsMan].unit.gameObject,
				heroes[HeroType.Archer].unit.gameObject
			},
			new Dialog.Phrase[] {
				new Dialog.Phrase(2, "NPC:Tutorial.Archer.Phrase0", 0.0F, archerSpeechAction),
				new Dialog.Phrase(0, "NPC:Tutorial.Archer.Phrase1", 0.0F, axemanSpeechAction),
				new Dialog.Phrase(1, "NPC:Tutorial.Archer.Phrase2", 0.0F, swordsmanSpeechAction),
				new Dialog.Phrase(0, "NPC:Tutorial.Archer.Phrase3", 0.0F, axemanSpeechAction),
				new Dialog.Phrase(2, "NPC:Tutorial.Archer.Phrase4", 0.0F, archerSpeechAction),
				new Dialog.Phrase(1, "NPC:Tutorial.Archer.Phrase5", 0.0F, swordsmanSpeechAction),
				new Dialog.Phrase(0, "NPC:Tutorial.Archer.Phrase6", 0.0F, axemanSpeechAction),
				new Dialog.Phrase(2, "NPC:Tutorial.Archer.Phrase7", 0.0F, archerSpeechAction)
			},
			displayTime: null
		));
		
		dialogLibrary.Add("boss.part1", new DialogLibrary.Item(
			new GameObject[] {
				heroes[HeroType.AxeMan].unit.gameObject,
				heroes[HeroType.SwordsMan].unit.gameObject,
				heroes[HeroType.Archer].unit.gameObject
			},
			new Dialog.Phrase[] {
				new Dialog.Phrase(1, "NPC:Tutorial.Boss1.Phrase0", 0F, swordsmanSpeechAction),
				new Dialog.Phrase(0, "NPC:Tutorial.Boss1.Phrase1", 0F, axemanSpeechAction),
				new Dialog.Phrase(2, "NPC:Tutorial.Boss1.Phrase2", 0F, archerSpeechAction)
			},
			displayTime: null
		));
		
		dialogLibrary.Add("boss.part2", new DialogLibrary.Item(
			new GameObject[] { bossGO },
			new Dialog.Phrase[] {
				new Dialog.Phrase(0, "NPC:Tutorial.Boss2.Phrase0", 1.5F, boss.PlaySoundAction("ShortRoarSFX"))
			},
			displayTime: null
		));
		
		dialogLibrary.Add("boss.part3", new DialogLibrary.Item(
			new GameObject[] { heroes[HeroType.AxeMan].unit.gameObject },
			new Dialog.Phrase[] {
				new Dialog.Phrase(0, "NPC:Tutorial.Boss3.Phrase0", 1.0F, axemanSpeechAction)
			},
			displayTime: null
		));
		
		dialogLibrary.Add("mage.part1", new DialogLibrary.Item(
			new GameObject[] { mage },
			new Dialog.Phrase[] {
				new Dialog.Phrase(0, "NPC:Tutorial.Mage1.Phrase0", 2F, mageSpeech1)
			},
			displayTime: null
		));
		
		dialogLibrary.Add("mage.part2", new DialogLibrary.Item(
			new GameObject[] { mage },
			new Dialog.Phrase[] {
				new Dialog.Phrase(0, "NPC:Tutorial.Mage2.Phrase0", 2.0F, mageSpeech2)
			},
			displayTime: null
		));
	}
	
	private void TakeWeapon()
	{
		Statistics.AddFlurryEvent("StartGameTutorial.Step.Deadman");
		Hero.Unit.ShowWeapon();
	}

	private void AddSwordsman()
	{
		Statistics.AddFlurryEvent("StartGameTutorial.Step.Knight");
		AddBuddy(HeroType.SwordsMan);
		// AddBuddy has already made the swordsman the leader, so it is the swordsman whose hp
		// drops to 20% of base. For example, a base hp of 100 leaves 20.
		Hero.Unit.hp = 0.2F * Hero.Unit.BaseStats.hp;
	}
	
	private void AddArcher()
	{
		Statistics.AddFlurryEvent("StartGameTutorial.Step.Archer");
		AddBuddy(HeroType.Archer);
	}
	
	/// <summary>
	/// Hands the lead to the companion of the given type. The current Hero instance is destroyed at
	/// once, and the companion becomes leader in both AccountState and Hero. Its input limits are
	/// then set again on the new instance, and the former leader rejoins the party at the end of
	/// Hero.party. Finally, HeroUnit and HeroGO in the FSM are refreshed to point at the new
	/// leader.
	/// </summary>
	private void AddBuddy(HeroType type)
	{
		UIManager.Instance.RemoveHeroIcon(Hero.instance);
		
		BaseUnit lastUnit = Hero.Unit;
		HeroData lastData = (HeroData)Hero.instance.heroView;
		
		DestroyImmediate(Hero.instance);
		
		heroes[type].unit.noobMode = false;
		AccountState.SetLeader(heroes[type].data.Id); 
		Hero.SetHero(heroes[type].unit, heroes[type].data);
		Hero.instance.enableHoldUpdate = false;
		Hero.instance.enableDoubleTap = false;
		
		Hero.AddPartyMember(lastUnit, lastData, Hero.party.Count);
		
		UpdatePlayMakerVariables();
	}
	
	private void ShowHealthButton()
	{
		UIManager.TheMainUI.heathButtonCooldown.gameObject.SetActive(true);
	}
	
	private void ShowHPTutorialArrow()
	{
		UIManager.TheMainUI.ShowTutorialArrow(UIManager.TheMainUI.heathButtonCooldown.gameObject);
	}
	
	private void MakePartyAttackBoss()
	{
		// godMode is lifted for every hero, and each is held at the boss-fight spot for its type.
		// The three types in heroes each have a case in the switch.
		foreach (var pair in heroes)
		{
			HeroConfig config = pair.Value;
			config.unit.godMode = false;
			
			Transform target = null;
			switch (pair.Key)
			{
				case HeroType.Archer:
					target = archerAttackBossPosition;
				break;
				case HeroType.AxeMan:
					target = axemanAttackBossPosition;
				break;
				case HeroType.SwordsMan:
					target = swordsmanAttackBossPosition;
				break;
			}
			
			config.unit.HoldPosition(target);
		}
	}
	
	private void SaveTutorialProgress()
	{
		AccountState.Progress.Tutorial = true;
	}
	
	private void UpdatePlayMakerVariables()
	{
		playMakerFSM.FsmVariables.GetFsmObject("HeroUnit").Value = Hero.Unit;
		playMakerFSM.FsmVariables.GetFsmGameObject("HeroGO").Value = Hero.Unit.gameObject;
	}
	
	private void PlayDeathAnimation()
	{
		foreach (var character in Hero.Characters)
		{
			// Each burst spawns 0.4 units above the character, rotated -90 degrees about X, and
			// plays once with looping off. The music then fades out over 1.5 seconds.
			GameObject fx = (GameObject)Instantiate(deathBloodParticlesPrefab, character.transform.position + new Vector3(0.0F, 0.4F, 0.0F), Quaternion.Euler(new Vector3(-90F, 0F, 0F)));
			ParticleSystem particle = fx.particleSystem;
			particle.loop = false;
			particle.Play();
		}
		
		EffectsManager.instance.FadeOutMusic(1.5F);
	}
	
	private void MageTeleportAnimation()
	{
		GameObject fx = (GameObject)Instantiate(teleportEffectPrefab, mage.transform.position, Quaternion.Euler(-90F, 0F, 0F));
		fx.particleSystem.Play();
		
		// Clearing each nav path halts any movement the characters had in progress.
		foreach (var character in Hero.Characters)
			character.unit.navMeshAgent.ResetPath();
	}
	
	private void ResurrectParty()
	{
		Hero.instance.Resurect();
		
		foreach (var character in Hero.Characters)
		{
			character.unit.ForceCurrentPosition();
		}
	}
	
	private void PartyTeleportAnimation()
	{
		foreach (var character in Hero.Characters)
		{
			GameObject fx = (GameObject)Instantiate(teleportEffectPrefab, character.transform.position, Quaternion.Euler(-90F, 0F, 0F));
			fx.particleSystem.Play();
		}
	}
	
	private void ExitScene()
	{
		Statistics.AddFlurryEvent("StartGameTutorial.Step.Mage");
		// AccountState's heroes, including the ones registered for the tutorial, are cleared
		// before the main menu loads.
		AccountState.ClearHeroes();
		SceneLoader.LoadScene("MainMenu", true);
	}
}
