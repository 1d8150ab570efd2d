/*
 * Gives a rhino-type enemy a stomp special that takes over whenever its cooldown has elapsed. The
 * boss first runs to the scene's BossPosition, and after the estimated travel time it faces its
 * target and plays an attackRange animation chosen by health. The ApplyDamage event spawns a
 * RhinoBossBullet and plays a ground effect for 2.2 s. The bullet's hit applies the stomp's
 * knockback and damage multiplier, and AttackFinished ends the special, resetting its cooldown.
 */
using UnityEngine;
public class RhinoBoss : RhinoEnemy
{
	public ParticleSystem stompAttackEffect;

	private Transform bossStompTransform;
	private float lastStompSpecial;
	private bool isStartStomp;

	protected override void Awake()
	{
		base.Awake();
		lastStompSpecial = Time.time;
		// Fails on the transform access if the scene has no object named BossPosition.
		bossStompTransform = GameObject.Find("BossPosition").transform;
	}

	protected override Special ChooseSpecial(ref int par)
	{
		Special stompSpecial = GetSpecialByName("StompSpecial");

		if (stompSpecial != null && Time.time - lastStompSpecial > stompSpecial.cooldown)
		{
			// The health ratio picks the variant: 700 of 1000 hp gives 0.7, so par becomes 2.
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
			// Travel time is distance over agent speed, for example 10 units at speed 5 gives 2 s.
			// Cancelling first keeps only one pending StartStomp.
			Invoke("StartStomp", Vector3.Distance(transform.position, bossStompTransform.position) / navMeshAgent.speed);
		}
	}

	protected override void PerformSpecial()
	{
		base.PerformSpecial();

		// isStartStomp is false during the run to the position, so turning toward the target waits
		// until the stomp begins.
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
			// Resetting here restarts the cooldown from the end of the stomp, not from its start.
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
				RhinoBossBullet arrow = _bulletObject.GetComponent<RhinoBossBullet>();

				arrow.Shoot(this, false, targetEnemy);
				arrow.onArrowHit += OnArrowHit;
				_bulletObject = null;

				if (stompAttackEffect.gameObject.activeSelf)
				{
					// The particle rotation follows the boss's facing, offset by 90 degrees and
					// given in radians.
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
