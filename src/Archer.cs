/*
 * Drives an archer unit's normal shots and three named special abilities: a timed flight
 * ("flyattack"), a fan of arrows ("massarrowattack") and a ground-slam regeneration boost
 * ("increasehpreg"). StartSpecial sets up whichever special is current, PerformSpecial keeps
 * steering it while it runs, and StopSpecial tears down its branch before handing over to the base
 * class. Animation events then create and fire arrows, end attacks and finish specials. Area
 * damage comes from NovaEffect, and OnArrowHit scales mass-arrow damage through the enemiesHit
 * set, which StartSpecial clears at each mass-arrow cast.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Epic.DataCommon.Types;

public class Archer : BaseUnit
{
    #region Special components

    /// <summary>
    /// Instantiated once per mass arrow; it must carry an ArcherBullet component, which OnArrowHit
    /// uses to tell mass arrows apart from normal bullets.
    /// </summary>
    public GameObject specialArrowPrefab;
    public GameObject dustSplashEffectPrefab;
    /// <summary>
    /// Hit effect spawned on each enemy caught by a nova; the mass prefab below marks the nova's
    /// centre.
    /// </summary>
    public GameObject shootEffectPrefab;
    public GameObject shootMassEffectPrefab;

    /// <summary>
    /// Raised by flyOffset when flight starts; StopSpecial lowers archerMeshObject, the "MeshRoot"
    /// child found in Awake.
    /// </summary>
    public GameObject archerMesh;
    public GameObject archreFlyAbilityPrefab;
    public GameObject thirdAbilityPrefab;
    public ParticleSystem thirdAbilityAura;
    public GameObject thirdAbilityGroundEffectPrefab;

    private GameObject archerMeshObject;
    private GameObject flyAbilityEffect;

    /// <summary>
    /// Radius around the struck target in which NovaEffect damages enemies.
    /// </summary>
    public float novaAttackRange = 1.5f;
    /// <summary>
    /// Time scale set while the hero casts the arrow fan, until the "StopUpdateDirection" event
    /// puts it back to 1.0.
    /// </summary>
    public float slowMotionRatio = 0.2f;

    /// <summary>
    /// True from playing "attack_fly" until that animation's "AttackFinished" event, so
    /// PerformSpecial does not retarget mid-attack.
    /// </summary>
    private bool attacking;
    /// <summary>
    /// The mesh moves up by this at flight start and down by the same amount at the end, e.g. +0.7
    /// then -0.7, so it lands back where it began.
    /// </summary>
    private float flyOffset = 0.7f;

    /// <summary>
    /// Enemies already struck by the current arrow fan; the first arrow on an enemy deals full
    /// damage and each later one 0.2 of it.
    /// </summary>
    private HashSet<BaseUnit> enemiesHit = new HashSet<BaseUnit>();

    #endregion

    protected override void Awake()
    {
        base.Awake();

        archerMeshObject = transform.FindChild("MeshRoot").gameObject;

        // On death, cancels the pending timed StopSpecial and runs it at once, so flight state is
        // undone and no timer fires on a dead unit.
        stateMachine.GetStateByName("death").AddEntryActions(new FiniteStateMachineList.DelegateAction(delegate()
                {
                    CancelInvoke("StopSpecial");
                    StopSpecial();

                    return;
                }
                ));
    }

    protected override void Start()
    {
        base.Start();
        // Plays the regeneration ability's animation at double speed.
        animationRunner.animation["specialattack3"].speed = 2.0f;
    }

    public override HeroType GetHeroType()
    {
        return HeroType.Archer;
    }

    #region Special Attack
    /// <summary>
    /// Picks the set-up branch by the current special's name; any other name is only logged as an
    /// error.
    /// </summary>
    protected override void StartSpecial()
    {
        base.StartSpecial();
        if (IsCurrentSpecial("flyattack"))
        {
            // Cleared so the first PerformSpecial of a flight can start an attack.
            attacking = false;

            // wind sound effect
            var sounds = GetComponentInChildren<SoundEffects>();
            sounds.OnSoundEvent("WindSFX");

            PlayAnimation("idle_fly");
            // change avoidance priority to allow archer to fly through the other units
            navMeshAgent.avoidancePriority = 95;
            iTween.MoveBy(archerMesh, new Vector3(0, flyOffset, 0), 0.5f);
            // Flight starts with no target; PerformSpecial picks the closest enemy once one is in
            // range.
            targetEnemy = null;
            flyAbilityEffect = Instantiate(archreFlyAbilityPrefab, transform.position, Quaternion.identity) as GameObject;
            flyAbilityEffect.transform.parent = transform;

            // Invulnerable for the whole flight, and the same "duration" schedules StopSpecial;
            // StopSpecial cancels that timer if the flight ends earlier.
            Buff.AddBuff(this, new GodModeBuff(this, CurrentSpecial["duration"]));
            Invoke("StopSpecial", CurrentSpecial["duration"]);
        }
        else if (IsCurrentSpecial("massarrowattack"))
        {
            // Lets the hero keep turning toward the click position until the animation sends
            // "StopUpdateDirection".
            allowChangeAbilityDirection = true;
            
            navMeshAgent.Stop();
            PlayAnimation("arrowsattack");
            // Cleared per cast so each fan starts with full damage on every enemy.
            enemiesHit.Clear();

            Buff.AddBuff(this, new GodModeBuff(this, animationRunner.AnimationDuration("arrowsattack")));

            // Slow motion and camera pull-back only for the hero unit.
            if (Hero.Is(this))
            {
                TimeScaleManager.SetScale(slowMotionRatio);
                Camera.main.GetComponent<CameraFollowTargets>().MoveCameraToDistance(1.1f, true);
            }            
        }
        else if (IsCurrentSpecial("increasehpreg"))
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
        // While flying, keeps moving toward the click position; with attackRange 3 and the closest
        // enemy at 2.5, that enemy becomes the target and "attack_fly" starts, and no new attack
        // begins until "AttackFinished" clears attacking.
        if (IsCurrentSpecial("flyattack"))
        {
            MoveToAction("clickPosition").Perform();

            if (!attacking && (enemiesCollector.ClosestUnitDistance < attackRange))
            {
                targetEnemy = enemiesCollector.ClosestUnit;
                PlayAnimation("attack_fly");
                attacking = true;
            }
            if (HasTarget())
            {
                if (attacking)
                {
                    RotateToTargetAction().Perform();
                }
            }
        }
        else if (IsCurrentSpecial("massarrowattack"))
        {
            // Aims only while direction changes are still allowed, a click position exists and
            // this unit is the hero.
            if (stateMachine["clickPosition"] != null && (allowChangeAbilityDirection) && Hero.Is(this))
                LookAtPosition("clickPosition");
        }
        else if (IsCurrentSpecial("increasehpreg"))
            ;
    }

    protected override void StopSpecial()
    {
        // Branch-specific teardown runs before base.StopSpecial, while the current special is
        // still being checked.
        if (IsCurrentSpecial("flyattack"))
        {
            // Covers an early stop, such as death, so the scheduled call does not run StopSpecial
            // a second time.
            CancelInvoke("StopSpecial");
            iTween.MoveBy(archerMeshObject, new Vector3(0, -flyOffset, 0), 0.5f);
            navMeshAgent.avoidancePriority = 50;

            // Destroyed after 0.5 s, the same time the mesh takes to descend.
            Destroy(flyAbilityEffect, 0.5f);
        }
        else if (IsCurrentSpecial("massarrowattack"))
        {
            if (Hero.Is(this))
                Camera.main.GetComponent<CameraFollowTargets>().MoveCameraToNormalDistance(true);
        }
        base.StopSpecial();
    }
    #endregion

    /// <summary>
    /// Hooked onto an arrow's hit for the third normal attack and for shots during flight: spawns
    /// an explosion at the target, then plays a hit effect on every enemy within novaAttackRange of
    /// it, and damages them unless noobMode is on.
    /// </summary>
    private void NovaEffect(BaseUnit target, Bullet bullet = null)
    {
        Vector3 explosionPosition = target.transform.position;
        var effect = (Instantiate(shootMassEffectPrefab, explosionPosition + Vector3.up * 0.5f, Quaternion.identity) as GameObject);
        effect.transform.parent = DynamicObjectController.DynamicObject;
        var particles = effect.GetComponent<ParticleSystem>();
        // Lifetime is start delay plus particle lifetime plus emission duration, so the effect is
        // removed only after its last particle fades.
        Destroy(effect, particles.startDelay + particles.startLifetime + particles.duration);

        var enemies = enemiesCollector.FindEnemiesInRangeFromPosition(explosionPosition, novaAttackRange, null);
        foreach (var enemy in enemies)
        {
            OnNovaDamageEffect(enemy.gameObject);

            if (noobMode)
            {
                continue;
            }

            ApplyDamageOnUnit(enemy, knockBackPower, 2.5f);
        }
    }

    private void OnNovaDamageEffect(GameObject enemy)
    {
        var effect = (Instantiate(shootEffectPrefab, enemy.transform.position + Vector3.up * 0.5f, Quaternion.identity) as GameObject);
        // Parented to the enemy so the effect follows it while it is knocked back.
        effect.transform.parent = enemy.transform;
        var particles = effect.GetComponent<ParticleSystem>();
        Destroy(effect, particles.startDelay + particles.startLifetime + particles.duration);
    }

    private void ThirdAttackDustEffect()
    {
        var effect = (Instantiate(dustSplashEffectPrefab, transform.position, transform.rotation) as GameObject).GetComponent<KnockForwardDustEffect>();
        effect.PlayEffect();
    }

    protected override bool JumpToTarget(float distance, float jumpTime, float maxDistance = 0)
    {
        // Uses the current target's distance if there is one, otherwise the closest enemy's; with
        // visibleRange 5 and an enemy at 4 the jump is refused and false is returned.
        float distanceToEnemy = HasTarget() ? Vector3.Distance(transform.position, targetEnemy.transform.position) : enemiesCollector.ClosestUnitDistance;
        if (distanceToEnemy < visibleRange + 0.5f)
        {
            return false;
        }
        return base.JumpToTarget(distance, jumpTime, maxDistance);
    }

    protected override void OnAnimationEvent(string eventName)
    {
        #region Special events
        # region Fly ability events
        // A flying archer handles only "AttackFinished" here; its other events fall through to the
        // normal-shot handling below.
        if (IsCurrentSpecial("flyattack"))
        {
            if (eventName == "AttackFinished")
            {
                attacking = false;
                PlayAnimation("idle_fly");
                return;
            }
        }
        #endregion
        #region Mass arrows events
        else if (IsCurrentSpecial("massarrowattack"))
        {
            // The first arrow is held at the spawn point with a fixed local rotation until
            // "ShootArrow".
            if (eventName == "CreateArrow")
            {
                _bulletObject = Instantiate(specialArrowPrefab) as GameObject;
                _bulletObject.transform.parent = arrowSpawnPosition.transform;
                _bulletObject.transform.localPosition = Vector3.zero;
                _bulletObject.transform.localRotation = Quaternion.Euler(23.5f, -73.0f, 5f);
            }
            // Fires the held arrow plus arrowsCount - 1 more fanned around it.
            if (eventName == "ShootArrow")
                if (_bulletObject != null)
                {
                    var bullet = _bulletObject.GetComponent<ArcherBullet>();
                    bullet.Shoot(this, false, targetEnemy);
                    bullet.onArrowHit += OnArrowHit;
                    // Cleared so a repeated "ShootArrow" event does nothing.
                    _bulletObject = null;

                    // Create and shoot out additional arrows
                    for (int i = 1; i < CurrentSpecial["arrowsCount"]; ++i)
                    {
                        GameObject temp;
                        temp = (Instantiate(specialArrowPrefab) as GameObject);
                        temp.transform.parent = arrowSpawnPosition.transform;
                        
                        // Extra arrows alternate sides at widening angles: i=1 gives +3.5°, i=2
                        // gives -7°, i=3 gives +10.5°, i=4 gives -14°.
                        int sign = i % 2 == 0 ? -1 : 1;
                        temp.transform.localPosition = Vector3.zero;
                        temp.transform.localRotation = Quaternion.Euler(23.5f, -73.0f, 5f);
                        temp.transform.RotateAround(temp.transform.position, Vector3.up, i * 3.5f * sign);

                        bullet = temp.GetComponent<ArcherBullet>();

                        bullet.Shoot(this, false, targetEnemy);
                        bullet.onArrowHit += OnArrowHit;
                    }
                }
            if (eventName == "StopUpdateDirection")
            {
                allowChangeAbilityDirection = false;
                TimeScaleManager.SetScale(1.0f);
            }
            if (eventName == "AttackFinished")
                StopSpecial();
            // Mass-arrow events stop here, so the base class never sees them during this special.
            return;
        }
        #endregion
        #region Increase hp regeneration ability events
        if (IsCurrentSpecial("increasehpreg"))
        {
            if (eventName == "StartSpecial")
            {
                GameObject effect = Instantiate(thirdAbilityPrefab, transform.position, Quaternion.identity) as GameObject;
                ParticleSystem[] particles = effect.GetComponentsInChildren<ParticleSystem>();
                // The effect's lifetime is taken from its last child particle system only.
                ParticleSystem lastEffect = particles[particles.Length - 1];
                float maxTime = lastEffect.startDelay + lastEffect.startLifetime + lastEffect.duration;
                Destroy(effect, maxTime);
            }
            if (eventName == "StartStandUp")
            {
                var range = CurrentSpecial["range"];
                RangeAttack(range, 1.0f);
            }
            if (eventName == "SpecialFinished")
            {
                // Starts the regeneration boost and ends the special at the same event; this
                // branch also returns without reaching the base handling.
                StartThirdAbility(CurrentSpecial["percentincrease"], CurrentSpecial["duration"]);
                StopSpecial();
            }
            return;
        }
        #endregion
        #endregion
        // Normal shot: with no held arrow nothing happens; in the "take" state the arrow goes at
        // the destructible object stored in the state machine, otherwise at the target.
        if (eventName == "ShootArrow")
        {
            if (_bulletObject == null)
            {
                return;
            }
            if (InState("take"))
            {
                var dao = ((GameObject)stateMachine["destructableObj"]).GetComponent<DestructableObject>();
                _bulletObject.GetComponent<Bullet>().Shoot(this, dao);
                _bulletObject = null;
            }
            else
            {
                var bullet = _bulletObject.GetComponent<Bullet>();
                bullet.Shoot(this, rangeAutoAim, targetEnemy);
                // Third-attack and flight arrows skip OnArrowHit because NovaEffect was attached
                // to them at "CreateArrow".
                if (attack != 3 && !IsCurrentSpecial("flyattack"))
                    bullet.onArrowHit += OnArrowHit;
                _bulletObject = null;
            }
        }
        else
        {
            base.OnAnimationEvent(eventName);
            // After the base handling, the held arrow of the third attack or of a flight shot gets
            // NovaEffect as its hit handler.
            if (eventName == "CreateArrow")
            {
                if (attack == 3 || IsCurrentSpecial("flyattack"))
                {
                    _bulletObject.GetComponent<Bullet>().onArrowHit += NovaEffect;
                }
            }
        }
    }

    protected override void OnArrowHit(BaseUnit target, Bullet bullet)
    {
        // Mass arrows use the mass-arrow damage and knockback; with damage 50, the first arrow on
        // an enemy deals 50 and each later one 10. Other bullets go to the base handler.
        if (bullet is ArcherBullet)
        {
            float damageMultiplier = 1.0f;

            //Apply decrease damage for arrow if target was attacked previously on this turn
            if (enemiesHit.Contains(target))
            {
                damageMultiplier = 0.2f;
            }
            else
            {
                enemiesHit.Add(target);
            }

            ApplyDamageOnUnit(target, damageMultiplier * GetSpecialByName("massarrowattack")["damage"], GetSpecialByName("massarrowattack")["knockback"], 1);

            return;
        }
        base.OnArrowHit(target, bullet);
    }

    public override bool ApplyDamage(float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor)
    {
        bool success = base.ApplyDamage(damage, knockDirection, knockPower, aggressor);
        // The scream plays only when the base reports that damage was applied.
        if (success)
        {
            soundEffects.PlaySFX("ScreamDamageSFX");
        }
        return success;
    }
}
