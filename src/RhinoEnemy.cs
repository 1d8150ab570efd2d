/*
 * Defines a boss whose idle and run states move to the special state when ChooseSpecial returns a
 * special. If the hero has stayed out of attackRange longer than timeToStartCharge, it picks
 * RunSpecial. Otherwise it picks a weighted melee special when any enemy is in attackRange. Update
 * refreshes lastTimeHeroInAR while the hero is close, and StopRunSpecial resets it, so each charge
 * needs a fresh wait. Melee damage is dealt on the ApplyDAmage animation event.
 */
#pragma warning disable
using System;
using FiniteStateMachineList;
using UnityEngine;

public class RhinoEnemy : BaseTaranBoss
{
    /// <summary>
    /// Time the hero was last within attackRange; set in Awake, so a charge is possible
    /// timeToStartCharge seconds after spawn.
    /// </summary>
    protected float lastTimeHeroInAR;

    protected float lastSpecialCooldown;

    public float runAttackDistance = 5f;

    public float timeToStartCharge = 6f;

    protected override void Awake()
    {
        base.Awake();
        this.lastTimeHeroInAR = Time.time;
        FiniteStateMachineList.State idleState = this.stateMachine.GetStateByName("idle");
        FiniteStateMachineList.State runState = this.stateMachine.GetStateByName("run");
        FiniteStateMachineList.State specialState = this.stateMachine.GetStateByName("special");
        idleState.RemoveTransition("idleToAttack");
        runState.RemoveTransition("runToAttack");
        FiniteStateMachineList.Transition transition = FiniteStateMachineList.Transition.ToState(specialState, "toRhinoSpecial").WithCondition(new FiniteStateMachineList.DelegateCondition(delegate
        {
            // ChooseSpecial here does not assign par, so this value is stored unchanged unless an
            // override assigns it.
            int parameter = -23;
            Special special = this.ChooseSpecial(ref parameter);

            if (special != null)
            {
                stateMachine["parameterForSpecial"] = parameter;
                stateMachine["special"] = special;
                return true;
            }
            return false;
        }
        ));
        idleState.AddTransitionsBefore(new FiniteStateMachineList.Transition[]{ transition });
        runState.AddTransitionsBefore(new FiniteStateMachineList.Transition[]{ transition });
    }

    protected override void Start()
    {
        base.Start();
        this.animationRunner.animation["attack1"].speed = 1f;
    }

    protected virtual Special ChooseSpecial(ref int par)
    {
        // With timeToStartCharge 6 and the hero last in range at t = 10, a check at t = 16.5 gives
        // 6.5 > 6 and picks RunSpecial.
        if ((Time.time - this.lastTimeHeroInAR > this.timeToStartCharge))
        {
            this.targetEnemy = this.enemiesCollector.ClosestUnit;
            Special specialByName = this.GetSpecialByName("RunSpecial");
            return specialByName;
        }
        return this.ChooseMeleeSpecial();
    }

    protected Special ChooseMeleeSpecial()
    {
        // With no enemy in attackRange, no melee special is chosen and the boss does not rotate.
        if (this.enemiesCollector.FindEnemiesInRange(this.attackRange).Count == 0)
        {
            return null;
        }
        float r = UnityEngine.Random.Range(0f, 1f);
        this.RotateToTargetAction().Perform();
        float r2 = 0f;
        // The rates of every special in the list are added in order, whatever its name; a roll
        // above their sum returns null.
        foreach (Special current in this.specials)
        {
            r2 += current["rate"];
            if (r <= r2)
            {
                return current;
            }
        }
        return null;
    }

    protected override void Update()
    {
        base.Update();

        // Hero.instance is checked before Hero.Position is read; a distance exactly equal to
        // attackRange does not count.
        if (Hero.instance != null && UnityEngine.Vector3.Distance(this.transform.position, Hero.Position) < this.attackRange)
        {
            this.lastTimeHeroInAR = Time.time;
        }
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();

        if (this.IsCurrentSpecial("MeleeSpecial"))
        {
            this.StopUnitAction().Perform();
            this.RotateToTargetAction().Perform();
            this.PlayAnimation("attack1");
        }

        if (this.IsCurrentSpecial("StrongSpecial"))
        {
            this.StopUnitAction().Perform();
            this.RotateToTargetAction().Perform();
            this.PlayAnimation("attackStrong");
        }

        if (this.IsCurrentSpecial("RunSpecial"))
        {
            // The charge targets Hero.Unit, replacing the closest unit set in ChooseSpecial.
            this.targetEnemy = Hero.Unit;
            this.StopUnitAction().Perform();
            this.RotateToTargetAction().Perform();
            this.PlayAnimation("attackRun");
        }
    }


    protected override void StopSpecial()
    {
        this.lastSpecialCooldown = Time.time;
        base.StopSpecial();
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (this.IsCurrentSpecial("MeleeSpecial") || this.IsCurrentSpecial("StrongSpecial"))
        {
            // For MeleeSpecial and StrongSpecial the ApplyDAmage event damages each enemy within
            // attackRange and inside attackAngle. It uses the special's knockback and
            // damageMiltiplier values and does not reach the base handler.
            if (eventName.Equals("ApplyDAmage"))
            {
                var enemies = this.enemiesCollector.FindEnemiesInRange(this.attackRange);

                foreach (BaseUnit enemy in enemies)
                {
                    if (InAttackSector(enemy.transform.position, attackAngle))
                    {
                        this.ApplyDamageOnUnit(enemy, this.CurrentSpecial["knockback"], this.CurrentSpecial["damageMiltiplier"]);
                    }
                }

                return;
            }
        }

        base.OnAnimationEvent(eventName);
    }

    protected override void StopRunSpecial()
    {
        base.StopRunSpecial();
        // Resetting the timer means another charge needs a full timeToStartCharge after this one
        // ends.
        this.lastTimeHeroInAR = Time.time;
    }
}
