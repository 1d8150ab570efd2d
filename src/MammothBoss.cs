/*
 * Adds a stomp special to a rhino-type enemy. Once its cooldown has passed, the boss runs to a
 * fixed scene position, turns to its target and plays a range attack whose variant depends on
 * remaining health. On the animation's damage event it launches a ground projectile whose hit
 * callback applies the stomp's knockback and damage multiplier. Stopping the stomp restarts the
 * cooldown clock and clears the stomp flag; other specials fall through to the base class.
 */
using UnityEngine;
public class MammothBoss : RhinoEnemy
{
	public ParticleSystem stompAttackEffect;

	private Transform bossStompTransform;
	private float lastStompSpecial;
	private bool isStartStomp;

	protected override void Awake()
	{
		base.Awake();
		lastStompSpecial = Time.time;
		// Needs an object named BossPosition in the scene, because GameObject.Find returns null
		// when none exists.
		bossStompTransform = GameObject.Find("BossPosition").transform;
	}

	protected override Special ChooseSpecial(ref int par)
	{
		Special stompSpecial = GetSpecialByName("StompSpecial");

		if (stompSpecial != null && Time.time - lastStompSpecial > stompSpecial.cooldown)
		{
			// Below half health picks variant 1, otherwise 2. For example, 400 of 1000 hp gives
			// 0.4, so par is 1.
			if (hp / FinalStats.hp < 0.5f)
			{
				par = 1;
			}
			else
			{
				par = 2;
			}
			return stompSpecial;
		}

		return base.ChooseSpecial(ref par);
	}

	protected override void StartSpecial()
	{
		base.StartSpecial();

		if (IsCurrentSpecial("StompSpecial"))
		{
			SetDestinationCorrected(bossStompTransform.position);
			PlayAnimation("run");

			CancelInvoke("StartStomp");
			// The delay is the travel time at agent speed, so 12 units at speed 4 calls StartStomp
			// after 3 s. The cancel stops a repeated start from queueing two stomps.
			Invoke("StartStomp", Vector3.Distance(transform.position, bossStompTransform.position) / navMeshAgent.speed);
		}
	}

	protected override void PerformSpecial()
	{
		base.PerformSpecial();

		// The boss tracks the target only after StartStomp has run, not while it is still running
		// to the position.
		if (IsCurrentSpecial("StompSpecial") && isStartStomp)
		{
			RotateToTargetAction().Perform();
		}
	}

	protected override void StopSpecial()
	{
		if (IsCurrentSpecial("StompSpecial"))
		{
			lastStompSpecial = Time.time;
			isStartStomp = false;
		}

		base.StopSpecial();
	}

	private void StartStomp()
	{
		isStartStomp = true;
		RotateToTargetAction().Perform();

		PlayAnimation("attackRange" + (int)stateMachine["parameterForSpecial"]);
	}

	protected override void OnArrowHit(BaseUnit target, Bullet bullet)
	{
		Special special = GetSpecialByName("StompSpecial");
		ApplyDamageOnUnit(target, (float)special["knockback"], (float)special["damageMultiplier"]);
	}

	protected void StopStompEffect()
	{
		stompAttackEffect.Stop();
	}

	protected override void OnAnimationEvent(string eventName)
	{
		if(IsCurrentSpecial("StompSpecial")) {
			if(eventName == "ApplyDamage") {
				Transform projectileTransform = arrowSpawnPosition.transform;
				_bulletObject = Instantiate(newBulletPrefab, projectileTransform.position, projectileTransform.rotation) as GameObject;
				MammothBossBullet arrow = _bulletObject.GetComponent<MammothBossBullet>();

				arrow.Shoot(this, false, targetEnemy);
				arrow.onArrowHit += OnArrowHit;
				_bulletObject = null;

				if (stompAttackEffect.gameObject.activeSelf)
				{
					// Matches the effect's rotation to the boss's yaw less 90 degrees, converted
					// to radians.
					stompAttackEffect.startRotation = (transform.eulerAngles.y - 90) * Mathf.Deg2Rad;
					stompAttackEffect.Play();
					Invoke("StopStompEffect", 2.2f);
				}
			}

			if(eventName == "AttackFinished") {
				StopSpecial();
			}
		} else {
			base.OnAnimationEvent(eventName);
		}
	}
}
