/*
 * Runs a hero unit with three named specials and an ordinary attack combo. "superattack" spins
 * with repeating area damage, "fastattack" slows time and then leaps with a hit-detecting effect,
 * and "increasedamage" roars, hits every unit in range and starts a buff. StartSpecial picks the
 * animation and a god-mode buff, and PerformSpecial steers the unit toward "clickPosition". Timing
 * comes from animation events handled in OnAnimationEvent, which also end each special through
 * StopSpecial. The branches share the values in CurrentSpecial, the state machine's
 * "clickPosition" entry and the allowChangeAbilityDirection flag.
 */
using UnityEngine;
using Epic.DataCommon.Types;


public class AxeMan : BaseUnit 
{
    public GameObject crackEffectPrefab;
    public GameObject thirdAttackPrefab;
    public GameObject escapeAbilityPrefab;
    public GameObject dustEffectPrefab;
    public GameObject fastAttackEffectPrefab;
    public GameObject thirdAbilityPrefab;
    public GameObject thirdAbilityGroundEffectPrefab;

    public float slowMotionRatio = 0.5f;

    //**********************************************************************
	// Method - Overrides
    //**********************************************************************

    protected override void Awake() 
	{ 
        base.Awake();

        // Dying calls StopSpecial, so a superattack's repeating damage invoke is cancelled if the
        // unit dies mid-special.
        stateMachine.GetStateByName("death").AddEntryActions(new FiniteStateMachineList.DelegateAction(() =>
        {
            StopSpecial();
        }));
	} 


    protected override void Start() 
	{ 
        base.Start();

        // The increasedamage animation plays at double speed, so its events (StartSpecial,
        // StartRoar, CreateEffect, SpecialFinished) come sooner.
        animationRunner.animation["specialattack3"].speed = 2;
	}


    protected override void StartSpecial()
    {
        base.StartSpecial();
        if (IsCurrentSpecial("superattack"))
        {
            PlayAnimation("superattack");

            SuperAttackStartEffect();
            // The first tick comes after 0.1 s, then one every applyDamageSec seconds until
            // StopSpecial cancels it; SuperAttackDamage scales each tick by applyDamageSec, so 40
            // damagePerSecond with 0.5 s ticks gives 20 per tick.
            InvokeRepeating("SuperAttackDamage", 0.1f, CurrentSpecial["applyDamageSec"]);
            // God mode lasts exactly as long as the animation, so the unit cannot be hurt during
            // the spin.
            Buff.AddBuff(this, new GodModeBuff(this, animationRunner.AnimationDuration("superattack")));
        }
        else if (IsCurrentSpecial("fastattack"))
        {
            // PerformSpecial may turn the hero toward the click until the StopUpdateDirection
            // event clears this flag.
            allowChangeAbilityDirection = true;

            navMeshAgent.Stop();
            PlayAnimation("fastspecialattack");

            Buff.AddBuff(this, new GodModeBuff(this, animationRunner.AnimationDuration("fastspecialattack")));

            // Slow motion and the camera zoom apply only to the hero; the StartJump event restores
            // scale 1 and the normal camera distance.
            if (Hero.Is(this))
            {
                TimeScaleManager.SetScale(slowMotionRatio);
                Camera.main.GetComponent<CameraFollowTargets>().MoveCameraToDistance(1.1f, true);
            }          
        }
        else if (IsCurrentSpecial("increasedamage"))
        {
            PlayAnimation("specialattack3");
            Buff.AddBuff(this, new GodModeBuff(this, animationRunner.AnimationDuration("specialattack3")));
        }
        else
        {
            // Any other special name is only logged, with no animation or buff started.
            Logger.WriteInfo(LevelType.ERROR
                                , LogOperation.NONE
                                , "Incorrect special for this unit: {0}", gameObject.name);
        }
    }

    public override HeroType GetHeroType()
    {
        return HeroType.AxeMan;
    }

    protected override void PerformSpecial()
    {
        base.PerformSpecial();

        if (IsCurrentSpecial("superattack"))
        {
            MoveToAction("clickPosition").Perform();
        }
        else
        {
            if (IsCurrentSpecial("fastattack"))
            {
                // Turning needs a click position, open direction updates and the hero; StartJump
                // nulls clickPosition, so turning stops once the leap begins.
                if(stateMachine["clickPosition"] != null && allowChangeAbilityDirection && Hero.Is(this))
                {
                    LookAtPosition("clickPosition");
                }
            }
            else if (IsCurrentSpecial("increasedamage"))
            {
            }
        }
    }

    protected override void StopSpecial()
    {
        if (IsCurrentSpecial("superattack"))
        {
            // Ends the repeating damage and halts the movement that PerformSpecial started toward
            // the click.
            CancelInvoke("SuperAttackDamage");
            navMeshAgent.Stop();
        }

        base.StopSpecial();
    }

    private void SuperAttackDamage()
    {
        // Guards ticks that fire after the current special has changed.
        if (IsCurrentSpecial("superattack"))
        {
            foreach (BaseUnit unit in enemiesCollector.FindEnemiesInRange(attackRange))
            {
                // Each enemy inside attackRange at the moment of the tick is hit.
                ApplyDamageOnUnit(unit, CurrentSpecial["damagePerSecond"] * CurrentSpecial["applyDamageSec"], CurrentSpecial["knockback"], 1f);
            }
        }
    }

    protected override void OnAnimationEvent(string eventName)
    {
        // Superattack events other than AttackFinished match neither special branch and fall to
        // the last else, the ordinary attack handling.
        if (IsCurrentSpecial("superattack") && eventName == "AttackFinished")
        {
            StopSpecial();
        }
        else
        {
            if (IsCurrentSpecial("fastattack"))
            {
                if (eventName == "StartEffect")
                {
                    FastAttackEffect();
                }
                if (eventName == "StartJump")
                {
                    TimeScaleManager.SetScale(1);
                    Camera.main.GetComponent<CameraFollowTargets>().MoveCameraToNormalDistance(true);

                    // Clearing the target and click position keeps the jump from being steered,
                    // and stops PerformSpecial from turning the unit.
                    targetEnemy = null;
                    stateMachine["clickPosition"] = null;
                    JumpToTarget(CurrentSpecial["jumpDistance"], 0.6f, 0);
                }
                if (eventName == "StopUpdateDirection")
                {
                    allowChangeAbilityDirection = false;
                }
                if (eventName == "AttackFinished")
                {
                    StopSpecial();
                }
            }
            else if (IsCurrentSpecial("increasedamage"))
            {
                if(eventName == "StartSpecial")
                {
                    var effect = Instantiate(thirdAbilityPrefab, transform.position, Quaternion.identity) as GameObject;

                    
                    ParticleSystem[] particles = effect.GetComponentsInChildren<ParticleSystem>();
                    // Lifetime comes from the last ParticleSystem found; with delay 0.2, lifetime
                    // 1.5 and duration 2 the object is destroyed after 3.7 s. The prefab needs at
                    // least one ParticleSystem.
                    ParticleSystem lastPart = particles[particles.Length - 1];
                    float timeToLive = lastPart.startDelay + lastPart.startLifetime + lastPart.duration;

                    Destroy(effect, timeToLive);
                }
                if (eventName == "StartRoar")
                {
                    RangeAttack(CurrentSpecial["range"], 1);
                }
                if (eventName == "CreateEffect")
                {
                    StartThirdAbility(CurrentSpecial["percentincrease"], CurrentSpecial["duration"]);
                }
                if (eventName == "SpecialFinished")
                {
                    StopSpecial();
                }
            }
            
            else
            {
                // Only the third combo attack's ApplyDamage event cracks the ground and hits with
                // 1.25 rather than 1; other events, including ApplyDamage for attacks 1 and 2, go
                // to the base class.
                if (eventName == "ApplyDamage" && attack == 3)
                {
                    PlayCrackEffect();

                    if (HasTarget())
                    {
                        ApplyDamageOnUnit(targetEnemy, knockBackPower, 1.25f);
                    }
                }
                else
                {
                    base.OnAnimationEvent(eventName);
                }
            }
        }
    }

    //**********************************************************************
	// Methods - Effects
    //**********************************************************************

    private void PlayCrackEffect()
    {
        GameObject axeEffect = (GameObject)Instantiate(thirdAttackPrefab);
        // Both effects sit 1.5 units in front of the unit.
        Vector3 pos = transform.position + transform.forward * 1.5f;
        axeEffect.transform.position = pos;
        // Parenting under DynamicObject leaves the crack where it was made instead of moving with
        // the unit.
        axeEffect.transform.parent = DynamicObjectController.DynamicObject;
        AxeMan3AttackEffect aEffect = axeEffect.GetComponent<AxeMan3AttackEffect>();
        aEffect.PlayEffect();

        GameObject crackEffect = (GameObject)Instantiate(crackEffectPrefab);
        crackEffect.transform.position = pos;
        crackEffect.transform.parent = DynamicObjectController.DynamicObject;
        GroundCrackEffect effect = crackEffect.GetComponent<GroundCrackEffect>();
        effect.PlayEffect();
    }

    private void SuperAttackStartEffect()
    {
        GameObject sEffect = (GameObject)Instantiate(escapeAbilityPrefab);
        sEffect.transform.position = transform.position;
        // Parented to the unit, so the spin effect follows it.
        sEffect.transform.parent = transform;
        AxeManEscapeAbilityEffect secEffect = sEffect.GetComponent<AxeManEscapeAbilityEffect>();
        secEffect.PlayEffect();
    }

    private void FastAttackEffect()
    {
        GameObject sEffect = (GameObject)Instantiate(fastAttackEffectPrefab, transform.position, transform.rotation);
        sEffect.transform.parent = transform;
        AxeManFastAttackEffect secEffect = sEffect.GetComponent<AxeManFastAttackEffect>();
        secEffect.PlayEffect();
        // These are set after PlayEffect, which is safe because the effect's collider turns on
        // only after 0.3 s.
        secEffect.heroUnit = this;
        secEffect.onFastAttackHit = OnFastAttackHit;
    }

    private void OnFastAttackHit(BaseUnit target)
    {
        if (IsCurrentSpecial("fastattack"))
        {
            ApplyDamageOnUnit(target, CurrentSpecial["damage"], CurrentSpecial["knockback"], 1f);
        }
    }

    public override bool ApplyDamage(float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor)
    {
        // The scream plays only when the base class reports the damage as applied.
        bool success = base.ApplyDamage(damage, knockDirection, knockPower, aggressor);
        if(success)
        {
            soundEffects.PlaySFX("ScreamDamageSFX");
        }
        return success;
    }
}
