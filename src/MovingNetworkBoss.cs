/*
 * Base for bosses whose behaviour is decided on the Photon master client and replayed on the other
 * clients. Awake is left empty, and all setup runs in OnPhotonInstantiate. That method rebuilds
 * the idle, run, attack, special and death wiring so that condition transitions only fire on the
 * master. Each state entry on the master sends an RPC (NetworkStartRun, NetworkStartAttack,
 * NetworkStartSpecial, NetworkPushEvent) that pushes the matching event on the others. Damage is
 * applied locally and then forwarded, and subclasses supply their specials through ChooseSpecial.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using FiniteStateMachineList;

/*
 * MovingNetworkBoss is a BaseEnemy moving to attack a target
 */
public class MovingNetworkBoss : BaseEnemy
{
	/// <summary>
	/// Only heroes, local or networked, are searched for as targets.
	/// </summary>
	protected static readonly UnitType[] searchEnemyTypes = {UnitType.Hero, UnitType.NetworkHero};

	private int minNazgulLevel = 3;
	
	public ParticleSystem attackEffect;
	
	public ParticleSystem fogEffect;

	public GameObject nickNamePrefab;
	protected NickNamePanel nickNamePanel;

	public PhotonView photonView{
		get{ return PhotonView.Get(this);}
	}
	
	/// <summary>
	/// Room custom properties are read as floats. A missing name fails the cast, since the indexer
	/// yields null.
	/// </summary>
	public float GetProperty(string name) {
		return (float)PhotonNetwork.room.customProperties[name];
		
	}
	
	public void SetProperty(string name, float value) {
		Hashtable properties = PhotonNetwork.room.customProperties;
		properties[name] = value;
		PhotonNetwork.room.SetCustomProperties(properties);
	}
	
	/// <summary>
	/// A read-modify-write of one float room property. For example, 5 plus 2 sends 7 for the whole
	/// table.
	/// </summary>
	public void AddValueToProperty(string name, float value) {
		Hashtable properties = PhotonNetwork.room.customProperties;
		properties[name] = (float)properties[name] + value;
		PhotonNetwork.room.SetCustomProperties(properties);
	}
	
	/// <summary>
	/// Left empty because the base setup must run only once the network object exists.
	/// OnPhotonInstantiate calls base.Awake instead.
	/// </summary>
	protected override void Awake()
	{
	}

	
	
	protected virtual void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		base.Awake();
		base.enabled = true;
		
		// A level of 0 falls back to the minimum of 3, and that value is written back to the
		// shared static.
		if (NazgulArenaGameManager.nazgulLevel == 0) {
			NazgulArenaGameManager.nazgulLevel = minNazgulLevel;
		}
		SetLevel(NazgulArenaGameManager.nazgulLevel);
		
		var stateIdle = this.stateMachine.GetStateByName("idle");
		var stateSpecial = this.stateMachine.GetStateByName("special");
		var stateRun = this.stateMachine.GetStateByName("run");
		var stateAttack = this.stateMachine.GetStateByName("attack");

		// The default idle/run transitions are replaced below with versions that only the master
		// client can trigger.
		stateIdle.RemoveTransition("idleToRun");
		stateRun.RemoveTransition("runToIdle");
		
		stateRun.AddEntryActions(new DelegateAction(() => {
			if (PhotonNetwork.isMasterClient){
				// Sends the chosen target's view ID so the other clients run toward the same unit.
				var param = targetEnemy.GetComponent<PhotonView>().viewID;
				photonView.RPC("NetworkStartRun", PhotonTargets.Others, param);
			}
		})).ResetCurrentActions(MoveToTargetAction());

		var IdleToRunTransition = Transition.ToState(stateRun, "idleToRun")
			.WithCondition(new DelegateCondition(() => {
				if (PhotonNetwork.isMasterClient) {
					return this.FindEnemyInRange(visibleRange);
				}

				return false;
		}));

		stateIdle.AddTransitionsAfter(IdleToRunTransition);


		var RunToIdleTransition = Transition.ToState(stateIdle, "runToIdle")
			.WithCondition(new DelegateCondition(() => {
				if (PhotonNetwork.isMasterClient) {
					if (!this.HasTarget()) {
						// When the target is lost, the master leaves run on its own through this
						// transition. It tells the others to go idle through the "OnIdle" event
						// transition.
						photonView.RPC("NetworkPushEvent", PhotonTargets.Others, "OnIdle", new object[0]);
						return true;
					}
				}
				return false;
			}));
		
		stateRun.AddTransitionsAfter(RunToIdleTransition);

		
		var toRunTransitionEvent = TransitionEvent.ToState(stateRun, "toRun").OnEvents("OnStartRun");
		var toIdleAfterRunTransitionEvent = TransitionEvent.ToState(stateIdle, "toIdleAfterRun").OnEvents("OnIdle");

		var toAttackTransitionEvent = TransitionEvent.ToState(stateAttack, "toAttack").OnEvents("OnAttack");

		stateIdle.RemoveTransition("idleToAttack");
		stateRun.RemoveTransition("runToAttack");

		// Attack and special checks are placed before idle's remaining transitions, while the run
		// check is added after them.
		var idleToAttackState = Transition.ToState(stateAttack, "idleToAttack")
			.WithCondition(new DelegateCondition(() => {
				if (PhotonNetwork.isMasterClient) {
					return FindEnemyInRange(attackRange);
				}
				return false;
			}));

		stateIdle.AddTransitionsBefore(idleToAttackState);

		
		var RunToAttackTransition = Transition.ToState(stateAttack, "runToAttack")
			.WithCondition(new DelegateCondition(() => {
				if (PhotonNetwork.isMasterClient) {
					return FindEnemyInRange(attackRange);
				}
				return false;
			}));

		stateRun.AddTransitionsAfter(RunToAttackTransition);

		stateAttack.AddEntryActions(new DelegateAction(() => {
			if (PhotonNetwork.isMasterClient) {
					var targetViewId = targetEnemy.GetComponent<PhotonView>().viewID;
					// Draws the attack variant in 1 to attacksCount. For example, with
					// attacksCount 3 it draws 1, 2 or 3. The same number is sent so that the other
					// clients play the same attack.
					attack = Random.Range(0, attacksCount) + 1;
					photonView.RPC("NetworkStartAttack", PhotonTargets.Others, attack, targetViewId);
			}
			this.attackEffect.Play();
		}));

		var toSpecialTransition = Transition.ToState(stateSpecial, "idleToSpecial")
			.WithCondition(new DelegateCondition(() => {
				if (PhotonNetwork.isMasterClient) {
					int param = 0;
					// ChooseSpecial may fill the parameter. The special and its parameter are
					// stored on the state machine and sent with position and rotation so the other
					// clients start the same special.
					Special special = this.ChooseSpecial(ref param);
					if (special != null) {
						this.stateMachine["special"] = special;
						this.stateMachine["paramForSpecial"] = param;
						
						photonView.RPC("NetworkStartSpecial", PhotonTargets.Others,
							          this.transform.position, this.transform.rotation, CurrentSpecial.name, param);
						return true;
					}
				}
				return false;
			}));

		stateIdle.AddTransitionsBefore(toSpecialTransition);

		// Death entry sends "OnDeath" to the others, posts "OnEnemyDeath" locally, then plays a
		// random numbered death clip. For example, a death name "death" with deathCount 2 plays
		// "death1" or "death2".
		this.stateMachine.GetStateByName("death").ResetEntryActions(
			NetworkPushEventAction("OnDeath"),
			PostNotificationAction("OnEnemyDeath"),
			new DelegateAction(() => {
				CancelInvoke("OnKnockbackFinished");
				PlayAnimation(animationRunner.deathAnimationName + (Random.Range(0, deathCount) + 1));
				_bloodEffect.Play();
				_decayEffect.Play();

				if (fogEffect != null) {
					fogEffect.enableEmission = false;
				}
			
				Destroy(this.hudHealthBar.transform.parent.gameObject);
			}));


		this.stateMachine.RemoveTransitionEvent("toFullIdle");
		
		this.stateMachine.AddEventTransitions(toAttackTransitionEvent, toRunTransitionEvent,
		                                      toIdleAfterRunTransitionEvent);

		// The nickname panel is parented to the boss so it follows it. Subclasses set its name
		// label after this base call.
		GameObject nickName = (GameObject)Instantiate(nickNamePrefab, transform.position, Quaternion.identity);
		nickNamePanel = nickName.GetComponent<NickNamePanel>();
		nickNamePanel.levelLabel.text = Language.GetFormatted("Hero:NicknamePanel.Level", level);
		nickName.transform.parent = transform;
		
	}
	
	protected virtual Special ChooseSpecial(ref int param)
	{
		Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Not implemented ChooseSpecial method, call from parent class. This method always return NULL. For {0}.", this.name);
		return null;
	}
	
	protected override void OnAnimationEvent(string eventName)
	{
		base.OnAnimationEvent(eventName);
		if (eventName == "AttackFinished"){
			StopSpecial();
		}
	}
	
	/// <summary>
	/// As a side effect, this sets targetEnemy to the nearest hero in range. It returns false,
	/// leaving the target as is, when none is found.
	/// </summary>
	protected bool FindEnemyInRange(float range)
	{
		List<BaseUnit> enemies = enemiesCollector.FindEnemiesInRangeFromPosition(this.transform.position, range, searchEnemyTypes);
		if (enemies.Count == 0) {
			return false;
		}
		
		float distanceToTarget = float.MaxValue;
		
		foreach (BaseUnit enemy in enemies) {
			float distanceToEnemy = Vector3.Distance(enemy.transform.position, transform.position);
			if (distanceToEnemy < distanceToTarget) {
				distanceToTarget = distanceToEnemy;
				targetEnemy = enemy;
			}
		}

		return true;
	}

	protected virtual void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
	}

	public override bool ApplyDamage(float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor)
	{
		// The local hit always uses the boss's back direction and zero knock power. Only a
		// successful hit is forwarded to the other clients.
		bool successApply = this.BaseApplyDamage(damage, -this.transform.forward, 0, aggressor);
		if (successApply) {
			photonView.RPC("NetworkApplyDamage", PhotonTargets.Others, 
			               damage, knockDirection, knockPower);
		}
		return successApply;
	}
	

	protected virtual bool BaseApplyDamage (float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor)
	{
		// Calls the BaseEnemy ApplyDamage directly, skipping this class's override, so the
		// forwarded hit does not send the RPC again.
		return base.ApplyDamage(damage, -this.transform.forward, 0, aggressor);
	}


	[RPC]
	protected void NetworkApplyDamage(float damage, Vector3 knockDirection, float knockPower)
	{
		// Replays a hit received from another client with no aggressor. Subclass overrides of
		// BaseApplyDamage therefore also run here.
		BaseApplyDamage(damage, -this.transform.forward, 0, null);
	}

	[RPC]
	protected void NetworkStartSpecial(Vector3 position, Quaternion rotation, string name, int param)
	{
		// The position and rotation are snapped to the sender's before starting, so the special
		// begins from the same pose on every client.
		this.transform.position = position;
		this.transform.rotation = rotation;
		
		stateMachine.PushEvent("OnSpecial",
		                       "special", GetSpecialByName(name),
		                       "paramForSpecial", param);
	}


	[RPC]
	protected void NetworkStartAttack(int attack, int targetViewId)
	{
		PhotonView pv = PhotonView.Find(targetViewId);
		if (pv != null) {
			this.targetEnemy = pv.GetComponent<BaseUnit>();
			this.attack = attack;
			stateMachine.PushEvent("OnAttack");
		}
	}

	[RPC]
	protected void NetworkStartRun(int targetViewId)
	{
		PhotonView pv = PhotonView.Find(targetViewId);
		if (pv != null) {
			this.targetEnemy = pv.GetComponent<BaseUnit>();
			stateMachine.PushEvent("OnStartRun");         
		}
	}

	[RPC]
	protected void NetworkPushEvent(string eventName, object[] data)
	{
		// Events arriving after this client considers the boss dead are dropped.
		if (IsDead) {
			return;
		}
		stateMachine.PushEvent(eventName, data);
	}
	
	
	protected DelegateAction NetworkPushEventAction(string eventName, params string[] syncKeys)
	{
		return new DelegateAction(() => {
			if (photonView.isMine) {
				// The keys and their current state-machine values are packed as pairs. For
				// example, keys ("a", "b") give ["a", valueA, "b", valueB].
				object[] data = new object[syncKeys.Length * 2];
				for (int i = 0; i < syncKeys.Length; i++) {
					data[2 * i] = syncKeys[i];
					data[2 * i + 1] = stateMachine[syncKeys[i]];
				}
				photonView.RPC("NetworkPushEvent", PhotonTargets.Others, eventName, data);
			}
		});
	}
}
