/*
 * Drives a stationary networked boss that teleports between arena points and fires fans of bullets
 * at the nearest hero. The master client picks a special in ChooseSpecial and passes a parameter
 * with it: the position index for a teleport, or the target's view ID for a shot. StartSpecial,
 * PerformSpecial and the animation events then play the special out on every client. Taking damage
 * arms the next teleport. The shot cooldown is synced through the serialized stream. Every bullet
 * in one volley shares a projectile id, so only the first hit per volley deals full damage.
 */
using System.Collections.Generic;

using UnityEngine;

/*
 * Маг_mage - телепортируется, стреляет пулями веером
 * */
public class MageNazgulBoss : MovingNetworkBoss
{
	/// <summary>
	/// The teleport points come from the arena manager, and ChooseSpecial only picks indexes 0 to
	/// 3.
	/// </summary>
	private List<Transform> magePosition = new List<Transform>();

	private int currentPosIndex;

	/// <summary>
	/// This flag is set in BaseApplyDamage and cleared when a teleport ends, so the boss only
	/// teleports after being hit since its last teleport.
	/// </summary>
	private bool isTeleportAllow;

	/// <summary>
	/// Holds the ids of volleys that have already landed a hit. It is never cleared, so each id
	/// gets full damage once.
	/// </summary>
	private HashSet<int> hitProjectileId = new HashSet<int>();

	private float lastShootSpecial;
	private float lastTeleportTime;
	private float mageBirthTime;

	/// <summary>
	/// The id shared by the next volley; it advances once per volley.
	/// </summary>
	private int currentProjectileId;
	
	protected override void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		base.OnPhotonInstantiate(info); 
		mageBirthTime = Time.time;
		
		magePosition = (BaseGameManager.current as NazgulArenaGameManager).magePos;
		nickNamePanel.nickNameLabel.text = Language.Get("NPC:MageNazgulNickName");
			
		// Starts the shot cooldown from spawn, so the first shot waits one full cooldown.
		lastShootSpecial = this.SyncLifeTime;
		
		// Removes the idle, run and attack transitions and events that the base just added. This
		// keeps the boss in place, acting only through the idle-to-special transition.
		this.stateMachine.GetStateByName("idle").RemoveTransition("idleToRun").RemoveTransition("idleToAttack");
		this.stateMachine.GetStateByName("run").RemoveTransition("runToIdle").RemoveTransition("runToAttack");
		this.stateMachine.RemoveTransitionEvent("toAttack").RemoveTransitionEvent("toRun").RemoveTransitionEvent("toIdleAfterRun");
	}

	protected override void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
	{
		base.OnPhotonSerializeView(stream, info);

		if (stream.isWriting) {
			stream.SendNext(this.lastShootSpecial);
		} else {
			 this.lastShootSpecial = (float)stream.ReceiveNext();
		}
	}

	/// <summary>
	/// Seconds since this client ran OnPhotonInstantiate. The teleport and shot timestamps are both
	/// kept on this clock.
	/// </summary>
	float SyncLifeTime {
		get {
			float delta = Time.time;
			return delta -  mageBirthTime;
		}
	}

	protected override Special ChooseSpecial(ref int param)
	{
		Special  teleportSpecial = GetSpecialByName("TeleportSpecial");
		// An armed teleport whose cooldown has passed takes priority over shooting. The loop
		// redraws until the index differs from the current one. For example, at position 2 a draw
		// of 2 repeats and a draw of 0 is kept.
		if (this.SyncLifeTime - lastTeleportTime > teleportSpecial.cooldown && isTeleportAllow) {
			do {
				param = Random.Range(0, 4);
			} while(currentPosIndex == param);

			return teleportSpecial;
		}

		Special shootSpecial = GetSpecialByName("ShootSpecial");
		if (this.SyncLifeTime - lastShootSpecial > shootSpecial.cooldown) {
			// The cooldown restarts even when no hero is found, so a failed search also waits a
			// full cooldown.
			lastShootSpecial = this.SyncLifeTime;
			targetEnemy = null;
			float distanceToTarget = float.MaxValue;
			foreach (BaseUnit enemy in enemiesCollector.FindEnemies(searchEnemyTypes)) {
				float distanceToEnemy = Vector3.Distance(enemy.transform.position, transform.position);
				if (distanceToEnemy < distanceToTarget) {
					targetEnemy = enemy;
					distanceToTarget = distanceToEnemy;
				}
			}

			if (targetEnemy != null) {
				// The target is sent as a view ID so that every client can resolve the same unit
				// in StartSpecial.
				param = targetEnemy.GetComponent<PhotonView>().viewID;
				return shootSpecial;
			}
		}
		return null;
	}

	protected override void StartSpecial()
	{
		base.StartSpecial();
		if (IsCurrentSpecial("ShootSpecial")) {
			// Resolves the target from the view ID stored as the special's parameter. If no view
			// matches, the previous target stays.
			PhotonView pv = PhotonView.Find((int)stateMachine["paramForSpecial"]);
			if (pv != null) {
				targetEnemy = pv.GetComponent<BaseUnit>();
			}

			PlayAnimation("powerball");
		}
		if (IsCurrentSpecial("TeleportSpecial")) {
			PlayAnimation("teleport1");
		}
	}
	
	protected override void PerformSpecial()
	{
		base.PerformSpecial();
		if (IsCurrentSpecial("ShootSpecial")){
			// Keeps turning toward the target for as long as the shot special runs.
			RotateToTargetAction().Perform();
		}
	}
	
	
	protected override void OnAnimationEvent(string eventName)
	{
		if (IsCurrentSpecial("ShootSpecial")) {
			if (eventName == "CreateArrow") {
				// On "CreateArrow", the first bullet is parented to the spawn point so that it
				// follows the hand until "ShootArrow".
				_bulletObject = Instantiate(newBulletPrefab, arrowSpawnPosition.transform.position, Quaternion.identity) as GameObject;

				_bulletObject.transform.parent = arrowSpawnPosition.transform;
				_bulletObject.transform.localPosition = Vector3.zero;
				_bulletObject.transform.localRotation = Quaternion.identity;
			}
			
			if (eventName == "ShootArrow") {
				if (_bulletObject != null) {
					NazgulBullet bullet = _bulletObject.GetComponent<NazgulBullet>();
					bullet.projectileId = currentProjectileId;
					bullet.Shoot(this, false, targetEnemy);
					bullet.onArrowHit += OnArrowHit;

					_bulletObject = null;
					
					// Each extra bullet is turned by 10 degrees times its index. With bulletsCount
					// 3, the bullets point at 0, 10 and 20 degrees from the first one.
					for (int bulletIndex = 1; bulletIndex < (int)CurrentSpecial["bulletsCount"]; bulletIndex++)
					{
						GameObject bulletSecondaryObject = Instantiate(newBulletPrefab, arrowSpawnPosition.transform.position, Quaternion.identity) as GameObject;
						
						bulletSecondaryObject.transform.parent = arrowSpawnPosition.transform;
						bulletSecondaryObject.transform.localPosition = Vector3.zero;
						bulletSecondaryObject.transform.localRotation = Quaternion.identity;
						
						bulletSecondaryObject.transform.RotateAround(bulletSecondaryObject.transform.position, Vector3.up , bulletIndex * 10);
						
						
						bullet = bulletSecondaryObject.GetComponent<NazgulBullet>();
						bullet.projectileId = currentProjectileId;
						bullet.Shoot(this, false, targetEnemy);
						bullet.onArrowHit += OnArrowHit;
					}
					
					// The id only advances when the first bullet exists, so one volley uses
					// exactly one id.
					currentProjectileId++;
				}
			}
			
			if (eventName == "AttackFinished"){
				StopSpecial();
			}
		} else if (IsCurrentSpecial("TeleportSpecial")) {
			if (eventName == "TeleportChangePosition") {
				// The index comes from the special's parameter. One outside the list is logged
				// instead of used.
				currentPosIndex = (int)stateMachine["paramForSpecial"];
				if (currentPosIndex < magePosition.Count) {
					this.transform.position = magePosition[currentPosIndex].position;
					PlayAnimation("teleport2");
				} else {
					Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Current position is not available: {0}, positions: {1}.", currentPosIndex, magePosition.Count);
				}
			}
			if (eventName == "AttackFinished"){
				this.isTeleportAllow = false;
				// The teleport cooldown counts from the end of the animation, not from when the
				// teleport was chosen.
				lastTeleportTime = this.SyncLifeTime;
				StopSpecial();
			}
		}
		else base.OnAnimationEvent(eventName);
		
		
	}
	
	protected override bool BaseApplyDamage (float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor)
	{
		// Any damage that reaches this path, whether local or received by RPC, arms the next
		// teleport.
		this.isTeleportAllow = true;
		return base.BaseApplyDamage(damage, knockDirection, knockPower, aggressor);
	}
	
	protected override void OnArrowHit(BaseUnit target, Bullet bullet){
		if (bullet is NazgulBullet) {
			var damageMultiplier = 1.0f;
			var projId = ((NazgulBullet)bullet).projectileId;
			// The first hit from a volley deals full strength and records the id. Later hits from
			// the same volley deal 25%. For example, if two of a fan's three bullets hit, they
			// deal 1.0 and then 0.25 times strength.
			if (hitProjectileId.Contains(projId)) {
				damageMultiplier = 0.25f;
			} else {
				hitProjectileId.Add(projId);
			}
			this.ApplyDamageOnUnit(target, damageMultiplier * FinalStats.str, GetSpecialByName("ShootSpecial")["knockback"], GetSpecialByName("ShootSpecial")["damageMultiplier"]);
		} else {
			base.OnArrowHit(target, bullet);
		}
	}
}
