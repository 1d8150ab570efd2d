/*
 * Runs a networked dragon raid boss on a finite state machine. It sleeps until every room player
 * stands in the arena trigger, wakes, and then from idle lets the master client pick a special
 * about once per second and send it to the others by RPC. A rage timer forces a killing debuff
 * when it runs out; only the master advances it, and it is streamed with the health threshold and
 * the last attack time. Animation events drive each special's effects and damage. Hits are tested
 * only against the local Hero inside named collider children, and damage taken is relayed to other
 * clients and shown in the dragon UI.
 */
using System.Collections;
using System.Collections.Generic;
using FiniteStateMachineList;
using Holoville.HOTween;
using UnityEngine;

public class NetworkDragonBoss : BaseEnemy
{
	public float rageTime = 160;
	public Transform jawAttachPoint;
	public ParticleSystem debuffEffectPrefab;
	public ParticleSystem specialRanged1EffectPrefab;
	public ParticleSystem special4EffectPrefab;
	public ParticleSystem flyingAttackEffectPrefab;
	public ParticleSystem specialMelee1EffectPrefab;
	public GameObject flyingAttackGroundEffectPrefab;
	public GameObject flyingPreAttacGroundEfectPrefab;
	public ParticleSystem groundPilukaEffectPrefab;
	public Transform pilukaEffectPosition;
	public Transform melee1AttachPoint;
	private ParticleSystem specialRanged1Effect;
	private ParticleSystem special4Effect;
	private GameObject attackColliders;
	/// <summary>
	/// Children of the AttackColliders object, keyed by GameObject name. Attack code looks up names
	/// such as SpecialMelee1, SpecialFlight_ plus a sector digit, or SpecialRanged1_ plus a
	/// variant.
	/// </summary>
	private Dictionary<string, GameObject> colliderDict = new Dictionary<string, GameObject>();
	private GameObject highlightAttack;
	/// <summary>
	/// Children of DragonAttacksHighlights, keyed by name. ShowHighlightEffect fades them in and
	/// out before Melee1 and Range1 attacks.
	/// </summary>
	private Dictionary<string, GameObject> highlightsDict = new Dictionary<string, GameObject>();
	/// <summary>
	/// Seconds of fight time, counted by the master and streamed to the others. RageFactor divides
	/// it by rageTime, and ChooseSpecial sets it far negative once the kill debuff is chosen.
	/// </summary>
	private float timePassed;
	private bool blinkEffectStart;
	private float lastHurtAllSpecial;
	public PhotonView photonView
	{
		get { return PhotonView.Get(this); }
	}

	private static readonly UnitType[] searchEnemyTypes = { UnitType.Hero, UnitType.NetworkHero };

	/// <summary>
	/// Health fraction that triggers the next flight phase. It drops by 0.2 each time, so flights
	/// start below 81%, 61%, 41%, 21% and 1% of base hp.
	/// </summary>
	private float healthChecker = 0.81f;

	private float dragonBirthTime;
	private float lastDragonAttackTime;
	private int minDragonLevel = 20;
	
	public float GetProperty(string name)
	{
		return (float) PhotonNetwork.room.customProperties[name];
	}

	public void SetProperty(string name, float value)
	{
		var h = PhotonNetwork.room.customProperties;
		h[name] = value;
		PhotonNetwork.room.SetCustomProperties(h);
	}

	/// <summary>
	/// Reads the current room value as a float, adds to it and writes it back through
	/// SetCustomProperties.
	/// </summary>
	public void AddValueToProperty(string name, float value)
	{
		var h = PhotonNetwork.room.customProperties;
		h[name] = (float) h[name] + value;
		PhotonNetwork.room.SetCustomProperties(h);
	}
	
	/// <summary>
	/// Left empty so that base initialisation waits for OnPhotonInstantiate, which calls base.Awake
	/// before rewiring the state machine.
	/// </summary>
	protected override void Awake()
	{
	}

	void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		base.Awake();
		dragonBirthTime = Time.time;
		// A level of 0 means none was set, so the dragon falls back to minDragonLevel (20).
		if (DragonArenaGameManager.dragonLevel == 0)
			DragonArenaGameManager.dragonLevel = minDragonLevel;
		SetLevel(DragonArenaGameManager.dragonLevel);
		highlightAttack = GameObject.Find("DragonAttacksHighlights");
		foreach (var t in (highlightAttack.GetComponentsInChildren<Transform>()))
		{
			// GetComponentsInChildren also returns the parent's own Transform, so it is skipped
			// here. Duplicate child names would make Add throw.
			if (t.gameObject.name == "DragonAttacksHighlights") continue;
			highlightsDict.Add(t.gameObject.name, t.gameObject);
		}

			lastDragonAttackTime = SyncLifeTime();
		attackColliders = GameObject.Find("AttackColliders");
		foreach (var t in (attackColliders.GetComponentsInChildren<Transform>()))
		{
			if (t.gameObject.name == "AttackColliders") continue;
			colliderDict.Add(t.gameObject.name, t.gameObject);
		}

		// Idle is rewired so the dragon never runs or makes plain attacks. Its only exit is the
		// idleToSpecial transition below.
		stateMachine.GetStateByName("run").Clear();
		var idle = stateMachine.GetStateByName("idle").RemoveTransition("idleToRun")
			.RemoveTransition("idleToAttack");
		stateMachine.GetStateByName("attack").ResetCurrentActions();
		var special = stateMachine.GetStateByName("special");
		idle.ResetEntryActions(PlayAnimationAction("idleBattle"));
		var idleToSpecialTransition = Transition.ToState(special, "idleToSpecial")
			.WithCondition(new DelegateCondition(() =>
			{
				// Only the master decides, and at most once per second of SyncLifeTime. It stores
				// the special and its random value in the state machine and sends both by RPC, so
				// every client plays the same variant.
				if (PhotonNetwork.isMasterClient && SyncLifeTime() - lastDragonAttackTime > 1)
				{
					lastDragonAttackTime = SyncLifeTime();
					long rand;
					var s = ChooseSpecial(out rand);
					if (s != null)
					{
						stateMachine["special"] = s;
						stateMachine["randomForSpecial"] = rand;
						photonView.RPC("NetworkStartSpecial", PhotonTargets.Others, CurrentSpecial.name, rand);
						return true;
					}
				}
				return false;
			}));

		idle.AddTransitionsAfter(idleToSpecialTransition);

		// Death cancels all Invoke calls, which stops any repeating AttackEnemies. It then clears
		// colliderDict and destroys the collider holder.
		stateMachine.GetStateByName("death").ResetEntryActions(new DelegateAction(() =>
		{
			DelegateNotificationCenter.DefaultCenter.PostNotification(this, "OnEnemyDeath");
			CancelInvoke();
			PlayAnimation(animationRunner.deathAnimationName + (Random.Range(0, deathCount) + 1));
			_bloodEffect.Play();
			Destroy(hudHealthBar.gameObject);
			colliderDict.Clear();
			Destroy(attackColliders);
		}));

		// While sleeping and waking the dragon has UnitType.None. Leaving awake restores Enemy and
		// starts the hurt-all cooldown from that moment.
		var sleep = State.WithName("sleep").AddEntryActions(new DelegateAction(() =>
		{
			PlayAnimation("flightStart");
			type = UnitType.None;
		}));
		var wakeUp = State.WithName("awake", "OnAwakeFinished").AddEntryActions(new DelegateAction(() =>
		{
			// Only the master fires the sleep trigger, so it tells the others to push
			// OnSleepFinished and follow it into awake. The AwakeFinished animation event then
			// moves each client to idle.
			if (PhotonNetwork.isMasterClient)
				photonView.RPC("NetworkPushEvent", PhotonTargets.Others, "OnSleepFinished");
			UIManager.TheMainUI.DragonStats.timeLabel.text = AnimationHelper.ConvertTime(rageTime);
			PlayAnimation("awakeFlightFinish");
		})).AddExitActions(new DelegateAction(() =>
		{
			lastHurtAllSpecial = SyncLifeTime();
			type = UnitType.Enemy;
		}));
		var sleepToAwake = TransitionEvent.ToState(wakeUp, "toAwake").OnEvents("OnSleepFinished");
		var awakeToIdle = TransitionEvent.ToState(idle, "toIdleAfterAwake").OnEvents("OnAwakeFinished");
		stateMachine.AddEventTransitions(awakeToIdle, sleepToAwake);
		stateMachine.RemoveTransitionEvent("toFullIdle");
		stateMachine.StartFrom(sleep);
		var sleepTrigger = Transition.ToState(wakeUp, "sleepToAwake").WithCondition(new DelegateCondition(() =>
		{
			// Wakes once the number of players inside the arena trigger equals the room's player
			// count, then disables that trigger.
			if (PhotonNetwork.isMasterClient && PhotonNetwork.room != null &&
				NetworkAreaTrigger.PlayersInArea == PhotonNetwork.room.playerCount)
			{
				NetworkAreaTrigger.colliderTrigger.enabled = false;
				return true;
			}
			return false;
		}));
		sleep.AddTransitionsBefore(sleepTrigger);
	}

	protected override void Start()
	{
		base.Start();
		// The dragon's own HUD bar is hidden; DragonStats.healthBar shows its health instead.
		animationRunner.animation["special4"].speed = 1.5f;
		hudHealthBar.gameObject.SetActive(false);
	}

	protected override void Update()
	{

		base.Update();
		// Only the master counts time, and not while asleep, waking or dead; other clients get
		// timePassed from the stream. Example: rageTime 160 and timePassed 150 give RageFactor
		// 0.9375, so the label shows 10 seconds left and the blink starts just after.
		if (PhotonNetwork.isMasterClient && !InState("sleep") && !InState("awake") && !InState("death"))
			timePassed += Time.deltaTime; 
		if (timePassed > 0)
			UIManager.TheMainUI.DragonStats.timeLabel.text = AnimationHelper.ConvertTime((1 - RageFactor) * rageTime);
		if ((1 - RageFactor) * rageTime < 10 && !blinkEffectStart)
		{
			blinkEffectStart = true;
			UIManager.TheMainUI.DragonStats.BlinkEffect(true);
		}
	}

	private Special ChooseSpecial(out long rand)
	{
		// Defaults to 0 or 1, and is overwritten by the branches that need a variant.
		rand = Random.Range(0, 2);
		// Running out of rage time beats every other special. The far negative timePassed clamps
		// RageFactor to 0, so the kill debuff is not chosen again and the timer label stops
		// updating.
		if (RageFactor >= 1)
		{
			timePassed = -100000;
			return GetSpecialByName("SpecialKillDebuff");
		}
		var hurtAll = GetSpecialByName("SpecialHurtAll");
		if (SyncLifeTime() - lastHurtAllSpecial > hurtAll.cooldown)
		{
			return hurtAll;
		}
		// Only one threshold is used per call. If hp drops from 100% to 50%, a flight starts now
		// (threshold becomes 0.61) and another on a later pick (threshold becomes 0.41).
		// ShootFireBall reads the value set here as fireball sectors, one digit at a time.
		if (hp/BaseStats.hp < healthChecker)
		{
			healthChecker -= 0.2f;
			var flightRand = Random.Range(0, 10);
			if (flightRand < 1) rand = 506413250;
			else if (flightRand < 2) rand = 523165310;
			else if (flightRand < 3) rand = 105346210;
			else if (flightRand < 4) rand = 534065301;
			else if (flightRand < 5) rand = 106301053;
			else if (flightRand < 6) rand = 65314205;
			else if (flightRand < 7) rand = 150310245;
			else rand = 426503515;
			return GetSpecialByName("FlightPhase");
		}
		
		
		// Weighted pick over specials by their rate values. The first special whose running total
		// exceeds r is tried; if its case declines, the break leaves the switch and the loop tries
		// the next ones, whose totals also exceed r. With rates 0.3 then 0.4 and r at 0.5, the
		// first (total 0.3) is passed over and the second (total 0.7) is tried. Specials with no
		// case here are passed over the same way, and null keeps the dragon in idle.
		var r = Random.value;
		var accum = 0.0f;
		
		foreach (var s in specials)
		{
			accum += s["rate"];
			if (r < accum)
			{
				switch (s.name)
				{
					case "SpecialMelee1":
						// Melee specials are used only when a hero is within attackRange.
						if (enemiesCollector.FindEnemiesInRangeFromPosition(transform.position, attackRange, searchEnemyTypes).Count >
							0)
							return s;
						break;
					case "SpecialMelee2":
						if (enemiesCollector.FindEnemiesInRangeFromPosition(transform.position, attackRange, searchEnemyTypes).Count >
							0)
						{
							// The int overload of Random.Range excludes the upper bound, so the
							// variant is 1, 2 or 3.
							rand = Random.Range(1, 4);
							return s;
						}
						break;
					case "SpecialRange1":
						// Variant 3 half the time, and 1 or 2 a quarter of the time each.
						var pos = Random.Range(0f, 1f);
						if (pos < 0.5f)
						{
							rand = 3;
						}
						else if (pos < 0.75f)
						{
							rand = 1;
						}
						else rand = 2;
						return s;
				}
			}
		}
		return null;
	}

	protected override void StartSpecial()
	{
		base.StartSpecial();
		if (IsCurrentSpecial("SpecialHurtAll"))
		{
			PlayAnimation("special4");
		}
		else if (IsCurrentSpecial("SpecialKillDebuff"))
		{
			// Reaching the kill debuff means the raid timed out, which is logged before the debuff
			// effect is attached to the jaw.
			Statistics.AddFlurryEvent("Raid", "LoseReason", RaidLoseReason.TimeOut, "PartyMemberCount", PhotonNetwork.countOfPlayersInRooms);
			PlayAnimation("deathBuff");
			var t = Instantiate(debuffEffectPrefab, jawAttachPoint.position, Quaternion.identity) as ParticleSystem;
			t.transform.parent = jawAttachPoint;
			t.transform.localPosition += new Vector3(-40, -50, 0);
			Destroy(t.gameObject, 5);
		}
		else if (IsCurrentSpecial("FlightPhase"))
		{
			PlayAnimation("flightStart");
		}
		else if (IsCurrentSpecial("SpecialMelee1"))
		{
			StartCoroutine(ShowHighlightEffect(0.3f, highlightsDict["SpecialMelee1"]));
			PlayAnimation("specialMelee1");
			var t = Instantiate(specialMelee1EffectPrefab, melee1AttachPoint.position, Quaternion.identity) as ParticleSystem;
			t.transform.parent = melee1AttachPoint;
			Destroy(t.gameObject, 4);
		}
		else if (IsCurrentSpecial("SpecialMelee2"))
		{
			// Animation names carry the variant, for example specialMelee2_2 when randomForSpecial
			// is 2.
			PlayAnimation("specialMelee2_" + stateMachine["randomForSpecial"]);
		}
		else if(IsCurrentSpecial("SpecialRange1"))
		{
			StartCoroutine(ShowHighlightEffect(0.3f, highlightsDict["SpecialRange1_" + stateMachine["randomForSpecial"]]));
			PlayAnimation("specialRanged1_" + stateMachine["randomForSpecial"]);
		}
	}

	protected override void StopSpecial()
	{
		if (IsCurrentSpecial("SpecialRange1"))
		{
			// specialRanged1Effect is the effect created on the FireStarted event. The hurt-all
			// cooldown restarts from this stop.
			Destroy(specialRanged1Effect.gameObject, 2.0f);
		}
		if (IsCurrentSpecial("SpecialHurtAll"))
		{
			lastHurtAllSpecial = SyncLifeTime();
			Destroy(special4Effect.gameObject, 5.0f);
		}
		base.StopSpecial();
	}

	private void FlyBack()
	{
		PlayAnimation("flightFinish");
	}

	protected override void OnAnimationEvent(string eventName)
	{
		if (IsCurrentSpecial("SpecialRange1"))
		{
			if (eventName == "FireStarted")
			{
				specialRanged1Effect =
					Instantiate(specialRanged1EffectPrefab, jawAttachPoint.position, Quaternion.identity) as ParticleSystem;
				specialRanged1Effect.transform.parent = jawAttachPoint;
				specialRanged1Effect.transform.localRotation = Quaternion.Euler(30, 270, 0);
				specialRanged1Effect.transform.localPosition += new Vector3(-40, -50, 0);
				// Cancelling first keeps a single repeat running. Damage checks start 1.5 s after
				// the fire begins and repeat every 0.6 s until AttackFinished cancels them.
				CancelInvoke("AttackEnemies");
				InvokeRepeating("AttackEnemies", 1.5f, 0.6f);
			}
			else if (eventName == "AttackFinished")
			{
				PlayIdleAnimationAction().Perform();
				CancelInvoke("AttackEnemies");
				StopSpecial();
			}
		}
		else if (IsCurrentSpecial("SpecialHurtAll"))
		{
			if (eventName == "AttackStarted")
			{
				special4Effect =
					Instantiate(special4EffectPrefab, jawAttachPoint.position, Quaternion.identity) as ParticleSystem;
				special4Effect.transform.parent = jawAttachPoint;
				special4Effect.transform.localRotation = Quaternion.Euler(0, 270, 0);
			}
			else if (eventName == "ApplyDamage")
			{
				AttackEnemies();
			}
			else if (eventName == "AttackFinished")
			{
				PlayIdleAnimationAction().Perform();
				StopSpecial();
			}
		}
		else if (IsCurrentSpecial("FlightPhase"))
		{
			if (eventName == "PrepareToFly")
			{
			}
			else if (eventName == "FlyStarted")
			{
				// The dragon cannot be targeted while airborne. ShootFireBall is started by name
				// and finishes by invoking FlyBack.
				type = UnitType.None;
				StartCoroutine("ShootFireBall");
			}
			else if (eventName == "DragonLanded")
			{
				type = UnitType.Enemy;
				DragonLandedAttack();
			}
			else if (eventName == "FlightFinished")
			{
				StopSpecial();
			}
		}
		else if (IsCurrentSpecial("SpecialKillDebuff"))
		{
			if (eventName == "StartDebuff")
			{
				AttackEnemies();
			}
			else if (eventName == "AttackFinished")
			{
				StopSpecial();
			}
		}
		else
		{
			base.OnAnimationEvent(eventName);
			// Specials not handled above, such as SpecialMelee1 and SpecialMelee2, end on
			// AttackFinished here.
			if (eventName == "AttackFinished")
				StopSpecial();
			if (eventName == "DragonLanded")
				DragonLandedAttack();
			if (eventName == "AwakeFinished")
			{
				stateMachine.PushEvent("OnAwakeFinished");
			}
		}
		
	}
	
	private void DragonLandedAttack()
	{
		// Outside a flight phase the landing uses knockback 10 and multiplier 1.5; during one, the
		// special's own values apply. The hit area reuses the SpecialMelee1 collider, and only the
		// local Hero is tested.
		float knockback = 10; float damageMultiplier = 1.5f;
		if (IsCurrentSpecial("FlightPhase"))
		{
			knockback = CurrentSpecial["knockback"];
			damageMultiplier = CurrentSpecial["groundDamageMultiplier"];
		}
		if (DragonAttackTrigger.IsInside(colliderDict["SpecialMelee1"].collider, Hero.Position))
		{
			ApplyDamageOnUnit(Hero.Unit, knockback, damageMultiplier);
			Camera.main.GetComponent<CameraFollowTargets>().ShakeCamera(0.4f, 0.2f);
		}
		var pilukaEffect = Instantiate(groundPilukaEffectPrefab, pilukaEffectPosition.position, pilukaEffectPosition.rotation) as ParticleSystem;
		Destroy(pilukaEffect.gameObject, 3.0f);
	}
	
	private IEnumerator ShootFireBall()
	{
		// Reads randomForSpecial from its lowest digit up, one sector per ball. Example: 123 with
		// ballCount 3 gives sectors 3, 2 and 1, because the value is divided by 10 before each
		// spawn and the next digit is taken after it.
		yield return new WaitForSeconds(3);
		var randominate = (long) stateMachine["randomForSpecial"];
		var s = randominate%10;
		for (var i = 0; i < CurrentSpecial["ballCount"]; i++)
		{
			randominate /= 10;
			var fireEffectPosition = colliderDict["SpecialFlight_" + s].transform.position;
			var randPos = Random.Range(-1f, 1f);
			// Each ball starts 15 units above its sector, offset up to 1 unit in x, and falls to
			// the sector at speed 9. On arrival iTween calls FireBallArrived on this object with
			// the position and the sector.
			var flyingAttackEffect = Instantiate(flyingAttackEffectPrefab,
				fireEffectPosition + new Vector3(randPos, 15, 0), Quaternion.identity) as ParticleSystem;
			iTween.MoveTo(flyingAttackEffect.gameObject, iTween.Hash("position", fireEffectPosition,
					"speed", 9f, "easetype", iTween.EaseType.linear, "oncomplete", "FireBallArrived",
					"oncompletetarget", gameObject, "oncompleteparams", new object[] { fireEffectPosition, s }));
			var gEffect = Instantiate(flyingPreAttacGroundEfectPrefab,
				fireEffectPosition + new Vector3(randPos, 0, 0), Quaternion.identity) as GameObject;
			s = randominate%10;
			Destroy(flyingAttackEffect.gameObject, 2.0f);
			Destroy(gEffect, 1.5f);
			// Balls are spaced 0.5 to 1 s apart. FlyBack plays flightFinish half a second after
			// the last one.
			yield return new WaitForSeconds(Random.Range(.5f, 1));
		}
		Invoke("FlyBack", 0.5f);
	}

	private void FireBallArrived(object[] param)
	{
		var fireBallPosition = (Vector3) param[0];
		var s = (long) param[1];
		var bGroundEffect = Instantiate(flyingAttackGroundEffectPrefab, fireBallPosition, Quaternion.identity) as GameObject;
		Destroy(bGroundEffect, 2.5f);
		// AttackEnemies reads this sector to pick the SpecialFlight_ collider, so each ball's
		// damage is tested in its own sector.
		stateMachine["sectorForSpecial"] = s;
		AttackEnemies();
	}

	protected override void AttackEnemies()
	{
		var damageMultiplier = CurrentSpecial["damageMultiplier"];
		var knockback = CurrentSpecial["knockback"];
		if (IsCurrentSpecial("FlightPhase"))
		{
			if (DragonAttackTrigger.IsInside(colliderDict["SpecialFlight_" + stateMachine["sectorForSpecial"]].collider,
				Hero.Position))
			{
				ApplyDamageOnUnit(Hero.Unit, knockback, damageMultiplier);
			}
		}
		else if (IsCurrentSpecial("SpecialMelee2"))
		{
			if (DragonAttackTrigger.IsInside(colliderDict["SpecialMelee2_" + stateMachine["randomForSpecial"]].collider,
				Hero.Position))
			{
				ApplyDamageOnUnit(Hero.Unit, knockback, damageMultiplier);
			}
		}
			else if (IsCurrentSpecial("SpecialRange1"))
		{
			if (DragonAttackTrigger.IsInside(colliderDict["SpecialRanged1_" + stateMachine["randomForSpecial"]].collider,
				Hero.Position))
			{
				ApplyDamageOnUnit(Hero.Unit, knockback, damageMultiplier);
			}
		}
		else if (IsCurrentSpecial("SpecialKillDebuff"))
		{
			if (DragonAttackTrigger.IsInside(colliderDict["SpecialKillDebuff"].collider, Hero.Position))
			{
				// The debuff goes on the local hero only. The blood effect, when it loads, is
				// started on every other unit except this dragon, with a duration of 100000.
				Buff.AddBuff(Hero.Unit, new DragonKillDebuff(Hero.Unit, CurrentSpecial["damagePercent"], "DragonDebuffFx"));
				var bloodVFX = (GameObject)Resources.Load("DragonDebuffFx");
				foreach (var hero in BaseUnit.all)
				{
					if (hero.gameObject != Hero.Unit.gameObject && hero.gameObject != gameObject && bloodVFX != null)
						ScrollMagic.BaseAbility(bloodVFX, null, hero, 100000.0f);
				}
			}
		}
		else if (DragonAttackTrigger.IsInside(colliderDict[CurrentSpecial.name].collider, Hero.Position))
		{
			ApplyDamageOnUnit(Hero.Unit, knockback, damageMultiplier);
		}
	}

	public override bool ApplyDamage(float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor)
	{
		// The caller's knock direction and power are replaced by -transform.forward and 0. Only
		// damage that landed is relayed, and NetworkApplyDamage does not relay again.
		var damaged = base.ApplyDamage(damage, -transform.forward, 0, aggressor);

		if (damaged)
		{
			photonView.RPC("NetworkApplyDamage", PhotonTargets.Others, damage, knockDirection, knockPower);
		}
		UIManager.TheMainUI.DragonStats.healthBar.sliderValue = hp / BaseStats.hp;
		return damaged;
	}

	[RPC]
	private void NetworkPushEvent(string eventName)
	{
		// Events are ignored once the dragon is dead, so a late RPC does not move it to another
		// state.
		if (!IsDead)
		{
			stateMachine.PushEvent(eventName);
		}
	}

	[RPC]
	private void NetworkApplyDamage(float damage, Vector3 knockDirection, float knockPower)
	{
		base.ApplyDamage(damage, -transform.forward, 0, null);
		UIManager.TheMainUI.DragonStats.healthBar.sliderValue = hp / BaseStats.hp;
	}

	[RPC]
	private void NetworkStartSpecial(string specialName, long rand)
	{
		// Non-master clients enter the special through the OnSpecial event with the master's
		// special and random value, so variant-based animations and colliders match.
		stateMachine.PushEvent("OnSpecial", "special", GetSpecialByName(specialName), "randomForSpecial", rand);
	}

	private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		// Read order must match write order: threshold, then last attack time, then timer.
		if (stream.isWriting)
		{
			stream.SendNext(healthChecker);
			stream.SendNext(lastDragonAttackTime);
			stream.SendNext(timePassed);
		}
		else
		{
			healthChecker = (float) stream.ReceiveNext();
			lastDragonAttackTime = (float) stream.ReceiveNext();
			timePassed = (float) stream.ReceiveNext();
		}
	}

	private float RageFactor
	{
		get
		{
			// Lerp clamps its factor, so the result is between 0 and 1. A timePassed of 80 with
			// rageTime 160 gives 0.5, and any negative timePassed gives 0.
			return Mathf.Lerp(0, 1, timePassed/rageTime);
		}
	}

	private IEnumerator ShowHighlightEffect(float delayToHide, GameObject effect)
	{
		// Raises the _TintColor alpha by deltaTime each frame, about one second from 0 to 1, holds
		// for delayToHide, then fades back to 0.
		var rend = effect.GetComponent<Renderer>();
		var col = rend.material.GetColor("_TintColor");
		while (col.a < 1)
		{
			col.a += Time.deltaTime;
			rend.material.SetColor("_TintColor", col);
			yield return new WaitForEndOfFrame();
		}
		yield return new WaitForSeconds(delayToHide);
		while(col.a > 0)
		{
			col.a -= Time.deltaTime;
			rend.material.SetColor("_TintColor", col);
			yield return new WaitForEndOfFrame();
		}
 	}

	void OnPhotonCustomRoomPropertiesChanged()
	{
	}

	private float SyncLifeTime()
	{
		// Seconds since this client's own OnPhotonInstantiate, so the value is local to each
		// client.
		return Time.time - dragonBirthTime;
	}
}
