/*
 * Turns a BaseUnit into a controllable hero. Awake takes the unit's state machine, adds an
 * "evasion" state with transitions to and from "idle", and hooks death and idle actions into it.
 * In network games, the owning client also broadcasts each evasion start. Evasion() charges mana
 * and pushes "OnEvasion" with a direction. The evasion state's entry action picks the animation,
 * distance and buff, and the state ends on "OnEvasionStop". ProcessHeroView must run before any
 * evasion, because the entry action reads heroView's inventory.
 */
using Epic.DataCommon.Types;
using FiniteStateMachineList;
using System;
using UnityEngine;

public class BaseCharacter : MonoBehaviour
{
    protected const float evasionSpeedModifier = 2f;

    /// <summary>
    /// Starting roll distance. Equipped wings add their FlyDistance stat to it.
    /// </summary>
    private float baseEvasionDistance = 3f;

    protected float defaultUnitSpeed;

    [HideInInspector]
    public BaseUnit unit;

    [HideInInspector]
    public HeroUIStats statsManager;

    [HideInInspector]
    public HeroView heroView;

    protected FiniteStateMachineList.StateMachine stateMachine;

    private float prevHealth;

    /// <summary>
    /// Added to lastTimeFun after each idleFun play, so the next one waits at least 120 s plus the
    /// random 20–40 s delay.
    /// </summary>
    private float cooldownFun = 120f;

    private float lastTimeFun;

    private float delayBeforeFun = 15f;

    /// <summary>
    /// Three percent of max mana; a unit with maxMana 200 pays 6 per evasion.
    /// </summary>
    private float EvasionManaCost
    {
        get
        {
            return unit.maxMana * 0.03f;
        }
    }

    protected virtual void Awake()
    {
        unit = GetComponent<BaseUnit>();
        if (unit == null)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Cannot find unit for character controller.");
        }
        unit.type = UnitType.Hero;
        // The unit's own machine is shared, so states added here also change the unit's other
        // behaviour.
        stateMachine = unit.stateMachine;
        delayBeforeFun = UnityEngine.Random.Range(20f, 40f);
        // Must run before the network block below, which looks up the "evasion" state this call
        // creates.
        AddEvasion();
        stateMachine.GetStateByName("death").AddEntryActions(new FiniteStateMachineList.StateAction[] { new FiniteStateMachineList.DelegateAction(Died) });
        stateMachine.GetStateByName("idle").AddEntryActions(new FiniteStateMachineList.StateAction[] { new FiniteStateMachineList.DelegateAction(delegate
        {
            lastTimeFun = UnityEngine.Time.time;
        }) }).AddCurrentActions(new FiniteStateMachineList.StateAction[] { new FiniteStateMachineList.DelegateAction(delegate
        {
            // For example, entering idle at t=100 with a 25 s delay plays idleFun after t=125.
            // lastTimeFun then becomes 245, pushing the next play past t=245 plus a new delay.
            if (UnityEngine.Time.time - lastTimeFun > delayBeforeFun && unit.wings == null)
            {
                delayBeforeFun = UnityEngine.Random.Range(20f, 40f);
                lastTimeFun = UnityEngine.Time.time + cooldownFun;
                BaseUnitAnimationRunner animationRunner = unit.animationRunner;
                animationRunner.Play("idleFun");
                // Queues the idle loop to start once idleFun ends. The exit action cancels that
                // delayed play if idle is left early.
                animationRunner.Play(unit.animationRunner.idleAnimationName, animationRunner.AnimationDuration("idleFun"));
            }
        }) }).AddExitActions(new FiniteStateMachineList.StateAction[] { new FiniteStateMachineList.DelegateAction(delegate
        {
            unit.animationRunner.InterruptDelaingPlay();
        }) });
        // Seeds the damage check so the first Update does not treat starting health as a hit.
        prevHealth = unit.hp;
        if (AccountState.isNetwork)
        {
            PhotonView photonView = PhotonView.Get(this);
            // Only the owning client sends the RPC, with position, rotation and the direction
            // stored in the machine.
            if (photonView.isMine)
            {
                stateMachine.GetStateByName("evasion").AddEntryActions(new FiniteStateMachineList.StateAction[] { new FiniteStateMachineList.DelegateAction(delegate
                {
                    photonView.RPC("NetworkStartEvasion", PhotonTargets.Others, transform.position, transform.rotation, stateMachine["evasionDirection"]);
                }) });
            }
        }
    }

    protected virtual void OnDestroy()
    {
        stateMachine.RemoveTransitionEvent("toEvasion");
    }

    protected virtual void Update()
    {
        // Damage is tracked only once statsManager is assigned; until then prevHealth is not
        // refreshed.
        if ((bool)statsManager)
        {
            // Only a drop of more than 0.05 in one frame counts as a hit; smaller losses are
            // ignored.
            if (unit.hp - prevHealth < -0.05f)
            {
                GotHit();
            }
            prevHealth = unit.hp;
            statsManager.UpdateUnitStats();
        }
    }

    protected void AddEvasion()
    {
        // Stores the agent speed as it is when the state is built.
        defaultUnitSpeed = unit.navMeshAgent.speed;
        FiniteStateMachineList.State idle = stateMachine.GetStateByName("idle");
        FiniteStateMachineList.State state = FiniteStateMachineList.State.WithName("evasion", "OnEvasionStop", "OnGotHit", "OnSpecial", "OnDeath", "OnForcePosition").AddEntryActions(new FiniteStateMachineList.StateAction[] { new FiniteStateMachineList.DelegateAction(delegate
        {
            string animationName = ((unit.wings == null) ? unit.animationRunner.evasionAnimationName : "evasion_fly");
            float distance = baseEvasionDistance;
            // Reads heroView, so ProcessHeroView must already have been called.
            InvGameItem equipedItem = heroView.HeroInventory.GetEquipedItem(EquippedSlotType.Wings);
            if (equipedItem != null)
            {
                foreach (InvStat stat in equipedItem.baseItem.stats)
                {
                    if (stat.id == InvStat.Identifier.FlyDistance)
                    {
                        distance += stat.amount;
                        break;
                    }
                }
            }
            BaseUnitAnimationRunner animationRunner = unit.animationRunner;
            if (animationRunner.HasAnimation(animationName) && (Hero.Is(unit) || unit.noobMode))
            {
                float clipLength = animationRunner.AnimationDuration(animationName);
                // The divisor uses the unit's defaultUnitSpeed, not this class's field. With
                // distance 3, agent speed 3.5 and default speed 3.5, rollTime = 3/10.5 ≈ 0.286 s;
                // a 0.5 s clip then plays at speed ≈1.75 to fit.
                float rollTime = distance / (unit.navMeshAgent.speed + unit.defaultUnitSpeed * 2f);
                animationRunner.animation[animationName].speed = clipLength / rollTime;
                Buff.AddBuff(unit, new SpeedBuff(unit, rollTime, 2f, new StatsBonus(0f, 0f, 0f, unit.BaseStats.def, unit.BaseStats.con)));
                unit.PlayAnimation(animationName);
                if (unit.wings == null)
                {
                    unit.HideWeapon();
                }
                // Ends the state when the roll time runs out.
                Invoke("EvasionRollFinished", rollTime);
            }
            else
            {
                // Without a roll animation, no timer is set. The current action ends evasion on
                // arrival only for non-heroes.
                unit.PlayRunAnimationAction().Perform();
            }
            // The direction is normalized in Evasion, so the target lies distance units away along
            // it.
            Vector3 destination = (Vector3)stateMachine["evasionDirection"] * distance + transform.position;
            unit.SetDestinationCorrected(destination);
        }) }).AddCurrentActions(new FiniteStateMachineList.StateAction[] { new FiniteStateMachineList.DelegateAction(delegate
        {
            if (unit.Arrived().Test() && !Hero.Is(unit))
            {
                stateMachine.PushEvent("OnEvasionStop");
            }
        }) }).AddExitActions(new FiniteStateMachineList.StateAction[] { unit.StopUnitAction(), new FiniteStateMachineList.DelegateAction(delegate
        {
            // Cancels a pending roll timer so it cannot push OnEvasionStop into a later state.
            CancelInvoke("EvasionRollFinished");
            unit.ShowWeapon();
            stateMachine.ClearEvent("OnClick");
        }) });
        Transition transition = TransitionEvent.ToState(state, "toEvasion").OnEvents("OnEvasion");
        Transition transition2 = TransitionEvent.ToState(idle, "toIdle").OnEvents("OnEvasionStop");
        stateMachine.AddStates(state).AddEventTransitions(transition, transition2);
    }

    /// <summary>
    /// Returns true with no cost if already evading. Only a hero lacking mana gets false;
    /// non-heroes evade for free.
    /// </summary>
    public virtual bool Evasion(Vector3 position)
    {
        if (unit.InState("evasion"))
        {
            return true;
        }
        if (Hero.Is(unit))
        {
            if (unit.mana < EvasionManaCost)
            {
                AlertManager.AddHUDText(Language.Get("HUDText:Notification.NoMana"));
                return false;
            }
            unit.mana -= EvasionManaCost;
        }
        // Clearing first leaves at most one queued OnEvasion.
        stateMachine.ClearEvent("OnEvasion");
        // If position equals the unit's position, normalized gives a zero vector and the
        // destination becomes the current spot.
        stateMachine.PushEvent("OnEvasion", "evasionDirection", (position - transform.position).normalized);
        return true;
    }

    public virtual void EvasionStop()
    {
        stateMachine.PushEvent("OnEvasionStop");
    }

    public virtual void Resurect()
    {
        statsManager.icon.spriteName = unit.spriteName;
        statsManager.icon.MakePixelPerfect();
        unit.navMeshAgent.ResetPath();
        unit.hp = unit.BaseStats.hp;
        unit.mana = unit.BaseStats.mp;
        // Health and mana are refilled even for a living unit. The resurrect event, cooldown reset
        // and 3 s god-mode buff apply only when dead.
        if (unit.IsDead)
        {
            stateMachine.ClearEvent("OnResurect");
            stateMachine.PushEvent("OnResurect");
            UIManager.TheMainUI.ResetAllColldowns();
            Buff.AddBuff(unit, new GodModeBuff(unit, 3f));
        }
    }

    protected virtual void GotHit()
    {
        statsManager.color.Reset();
        statsManager.color.Play(true);
    }

    /// <summary>
    /// Runs as the entry action of the "death" state.
    /// </summary>
    private void Died()
    {
        if (Hero.Is(unit))
        {
            DelegateNotificationCenter.DefaultCenter.PostNotification(this, "OnDefeat");
        }
        if ((bool)statsManager)
        {
            statsManager.icon.spriteName = unit.spriteName + "_d";
        }
        unit.targetEnemy = null;
    }

    public void HealPercent(float percent)
    {
        if (!unit.IsDead)
        {
            float baseHP = unit.BaseStats.hp;
            // For example, base 500, hp 400 and percent 0.3 give min(500, 550) = 500.
            unit.hp = Mathf.Min(baseHP, unit.hp + baseHP * percent);
            prevHealth = unit.hp;
        }
    }

    public void RestoreManaPercent(float percent)
    {
        if (!unit.IsDead)
        {
            float baseMP = unit.BaseStats.mp;
            unit.mana = Mathf.Min(baseMP, unit.mana + baseMP * percent);
        }
    }

    public string HUDName()
    {
        string accountName = heroView.AccountName;
        // For the player's own Buddy, or in the tutorial, shows the colored hero type instead of
        // the account name.
        if ((this is Buddy && heroView.AccountId == AccountState.Id) || BaseGameManager.current is TutorialGameManager)
        {
            return heroView.Type.NameColored();
        }
        return accountName;
    }

    private void EvasionRollFinished()
    {
        stateMachine.PushEvent("OnEvasionStop");
        unit.ShowWeapon();
    }

    public void ProcessHeroView(HeroView heroView)
    {
        this.heroView = heroView;
        UpdateEquipment();
        unit.name = string.Format("{0} {1}", unit.GetHeroType(), heroView.AccountId);
        // Resetting to zero before AddExp keeps repeated calls from stacking experience.
        unit.exp = 0;
        unit.AddExp(heroView.Exp);
        // Assumes the unit has at least three specials.
        for (int i = 0; i < 3; i++)
        {
            unit.specials[i].level = heroView.GetSkillLevel(i);
        }
    }

    public void UpdateEquipment()
    {
        Inventory.UpdateEquipment(heroView.HeroInventory, unit, false);
    }
}
