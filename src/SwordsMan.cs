/*
 * Swordsman hero unit that runs three specials chosen by name and adjusts its basic attacks.
 * "inflames" is timer driven: it adds speed, starts repeating area damage and schedules
 * StopInFlames to undo both. "shieldattack" and "increasearmor" are driven by animation events
 * that OnAnimationEvent receives, so the clip's event order sets when the projectile spawns and
 * fires and when the special ends. deltaSpeed carries the speed bonus from StartSpecial to
 * StopInFlames, and _bulletObject carries the spawned projectile from the CreateArrow event to
 * ShootArrow.
 */
using UnityEngine;
using Epic.DataCommon;

public class SwordsMan : BaseUnit 
{
	public ParticleSystem thirdStartEffect;
	public GameObject thirdAbilityAura;
    public GameObject groundCrackPrefab;
    public GameObject burnEffectPrefab;

    public GameObject thirdAbilityGroundEffectPrefab;

    /// <summary>
    /// Time scale applied while the hero winds up the shield attack; ShootArrow resets it to 1.
    /// </summary>
    public float slowMotionRatio = 0.5f;

    /// <summary>
    /// Speed added by "inflames"; StopInFlames subtracts this same value, so it must not change
    /// while the special runs.
    /// </summary>
    private float deltaSpeed = 4.0f;

    protected override void Awake()
    {
        base.Awake();
        // On death the scheduled StopInFlames is cancelled and the special is ended at once
        // instead.
        stateMachine.GetStateByName("death").AddEntryActions(new FiniteStateMachineList.DelegateAction(() => 
        { 
            CancelInvoke("StopInFlames");
            StopSpecial();
        }));
    }

	protected override void Start()
	{
		base.Start();
		// These clips play faster than recorded, so their animation events fire sooner.
		animationRunner.animation["specialattack"].speed = 1.5f;
		animationRunner.animation["specialattack3"].speed = 2.0f;
	}

    public override Epic.DataCommon.Types.HeroType GetHeroType()
    {
        return Epic.DataCommon.Types.HeroType.SwordsMan;
    }

    #region specials

    protected override void StartSpecial()
    {
        base.StartSpecial();

        if (IsCurrentSpecial("inflames"))
        {
            float duration = CurrentSpecial["duration"];
            // Example: a default speed of 4 and an accelerationRation of 0.5 give deltaSpeed 2,
            // added here and removed in StopInFlames.
            deltaSpeed = defaultUnitSpeed * CurrentSpecial["accelerationRation"];
            navMeshAgent.speed += deltaSpeed;

            // Parented to the unit so the flames follow it, and destroyed when the special's
            // duration runs out.
            GameObject burnEffectObj = Instantiate(burnEffectPrefab, transform.position, transform.rotation) as GameObject;
            burnEffectObj.transform.parent = this.transform;
            burnEffectObj.GetComponentInChildren<ParticleSystem>().Play();

            Destroy(burnEffectObj, duration);

            // First damage tick comes 0.1 s after the start, then one every applyDamageSec until
            // StopInFlames cancels it.
            InvokeRepeating("InFlamesDamage", 0.1f, CurrentSpecial["applyDamageSec"]);

            Buff.AddBuff(this, new GodModeBuff(this, CurrentSpecial["duration"]));

            Invoke("StopInFlames", CurrentSpecial["duration"]);

            GetComponentInChildren<SoundEffects>().PlaySFX("Special2SFX");

            // Resets the navigation target to the unit's own spot, so it moves only when
            // PerformSpecial steers it toward clickPosition.
            SetDestinationCorrected(transform.position);
        }
        else if (IsCurrentSpecial("shieldattack"))
        {
			// Lets PerformSpecial turn the hero toward the click point until the
			// StopUpdateDirection event clears this.
			allowChangeAbilityDirection = true;
			navMeshAgent.Stop();
			
			PlayAnimation("specialattack");

            // God mode lasts as long as the attack animation.
            Buff.AddBuff(this, new GodModeBuff(this, animationRunner.AnimationDuration("specialattack")));

            if (Hero.Is(this))
            {
                // Only the player's hero gets slow motion and camera zoom; the ShootArrow event
                // undoes both.
                TimeScaleManager.SetScale(slowMotionRatio);

                Camera.main.GetComponent<CameraFollowTargets>().MoveCameraToDistance(1.1f, true);
            }
        }
        else if (IsCurrentSpecial("increasearmor"))
        {
			PlayAnimation("specialattack3");
            Buff.AddBuff(this, new GodModeBuff(this, animationRunner.AnimationDuration("specialattack3")));
        }
        else
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Incorrect special for this unit: {0}", gameObject.name);
        }
    }

    protected override void PerformSpecial()
    {   
        base.PerformSpecial();
        if(IsCurrentSpecial("inflames"))
        {
            // While burning the unit stays controllable: idle once arrived, run animation
            // otherwise, and it keeps moving to clickPosition each update.
            if (Arrived().Test())
            {
                animationRunner.Play(animationRunner.idleAnimationName);
            }
            else
            {
                animationRunner.Play(animationRunner.runAnimationName);
            }
            
            MoveToAction("clickPosition").Perform();
        }
        else if (IsCurrentSpecial("shieldattack"))
        {
			if(stateMachine["clickPosition"] != null && allowChangeAbilityDirection && Hero.Is(this))
			{
				LookAtPosition("clickPosition");
            }
        }
        else if (IsCurrentSpecial("increasearmor"))
        {
            
        }
    }

    private void StopInFlames()
    {
        CancelInvoke("InFlamesDamage");
        navMeshAgent.speed -= deltaSpeed;
        StopSpecial();
    }

    private void InFlamesDamage()
    {
        // Checked because the repeating invoke can still fire after the current special has
        // changed.
        if (IsCurrentSpecial("inflames"))
        {
            foreach (BaseUnit enemy in enemiesCollector.FindEnemiesInRange(attackRange))
            {
                // Per-tick damage is the per-second rate times the tick interval, e.g. 20 × 0.5 s
                // = 10 per tick, still 20 per second.
                ApplyDamageOnUnit(enemy, CurrentSpecial["damagePerSecond"] * CurrentSpecial["applyDamageSec"], CurrentSpecial["knockback"], 1f);
            }
        }
    }
	
    protected override void OnAnimationEvent(string eventName)
    {
        if (IsCurrentSpecial("shieldattack"))
        {
            if (eventName == "CreateArrow")
            {
                // The projectile sits at the spawn point, pointed by a 90° turn on x, until
                // ShootArrow releases it; ShootArrow needs this event first.
                _bulletObject = Instantiate(newBulletPrefab) as GameObject;
                _bulletObject.transform.parent = arrowSpawnPosition.transform;
				_bulletObject.transform.localPosition = new Vector3(0, 0, 0);
				_bulletObject.transform.localRotation = Quaternion.Euler(90, 0, 0);
			}
			if(eventName == "ShootArrow")
			{
                TimeScaleManager.SetScale(1.0f);

                Camera.main.GetComponent<CameraFollowTargets>().MoveCameraToNormalDistance();
                
                targetEnemy = null;
                stateMachine["clickPosition"] = null;
                
                Bullet bullet = _bulletObject.GetComponent<Bullet>();
                bullet.Shoot(this, rangeAutoAim, targetEnemy);
                // Damage is dealt later through OnArrowHit when the projectile reports a hit, not
                // at launch.
                bullet.onArrowHit += OnArrowHit;
                _bulletObject = null;
			}
			if(eventName == "StopUpdateDirection")
			{
				allowChangeAbilityDirection = false;
			}
			if (eventName == "AttackFinished")
			{
				StopSpecial();
            }
        }
        else if (IsCurrentSpecial("increasearmor"))
        {
			if (eventName == "StartSpecial")
			{
				ParticleSystem obj = Instantiate(thirdStartEffect, transform.position, Quaternion.Euler(new Vector3(-90, 0, 0))) as ParticleSystem;
				// Kept alive for the particles' lifetime plus the system's duration, so the last
				// particles finish before removal.
				Destroy(obj.gameObject, obj.startLifetime + obj.duration);
			}
			if (eventName == "RangeAttack")
			{
                RangeAttack(CurrentSpecial["range"]);
                // The armor bonus scales with base defence, e.g. 0.3 × 50 defence = 15 extra armor
                // for the given duration.
                StartThirdAbility(CurrentSpecial["percentincrease"] * BaseStats.def, CurrentSpecial["duration"]);
            }
            if (eventName == "SpecialFinished")
            {
                StopSpecial();
            }
        }
        else
        {
			// Second basic attack: the no-knockback event deals light damage and returns, and
			// ApplyDamage adds a ground crack, then falls through to the base handling.
			if(attack == 2 && InState("attack"))
			{
				if(eventName == "ApplyDamageWithoutKnockback")
				{
					AttackEnemies(0.1f);
					return;
				}
				else if (eventName == "ApplyDamage")
				{
					SecondAttackEffect();
				}
			}
			// Third attack hits only the current target, with knockBackPower and a 1.5 factor, and
			// returns so the base handler is skipped.
			if(eventName == "ApplyDamage" && attack == 3) // third swordsman attack with knockback
			{
				if(HasTarget())
				{
					ApplyDamageOnUnit(targetEnemy, knockBackPower, 1.5f);
				}
				return;
			}
			base.OnAnimationEvent(eventName);
		}
    }
	
	protected override void OnArrowHit (BaseUnit target, Bullet bullet)
	{
		if(bullet is SwordsManBullet)
		{
            // Values are read by name, not from CurrentSpecial, because the special may already
            // have ended when the projectile lands.
            ApplyDamageOnUnit(target, GetSpecialByName("shieldattack")["damage"], GetSpecialByName("shieldattack")["knockback"], 1f);
        }
	}
	
	
    private void SecondAttackEffect()
    {
        GameObject obj = Instantiate(groundCrackPrefab, Vector3.zero, Quaternion.identity) as GameObject;
        obj.transform.position = transform.position;
        obj.transform.rotation = transform.rotation;
		// Parented outside the unit so the crack stays where it formed while the unit moves on.
		obj.transform.parent = DynamicObjectController.DynamicObject;
		
        GroundCrackEffect eff = obj.GetComponent<GroundCrackEffect>();
        eff.PlayEffect();
    }

    public override bool ApplyDamage(float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor)
    {
        bool wasDamaged = base.ApplyDamage(damage, knockDirection, knockPower, aggressor);

        // The scream plays only when the base call reports the damage took effect.
        if (wasDamaged)
        {
            soundEffects.PlaySFX("ScreamDamageSFX");
        }

        return wasDamaged;
    }

    #endregion

}
