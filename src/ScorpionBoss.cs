/*
 * Gives an enemy a poison shot alongside weighted random specials. A transition added to the idle
 * and run states enters the special state whenever the ToxicShoot cooldown has passed, aiming at
 * the hero. For ToxicShoot, animation events create the bullet at the spawn point, fire it and end
 * the special; the other specials deal melee damage on ApplyDamage. Direct bullet hits only emit
 * an effect, and the puddle the bullet leaves deals the damage.
 */
using UnityEngine;

public class ScorpionBoss : BaseEnemy
{
	public ParticleSystem startBulletEffectPrefab;

	protected float lastTimeInSpecial;
	private bool shootStarted;

	protected override void Awake()
	{
		base.Awake();

		lastTimeInSpecial = Time.time;

		FiniteStateMachineList.Transition transition = FiniteStateMachineList.Transition.
			ToState(stateMachine.GetStateByName("special"), "toScorpionSpecial").
			WithCondition(new FiniteStateMachineList.DelegateCondition(delegate()
			{
				// The condition both tests and consumes the cooldown: a non-null result has
				// already reset the clock and retargeted the hero.
				Special special = ChooseSpecial();
				if (special == null)
					return false;
				
				stateMachine["special"] = special;
				return true;
			}));

		stateMachine.GetStateByName("idle").AddTransitionsAfter(new[] { transition });
		stateMachine.GetStateByName("run").AddTransitionsAfter(new[] { transition });

	}

	protected override void Start()
	{
		base.Start();
		animationRunner.animation["attack1"].speed = 1f;
	}

	protected override void StartAttack()
	{
		float r = Random.Range(0f, 1f);
		RotateToTargetAction().Perform();

		float part = 0;
		// This is a weighted pick. With rates 0.3 and 0.7 and r = 0.5, the first special leaves
		// part at 0.3, then the second raises it to 1.0 and is chosen. If the rates sum below r,
		// nothing starts and an error is logged.
		foreach (Special Special in specials)
		{
			part += Special["rate"];
			if (r < part)
			{
				this.Special(Special);
				return;
			}
		}

		Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Special not started for boss: {0}.", name);
	}

	// Choose the special to use.
	protected virtual Special ChooseSpecial()
	{
		if (Time.time - lastTimeInSpecial > GetSpecialByName("ToxicShoot").cooldown)
		{
			// Resetting the clock here means the cooldown counts from when the special is chosen.
			lastTimeInSpecial = Time.time;
			targetEnemy = Hero.Unit;
			return GetSpecialByName("ToxicShoot");
		}
		return null;
	}

	protected override void StartSpecial()
	{
		base.StartSpecial();
		
		if (IsCurrentSpecial("ToxicShoot"))
		{
			RotateToTargetAction().Perform();
			PlayAnimation("attackPoison");
		}

		if (IsCurrentSpecial("Attack1"))
		{
			PlayAnimation("attack1");
		}

		if (IsCurrentSpecial("Attack2"))
		{
			PlayAnimation("attack2");
		}
	}

	protected override void PerformSpecial()
	{
		base.PerformSpecial();
	}

	protected override void OnAnimationEvent(string eventName)
	{
		if(IsCurrentSpecial("ToxicShoot")) {
			if(eventName == "CreateArrow") {
				// The bullet rides on the spawn point until ShootArrow fires it;
				// ScorpionBullet.Shoot then moves it under ArrowParent.
				_bulletObject = Instantiate(newBulletPrefab, arrowSpawnPosition.transform.position, Quaternion.identity) as GameObject;
				_bulletObject.transform.parent = arrowSpawnPosition.transform;
				_bulletObject.transform.localPosition = new Vector3(0, 0, 0);
				_bulletObject.transform.localRotation = Quaternion.identity;

				ParticleSystem startBulletEffect = Instantiate(startBulletEffectPrefab, arrowSpawnPosition.transform.position, Quaternion.identity) as ParticleSystem;
				startBulletEffect.transform.parent = arrowSpawnPosition.transform;
				startBulletEffect.transform.localPosition = Vector3.zero;
				startBulletEffect.Play();
				Destroy(startBulletEffect, 4.0f);
				return;
			}

			if(eventName == "ShootArrow") {
				shootStarted = true;
				// This relies on CreateArrow having run earlier in the same animation, since
				// _bulletObject is cleared after each shot.
				ScorpionBullet arrow = _bulletObject.GetComponent<ScorpionBullet>();

				arrow.Shoot(this, false, Hero.Unit);
				arrow.onArrowHit += OnArrowHit;
				_bulletObject = null;
				return;
			}

			if(eventName == "AttackFinished") {
				shootStarted = false;
				StopSpecial();
				return;
			}
		} else {
			// Attack1 and Attack2 apply the current special's knockback and multiplier through
			// AttackEnemies.
			if(eventName == "ApplyDamage") {
				AttackEnemies((float)CurrentSpecial["knockback"], (float)CurrentSpecial["damageMultiplier"]);
				return;
			}
			
			if (eventName == "AttackFinished") {
				StopSpecial();
				return;
			}
			base.OnAnimationEvent(eventName);
		}
	}

	protected override void OnArrowHit(BaseUnit target, Bullet bullet)
	{
		// Direct hits deal no damage here; damage comes from the puddle left at the landing point.
		if (bullet is ScorpionBullet) bullet.EmitEffect(60);
	}
}
