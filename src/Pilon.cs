/*
 * Defines a pylon unit that counts as Hero side, never moves or attacks, and can be brought back
 * after dying. On death it plays a random death animation. Revive restores hp and pushes
 * OnResurect, which the rebuilt toIdle event transition follows back to idle. Leaving the death
 * state refills the health bar and resets rotation. Every pylon is kept in the static allPilons
 * list from Awake until OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;
using Epic.DataCommon.Types;


#pragma warning disable
public class Pilon : BaseEnemy
{
    protected override void Awake()
    {
        base.Awake();

        this.mobType = MobType.Pilon;
        // Type Hero puts the pylon on the hero's side.
        this.type = UnitType.Hero;
        this.stateMachine.GetStateByName("run").Clear();
        this.stateMachine.GetStateByName("attack").Clear();
        this.stateMachine.GetStateByName("gotHit").Clear();
        this.stateMachine.GetStateByName("forced").Clear();
        this.stateMachine.GetStateByName("death").ResetEntryActions(new FiniteStateMachineList.StateAction[]
        {
            this.PostNotificationAction("OnEnemyDeath"),
            new FiniteStateMachineList.DelegateAction(delegate
            {
                base.CancelInvoke("OnKnockbackFinished");
                this.CleanActiveBuffs();
                // Random.Range with ints excludes the upper bound, so with deathCount 3 the suffix
                // is 1, 2 or 3.
                this.PlayAnimation(this.animationRunner.deathAnimationName + (UnityEngine.Random.Range(0, this.deathCount) + 1));
            })
        }).AddExitActions(new FiniteStateMachineList.StateAction[]
        {
            new FiniteStateMachineList.DelegateAction(delegate
            {
                // This exit action assumes hudHealthBar is set; it sets the slider to full and
                // clears any rotation from the death animation.
                this.hudHealthBar.sliderValue = 1f;
                this.gameObject.transform.rotation = Quaternion.identity;
            })
        });
        FiniteStateMachineList.State idleState = this.stateMachine.GetStateByName("idle");
        // The toIdle transition is rebuilt with OnResurect added, so a revived pylon leaves the
        // death state for idle.
        FiniteStateMachineList.Transition transitionEvent = FiniteStateMachineList.TransitionEvent.ToState(idleState, "toIdle").OnEvents(new string[]
        {
            "OnForcePositionStop",
            "OnEvasionStop",
            "OnResurect"
        });
        this.stateMachine.RemoveTransitionEvent("toIdle").AddEventTransitions(new FiniteStateMachineList.Transition[]
        {
            transitionEvent
        });
        Pilon.allPilons.Add(this);
    }

    public void Revive()
    {
        animationRunner.Play("idle");

        // Each call adds half the base hp, clamped to 0..base: with base 100, a dead pylon at 0
        // comes back at 50, and one at 80 is capped at 100.
        hp = Mathf.Clamp(hp + BaseStats.hp * 0.5f, 0, BaseStats.hp);

        // The resurrect event is pushed only if IsDead still reports true after hp is raised.
        if (IsDead)
        {
            stateMachine.ClearEvent("OnResurect");
            stateMachine.PushEvent("OnResurect");
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Pilon.allPilons.Remove(this);
    }

    public static List<Pilon> allPilons = new List<Pilon>();
}
