using System.Collections.Generic;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using FiniteStateMachineList;
using UnityEngine;

/// <summary>
/// Every hero, enemy and boss. Its state machine runs the fight: idle, run (to the closest enemy),
/// attack (an animation whose events deal the damage), special, gotHit (knocked back), forced (moved
/// or held by the game), hold (keeps a place and fights from there), death and gameOver. Subclasses
/// add states and transitions in Awake after base.Awake.
///
/// Stats: the inspector values (maxHealth, maxMana, str, def, con) are the unit's own at its level,
/// growing by levelIncrease with each level. BaseStats adds the equipped items (InventoryBuff), and
/// FinalStats every other buff. A hit deals the attacker's strength times a multiplier, plus what the
/// attacker's buffs add; the target takes that less its defence and less what its buffs take off, at
/// least one point. It is knocked back only when the knock power beats its con.
/// </summary>
public abstract class BaseUnit : MonoBehaviour
{
    [System.Serializable]
    public class LevelIncrease
    {
        public float hp;
        public float mana;
        public float str;
        public float def;
        public float con;
    }

    /// <summary>Every unit on the scene; enemies leave it when they die.</summary>
    public static List<BaseUnit> all = new List<BaseUnit>();

    /// <summary>Set while a party buff (the third ability) is on, so only one runs at a time.</summary>
    public static bool IsBuffUsed;

    private const float arrivedDistance = 0.1f;

    public UnitType type;
    public string spriteName;
    public bool enableLogging;

    #region Stats

    public int level = 1;
    public int exp;
    public float maxHealth = 100f;
    public float maxMana = 100f;
    public float str = 10f;
    public float def;
    public float con;
    public float regenHp;
    public float regenMana;
    public LevelIncrease levelIncrease = new LevelIncrease();

    [HideInInspector]
    public float hp;
    [HideInInspector]
    public float mana;

    [HideInInspector]
    public bool godMode;
    [HideInInspector]
    public bool noobMode;
    [HideInInspector]
    public bool isInHiddenState;

    public List<Buff> activeBuffs = new List<Buff>();

    #endregion

    #region Fight

    public float attackRange = 2f;
    public float visibleRange = 10f;
    public float attackAngle = 90f;
    public float knockBackPower = 1f;
    public float bounds = 0.5f;
    public float minJumpDistance;
    public int attacksCount = 3;
    public int deathCount = 1;
    public bool rangeAutoAim = true;
    public List<Special> specials = new List<Special>();

    public GameObject newBulletPrefab;
    public GameObject arrowSpawnPosition;

    /// <summary>The combo step, 1 to attacksCount; the attack animation is its name plus this number.</summary>
    [HideInInspector]
    public int attack = 1;
    [HideInInspector]
    public BaseUnit targetEnemy;
    [HideInInspector]
    public float defaultUnitSpeed;

    protected GameObject _bulletObject;
    protected bool allowChangeAbilityDirection;

    #endregion

    #region Model

    public GameObject weapon;
    public GameObject armor;
    public GameObject rootBone;
    public Transform hudTargetTransform;

    public GameObject wings { get; private set; }

    private WingsBuff wingsBuff;

    #endregion

    public FiniteStateMachineList.StateMachine stateMachine;

    public BaseUnitAnimationRunner animationRunner { get; private set; }
    public NavMeshAgent navMeshAgent { get; private set; }
    public EnemiesCollector enemiesCollector { get; private set; }
    public SoundEffects soundEffects { get; private set; }

    private bool holding;
    private Vector3 holdPoint;

    #region Unity

    protected virtual void Awake()
    {
        navMeshAgent = GetComponent<NavMeshAgent>();
        enemiesCollector = GetComponent<EnemiesCollector>();
        animationRunner = GetComponentInChildren<BaseUnitAnimationRunner>();
        soundEffects = GetComponentInChildren<SoundEffects>();
        defaultUnitSpeed = navMeshAgent.speed;

        State idle = State.WithName("idle").AddEntryActions(StopUnitAction(), PlayIdleAnimationAction());
        State run = State.WithName("run").AddEntryActions(PlayRunAnimationAction())
            .AddCurrentActions(MoveToTargetAction())
            .AddExitActions(StopUnitAction());
        State attackState = State.WithName("attack").AddEntryActions(StopUnitAction(), new DelegateAction(StartAttack))
            .AddCurrentActions(RotateToTargetAction());
        State special = State.WithName("special", "OnSpecialFinished", "OnDeath", "OnForcePosition")
            .AddEntryActions(new DelegateAction(StartSpecial))
            .AddCurrentActions(new DelegateAction(PerformSpecial));
        State gotHit = State.WithName("gotHit", "OnKnockbackFinished", "OnGotHit", "OnDeath", "OnSpecial", "OnForcePosition")
            .AddEntryActions(StopUnitAction(), new DelegateAction(StartKnockback))
            .AddExitActions(new DelegateAction(delegate { CancelInvoke("OnKnockbackFinished"); }));
        State forced = State.WithName("forced", "OnForcePositionStop", "OnForcePosition", "OnDeath")
            .AddEntryActions(StopUnitAction(), new DelegateAction(delegate
            {
                if (stateMachine["forcedPosition"] != null)
                {
                    PlayRunAnimationAction().Perform();
                    SetDestinationCorrected((Vector3)stateMachine["forcedPosition"]);
                }
                else
                {
                    PlayIdleAnimationAction().Perform();
                }
            }))
            .AddCurrentActions(new DelegateAction(delegate
            {
                // Once there, the unit turns as asked and stands until released.
                if (stateMachine["forcedPosition"] != null && Arrived().Test())
                {
                    stateMachine["forcedPosition"] = null;
                    if (stateMachine["forcedRotation"] != null)
                    {
                        transform.rotation = (Quaternion)stateMachine["forcedRotation"];
                    }
                    PlayIdleAnimationAction().Perform();
                }
            }))
            .AddExitActions(StopUnitAction());
        State hold = State.WithName("hold").AddEntryActions(PlayRunAnimationAction(), new DelegateAction(delegate
            {
                SetDestinationCorrected(holdPoint);
            }))
            .AddCurrentActions(new DelegateAction(delegate
            {
                if (Arrived().Test() && animationRunner.currentAnimationName == animationRunner.runAnimationName)
                {
                    PlayIdleAnimationAction().Perform();
                }
            }))
            .AddExitActions(StopUnitAction());
        State death = State.WithName("death", "OnResurect").AddEntryActions(StopUnitAction(), new DelegateAction(delegate
            {
                CancelInvoke("OnKnockbackFinished");
                holding = false;
                CleanActiveBuffs();
                PlayAnimation(animationRunner.deathAnimationName + (Random.Range(0, deathCount) + 1));
            }));
        State gameOver = State.WithName("gameOver", "OnGameOver").AddEntryActions(StopUnitAction(), PlayIdleAnimationAction());

        idle.AddTransitionsAfter(
            Transition.ToState(hold, "idleToHold").WithCondition(new DelegateCondition(delegate { return holding; })),
            Transition.ToState(attackState, "idleToAttack").WithCondition(InAttackRangeCondition()).WithActions(SetTargetAction()),
            Transition.ToState(run, "idleToRun").WithCondition(new DelegateCondition(delegate
            {
                return enemiesCollector.ClosestUnitDistance < visibleRange;
            })).WithActions(SetTargetAction()));
        run.AddTransitionsAfter(
            Transition.ToState(attackState, "runToAttack").WithCondition(InAttackRangeCondition()).WithActions(SetTargetAction()),
            Transition.ToState(idle, "runToIdle").WithCondition(new DelegateCondition(delegate
            {
                return !HasTarget() || enemiesCollector.ClosestUnitDistance > visibleRange;
            })));
        attackState.AddTransitionsAfter(Transition.ToState(idle, "attackToIdle").WithCondition(new DelegateCondition(delegate
            {
                return !HasTarget();
            })));
        hold.AddTransitionsAfter(Transition.ToState(attackState, "holdToAttack").WithCondition(Arrived().And(InAttackRangeCondition())).WithActions(SetTargetAction()));

        stateMachine = new FiniteStateMachineList.StateMachine(idle, run, attackState, special, gotHit, forced, hold, death, gameOver);
        stateMachine.SetLogData(name, enableLogging);
        stateMachine.AddEventTransitions(
            TransitionEvent.ToState(death, "toDeath").OnEvents("OnDeath"),
            TransitionEvent.ToState(idle, "toResurect").OnEvents("OnResurect"),
            TransitionEvent.ToState(special, "toSpecial").OnEvents("OnSpecial"),
            TransitionEvent.ToState(idle, "toIdleAfterSpecial").OnEvents("OnSpecialFinished"),
            TransitionEvent.ToState(idle, "toIdleAfterAttack").OnEvents("OnAttackFinished").WithActions(new DelegateAction(delegate
            {
                // Each finished attack moves the combo on: with 3 attacks the steps go 1, 2, 3, 1.
                attack = attack % attacksCount + 1;
            })),
            TransitionEvent.ToState(gotHit, "toGotHit").OnEvents("OnGotHit"),
            TransitionEvent.ToState(idle, "toIdleAfterKnockback").OnEvents("OnKnockbackFinished"),
            TransitionEvent.ToState(forced, "toForced").OnEvents("OnForcePosition"),
            TransitionEvent.ToState(idle, "toIdle").OnEvents("OnForcePositionStop", "OnEvasionStop"),
            TransitionEvent.ToState(hold, "toHold").OnEvents("OnHold"),
            TransitionEvent.ToState(idle, "toFullIdle").OnEvents("OnIdle"),
            TransitionEvent.ToState(gameOver, "toGameOver").OnEvents("OnGameOver"));

        animationRunner.onAnimationEvent += OnAnimationEvent;
        all.Add(this);
    }

    protected virtual void Start()
    {
        hp = BaseStats.hp;
        mana = BaseStats.mp;
        stateMachine.Start();
    }

    protected virtual void Update()
    {
        // The closest enemy is looked up again each frame.
        enemiesCollector.CleanClosestUnit();
        stateMachine.RunActions();
        Buff.CheckBuffs(this);

        if (!IsDead)
        {
            StatsBonus stats = BaseStats;
            hp = Mathf.Min(stats.hp, hp + regenHp * Time.deltaTime);
            mana = Mathf.Min(stats.mp, mana + regenMana * Time.deltaTime);
        }
    }

    protected virtual void OnDestroy()
    {
        all.Remove(this);
        if (animationRunner != null)
        {
            animationRunner.onAnimationEvent -= OnAnimationEvent;
        }
    }

    #endregion

    #region Stats and levels

    public virtual bool IsDead
    {
        get { return InState("death"); }
    }

    public bool InState(string stateName)
    {
        return stateMachine.CurrentStateName == stateName;
    }

    public virtual HeroType GetHeroType()
    {
        return HeroType.Any;
    }

    /// <summary>What the equipped items add.</summary>
    public StatsBonus InventoryStats
    {
        get
        {
            StatsBonus stats = new StatsBonus();
            foreach (Buff buff in activeBuffs)
            {
                if (buff is InventoryBuff)
                {
                    stats.Add(buff.GetBonus());
                }
            }
            return stats;
        }
    }

    /// <summary>The unit's own stats with its items: hp and mp are its full health and mana.</summary>
    public StatsBonus BaseStats
    {
        get
        {
            StatsBonus stats = new StatsBonus(maxHealth, maxMana, str, def, con);
            stats.Add(InventoryStats);
            return stats;
        }
    }

    /// <summary>BaseStats with what the other buffs add.</summary>
    public StatsBonus FinalStats
    {
        get
        {
            StatsBonus stats = BaseStats;
            foreach (Buff buff in activeBuffs)
            {
                // An anti-boss buff made without a bonus has none to give.
                StatsBonus bonus = buff.GetBonus();
                if (!(buff is InventoryBuff) && bonus != null)
                {
                    stats.Add(bonus);
                }
            }
            return stats;
        }
    }

    /// <summary>Each level above the current one adds levelIncrease to the stats; a lower level takes it off.</summary>
    public void SetLevel(int newLevel)
    {
        int levels = newLevel - level;
        maxHealth += levelIncrease.hp * levels;
        maxMana += levelIncrease.mana * levels;
        str += levelIncrease.str * levels;
        def += levelIncrease.def * levels;
        con += levelIncrease.con * levels;
        level = newLevel;
    }

    /// <summary>Returns true when the experience raised the level.</summary>
    public bool AddExp(int amount)
    {
        exp += amount;
        int newLevel = ExpHelper.Calc(exp).level;
        if (newLevel > level)
        {
            SetLevel(newLevel);
            return true;
        }
        return false;
    }

    #endregion

    #region Buffs

    /// <summary>With replaceSameType, buffs of the same class are dropped first.</summary>
    public void AddBuff(Buff buff, bool replaceSameType = false)
    {
        if (replaceSameType)
        {
            activeBuffs.RemoveAll(b => b.GetType() == buff.GetType());
        }
        activeBuffs.Add(buff);
    }

    /// <summary>Ends the timed buffs at once; items, wings and the like stay.</summary>
    public void CleanActiveBuffs()
    {
        foreach (Buff buff in activeBuffs.FindAll(b => b is DurationBuff))
        {
            buff.ClearBuff(this);
            activeBuffs.Remove(buff);
        }
    }

    /// <summary>
    /// The third ability: the hero type's party buff, on the whole party when the unit is in it, for
    /// duration seconds.
    /// </summary>
    public void StartThirdAbility(float percentIncrease, float duration)
    {
        bool inParty = false;
        foreach (BaseCharacter character in Hero.Characters)
        {
            inParty |= character.unit == this;
        }
        if (inParty)
        {
            foreach (BaseCharacter character in Hero.Characters)
            {
                Buff.UseBuffForType(character.unit, (byte)GetHeroType(), percentIncrease, duration);
            }
        }
        else
        {
            Buff.UseBuffForType(this, (byte)GetHeroType(), percentIncrease, duration);
        }
        IsBuffUsed = true;
        CancelInvoke("ThirdAbilityFinished");
        Invoke("ThirdAbilityFinished", duration);
    }

    private void ThirdAbilityFinished()
    {
        IsBuffUsed = false;
    }

    #endregion

    #region Damage

    /// <summary>A hit with the unit's own strength.</summary>
    public void ApplyDamageOnUnit(BaseUnit target, float knockback, float damageMultiplier)
    {
        ApplyDamageOnUnit(target, FinalStats.str, knockback, damageMultiplier);
    }

    public void ApplyDamageOnUnit(BaseUnit target)
    {
        ApplyDamageOnUnit(target, knockBackPower, 1f);
    }

    public void ApplyDamageOnUnit(BaseUnit target, float damage, float knockback, float damageMultiplier)
    {
        DealDamage(target, damage, knockback, damageMultiplier, transform.position);
    }

    /// <summary>A unit in noob mode (the intro fight's party to come) strikes but deals no damage, as the archer's nova.</summary>
    private void DealDamage(BaseUnit target, float damage, float knockback, float damageMultiplier, Vector3 origin)
    {
        if (noobMode)
        {
            return;
        }
        float hit = damage * damageMultiplier;
        float extra = 0f;
        foreach (Buff buff in activeBuffs)
        {
            extra += buff.ApplyOnAttack(target, hit);
        }
        hit += extra;

        Vector3 direction = target.transform.position - origin;
        direction.y = 0f;
        if (target.ApplyDamage(hit, direction.normalized, knockback, this) && Hero.Is(this))
        {
            Hero.instance.AddOverkillPoints(hit);
        }
    }

    /// <summary>
    /// Takes a hit: nothing while in god mode or dying. Returns whether the damage was taken.
    /// </summary>
    public virtual bool ApplyDamage(float damage, Vector3 knockDirection, float knockPower, BaseUnit aggressor)
    {
        if (godMode || IsDead || hp <= 0f)
        {
            return false;
        }

        StatsBonus stats = FinalStats;
        float blocked = stats.def;
        foreach (Buff buff in activeBuffs)
        {
            blocked += buff.ApplyOnDefence(aggressor, damage);
        }
        hp = Mathf.Max(0f, hp - Mathf.Max(1f, damage - blocked));

        if (hp <= 0f)
        {
            stateMachine.ClearEvent("OnDeath");
            stateMachine.PushEvent("OnDeath", "killer", aggressor);
        }
        else if (knockPower > stats.con && !stateMachine.GetStateByName(stateMachine.CurrentStateName).RejectEvent("OnGotHit"))
        {
            stateMachine.ClearEvent("OnGotHit");
            stateMachine.PushEvent("OnGotHit", "knockDirection", knockDirection, "knockPower", knockPower - stats.con);
        }
        return true;
    }

    /// <summary>Knocked back by what the knock power beat con by, over the hit animation.</summary>
    private void StartKnockback()
    {
        PlayAnimation("gotHit");
        float time = animationRunner.AnimationDuration("gotHit");
        Vector3 knockedTo = transform.position + (Vector3)stateMachine["knockDirection"] * (float)stateMachine["knockPower"];
        iTween.MoveTo(gameObject, CorrectDestination(knockedTo), time);
        Invoke("OnKnockbackFinished", time);
    }

    private void OnKnockbackFinished()
    {
        stateMachine.PushEvent("OnKnockbackFinished");
    }

    /// <summary>The default hit of the attack animation's ApplyDamage event.</summary>
    protected virtual void AttackEnemies()
    {
        AttackEnemies(knockBackPower);
    }

    /// <summary>Hits every enemy within attack range inside the attack sector in front of the unit.</summary>
    protected void AttackEnemies(float knockback, float damageMultiplier = 1f)
    {
        foreach (BaseUnit enemy in enemiesCollector.FindEnemiesInRange(attackRange))
        {
            if (InAttackSector(enemy.transform.position, attackAngle))
            {
                ApplyDamageOnUnit(enemy, knockback, damageMultiplier);
            }
        }
    }

    public void RangeAttack(float range)
    {
        RangeAttack(range, knockBackPower);
    }

    public void RangeAttack(float range, float knockback, float damageMultiplier = 1f)
    {
        RangeAttackFromPosition(transform.position, range, knockback, damageMultiplier);
    }

    /// <summary>Hits every enemy within range of the position, knocking them away from it.</summary>
    protected void RangeAttackFromPosition(Vector3 position, float range, float knockback, float damageMultiplier)
    {
        foreach (BaseUnit enemy in enemiesCollector.FindEnemiesInRangeFromPosition(position, range))
        {
            DealDamage(enemy, FinalStats.str, knockback, damageMultiplier, position);
        }
    }

    protected bool InAttackSector(Vector3 position, float angle)
    {
        Vector3 direction = position - transform.position;
        direction.y = 0f;
        if (direction.sqrMagnitude < 0.0001f)
        {
            return true;
        }
        Vector3 forward = transform.forward;
        forward.y = 0f;
        return Vector3.Dot(forward.normalized, direction.normalized) >= Mathf.Cos(angle * 0.5f * Mathf.Deg2Rad);
    }

    #endregion

    #region Attack

    public bool HasTarget()
    {
        return targetEnemy != null && enemiesCollector.AcceptsUnit(targetEnemy);
    }

    protected virtual void StartAttack()
    {
        RotateToTargetAction().Perform();
        PlayAnimation(animationRunner.attackAnimationName + attack);
    }

    protected virtual void CreateArrow()
    {
        _bulletObject = Instantiate(newBulletPrefab) as GameObject;
        _bulletObject.transform.parent = arrowSpawnPosition.transform;
        _bulletObject.transform.localPosition = Vector3.zero;
        _bulletObject.transform.localRotation = Quaternion.identity;
    }

    protected virtual void OnArrowHit(BaseUnit target, Bullet bullet)
    {
        ApplyDamageOnUnit(target, knockBackPower, 1f);
    }

    /// <summary>The events of the attack clips: the hit, the arrow made and shot, and the end.</summary>
    protected virtual void OnAnimationEvent(string eventName)
    {
        switch (eventName)
        {
            case "ApplyDamage":
                AttackEnemies();
                break;
            case "ApplyDamageWithoutKnockback":
                AttackEnemies(0f);
                break;
            case "CreateArrow":
                CreateArrow();
                break;
            case "ShootArrow":
                if (_bulletObject != null)
                {
                    Bullet bullet = _bulletObject.GetComponent<Bullet>();
                    bullet.Shoot(this, rangeAutoAim, targetEnemy);
                    bullet.onArrowHit += OnArrowHit;
                    _bulletObject = null;
                }
                break;
            case "AttackFinished":
                // A special ends through StopSpecial, not here.
                if (!InState("special"))
                {
                    stateMachine.ClearEvent("OnAttackFinished");
                    stateMachine.PushEvent("OnAttackFinished");
                }
                break;
        }
    }

    #endregion

    #region Specials

    public Special CurrentSpecial
    {
        get { return stateMachine["special"] as Special; }
    }

    public bool IsCurrentSpecial(string specialName)
    {
        return CurrentSpecial != null && CurrentSpecial.name == specialName;
    }

    public Special GetSpecialByName(string specialName)
    {
        return specials.Find(s => s.name == specialName);
    }

    public Special AbilityWithType(AbilityType abilityType)
    {
        return specials.Find(s => s.type == abilityType);
    }

    public void Special(string specialName)
    {
        Special(GetSpecialByName(specialName));
    }

    public void Special(Special special)
    {
        stateMachine.PushEvent("OnSpecial", "special", special);
    }

    /// <summary>Entering the special state; the special's mana is paid here.</summary>
    protected virtual void StartSpecial()
    {
        if (CurrentSpecial != null)
        {
            mana = Mathf.Max(0f, mana - CurrentSpecial.ManaCost);
        }
    }

    /// <summary>Each frame of the special.</summary>
    protected virtual void PerformSpecial()
    {
    }

    /// <summary>Ends the current special; the unit goes back to idle.</summary>
    protected virtual void StopSpecial()
    {
        stateMachine["special"] = null;
        if (InState("special"))
        {
            stateMachine.ClearEvent("OnSpecialFinished");
            stateMachine.PushEvent("OnSpecialFinished");
        }
    }

    /// <summary>
    /// Leaps at the target (or forward without one): distance 0 jumps up to the target's reach, any
    /// other distance that far; maxDistance, when set, caps it. A jump shorter than minJumpDistance is
    /// not made.
    /// </summary>
    protected virtual bool JumpToTarget(float distance, float jumpTime, float maxDistance = 0)
    {
        Vector3 direction = HasTarget() ? targetEnemy.transform.position - transform.position : transform.forward;
        direction.y = 0f;
        float length = distance > 0f ? distance : Mathf.Max(0f, direction.magnitude - attackRange * 0.5f);
        if (maxDistance > 0f)
        {
            length = Mathf.Min(length, maxDistance);
        }
        if (length < minJumpDistance)
        {
            return false;
        }

        navMeshAgent.Stop();
        iTween.MoveTo(gameObject, iTween.Hash("position", CorrectDestination(transform.position + direction.normalized * length),
                                              "time", jumpTime, "easetype", iTween.EaseType.linear));
        return true;
    }

    #endregion

    #region Movement

    public Vector3 CorrectDestination(Vector3 destination)
    {
        NavMeshHit hit;
        if (NavMesh.Raycast(transform.position, destination, out hit, navMeshAgent.walkableMask))
        {
            return hit.position;
        }
        return destination;
    }

    public void SetDestinationCorrected(Vector3 destination)
    {
        navMeshAgent.SetDestination(CorrectDestination(destination));
    }

    /// <summary>Walks to the transform and stands there, turned its way, until ForcePositionStop.</summary>
    public void ForcePosition(Transform place)
    {
        ForcePosition(place.position, place.rotation);
    }

    /// <summary>Walks to the position and stands there (turned that way, when given) until ForcePositionStop.</summary>
    public void ForcePosition(Vector3 position, Quaternion? rotation = null)
    {
        holding = false;
        stateMachine["lastForcedPosition"] = position;
        stateMachine.ClearEvent("OnForcePosition");
        stateMachine.PushEvent("OnForcePosition", "forcedPosition", position, "forcedRotation", rotation);
    }

    /// <summary>Stands where the unit is until ForcePositionStop.</summary>
    public void ForceCurrentPosition()
    {
        holding = false;
        stateMachine.ClearEvent("OnForcePosition");
        stateMachine.PushEvent("OnForcePosition", "forcedPosition", null, "forcedRotation", null);
    }

    public void ForcePositionStop()
    {
        stateMachine.PushEvent("OnForcePositionStop");
    }

    /// <summary>Goes to the place (or stays, without one) and fights only what comes within reach there.</summary>
    public void HoldPosition(Transform place)
    {
        holding = true;
        holdPoint = place != null ? place.position : transform.position;
        stateMachine.PushEvent("OnHold");
    }

    public void LookAtPosition(string positionKey)
    {
        LookAt((Vector3)stateMachine[positionKey]);
    }

    public void LookAtObject(string objectKey)
    {
        LookAt(((GameObject)stateMachine[objectKey]).transform.position);
    }

    private void LookAt(Vector3 position)
    {
        transform.LookAt(new Vector3(position.x, transform.position.y, position.z));
    }

    #endregion

    #region State machine parts

    public void PlayAnimation(string animationName)
    {
        animationRunner.Play(animationName);
    }

    public StateAction PlayAnimationAction(string animationName)
    {
        return new DelegateAction(delegate { PlayAnimation(animationName); });
    }

    public StateAction PlayIdleAnimationAction()
    {
        return new DelegateAction(delegate { PlayAnimation(animationRunner.idleAnimationName); });
    }

    public StateAction PlayRunAnimationAction()
    {
        return new DelegateAction(delegate { PlayAnimation(animationRunner.runAnimationName); });
    }

    public StateAction StopUnitAction()
    {
        return new DelegateAction(delegate
        {
            if (navMeshAgent.enabled)
            {
                navMeshAgent.ResetPath();
            }
        });
    }

    public StateAction SetTargetAction()
    {
        return new DelegateAction(delegate { targetEnemy = enemiesCollector.ClosestUnit; });
    }

    public StateAction MoveToTargetAction()
    {
        return new DelegateAction(delegate
        {
            if (HasTarget())
            {
                SetDestinationCorrected(targetEnemy.transform.position);
            }
        });
    }

    /// <summary>Moves to the position kept in the state machine under the key.</summary>
    public StateAction MoveToAction(string positionKey)
    {
        return new DelegateAction(delegate
        {
            if (stateMachine[positionKey] != null)
            {
                SetDestinationCorrected((Vector3)stateMachine[positionKey]);
            }
        });
    }

    public StateAction RotateToTargetAction()
    {
        return new DelegateAction(delegate
        {
            if (targetEnemy != null)
            {
                LookAt(targetEnemy.transform.position);
            }
        });
    }

    /// <summary>Drops an arrow made but not shot.</summary>
    public virtual StateAction DeleteArrowAction()
    {
        return new DelegateAction(delegate
        {
            if (_bulletObject != null)
            {
                Destroy(_bulletObject);
                _bulletObject = null;
            }
        });
    }

    public StateAction PostNotificationAction(string notificationName)
    {
        return new DelegateAction(delegate { DelegateNotificationCenter.DefaultCenter.PostNotification(this, notificationName); });
    }

    public DialogAction PlaySoundAction(string soundName)
    {
        return SoundEffects.PlaySoundAction(soundName, soundEffects);
    }

    public void PlaySound(string soundName)
    {
        PlaySoundAction(soundName).Invoke();
    }

    public Condition Arrived()
    {
        return new DelegateCondition(delegate { return navMeshAgent.remainingDistance <= arrivedDistance; });
    }

    /// <summary>
    /// The closest enemy is within attack range; with a position key, only when that enemy is also
    /// within attack range of the kept position (the player tapped at it).
    /// </summary>
    public Condition InAttackRangeCondition(string positionKey = null)
    {
        return new DelegateCondition(delegate
        {
            BaseUnit enemy = enemiesCollector.ClosestUnit;
            if (enemy == null || enemiesCollector.ClosestUnitDistance >= attackRange)
            {
                return false;
            }
            return positionKey == null || stateMachine[positionKey] == null
                || Vector3.Distance((Vector3)stateMachine[positionKey], enemy.transform.position) < attackRange;
        });
    }

    #endregion

    #region Equipment

    /// <summary>Puts a new armor model on; its AnimationDelegate gives the rig's attachment points.</summary>
    public void ChangeArmor(GameObject armorObject, int craftLevel)
    {
        if (armor != null && armor != armorObject)
        {
            Destroy(armor);
        }
        armor = armorObject;
        Attach(armorObject, transform);

        AnimationDelegate rig = armorObject.GetComponent<AnimationDelegate>();
        if (rig != null)
        {
            rig.animationRunner = animationRunner;
            rootBone = rig.rootBone;
            arrowSpawnPosition = rig.bulletAtachmentPoint;
            if (weapon != null)
            {
                Attach(weapon, rig.weaponAtachmentPoint.transform);
            }
        }
        animationRunner.RefreshAnimation();
    }

    public void ChangeArmor(InvGameItem item)
    {
        ChangeArmor((GameObject)Instantiate(item.baseItem.attachment), item.CraftLevel);
    }

    public void ChangeWeapon(GameObject weaponObject, int craftLevel)
    {
        Transform attachPoint = weapon != null ? weapon.transform.parent : transform;
        AnimationDelegate rig = armor != null ? armor.GetComponent<AnimationDelegate>() : null;
        if (rig != null)
        {
            attachPoint = rig.weaponAtachmentPoint.transform;
        }
        if (weapon != null && weapon != weaponObject)
        {
            Destroy(weapon);
        }
        weapon = weaponObject;
        Attach(weaponObject, attachPoint);
    }

    public void ChangeWeapon(InvGameItem item)
    {
        ChangeWeapon((GameObject)Instantiate(item.baseItem.attachment), item.CraftLevel);
    }

    /// <summary>Puts the wings model on the root bone; playAnimation plays its own animation.</summary>
    public void ChangeWings(GameObject wingsObject, bool playAnimation)
    {
        if (wings != null && wings != wingsObject)
        {
            Destroy(wings);
        }
        wings = wingsObject;
        Attach(wingsObject, rootBone != null ? rootBone.transform : transform);
        Animation wingsAnimation = wingsObject.GetComponentInChildren<Animation>();
        if (playAnimation && wingsAnimation != null)
        {
            wingsAnimation.Play();
        }
    }

    /// <summary>Equips wings in the game: the model and the regeneration their stats give.</summary>
    public void ChangeWings(InvGameItem item)
    {
        UnequipWings(true, true);
        ChangeWings((GameObject)Instantiate(item.baseItem.attachment), false);

        float hpRegen = 0f;
        float mpRegen = 0f;
        foreach (InvStat stat in item.baseItem.stats)
        {
            if (stat.id == InvStat.Identifier.HealthRegen)
            {
                hpRegen += stat.amount;
            }
            else if (stat.id == InvStat.Identifier.ManaRegen)
            {
                mpRegen += stat.amount;
            }
        }
        wingsBuff = new WingsBuff(this, hpRegen, mpRegen);
        AddBuff(wingsBuff);
    }

    /// <summary>Takes the wings off: stopBuff ends their regeneration, destroyObject removes the model.</summary>
    public void UnequipWings(bool stopBuff, bool destroyObject)
    {
        if (stopBuff && wingsBuff != null)
        {
            wingsBuff.StopBuff();
            wingsBuff = null;
        }
        if (destroyObject && wings != null)
        {
            Destroy(wings);
        }
        wings = null;
    }

    public void HideWeapon()
    {
        if (weapon != null)
        {
            weapon.SetActive(false);
        }
    }

    public void ShowWeapon()
    {
        if (weapon != null)
        {
            weapon.SetActive(true);
        }
    }

    private static void Attach(GameObject part, Transform parent)
    {
        part.transform.parent = parent;
        part.transform.localPosition = Vector3.zero;
        part.transform.localRotation = Quaternion.identity;
    }

    #endregion
}
