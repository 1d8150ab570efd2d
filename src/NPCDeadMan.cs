/*
 * A unit that plays every assigned blood particle effect when its state machine enters "death".
 * The effects are appended as an entry action after the base setup.
 */
using UnityEngine;
using FiniteStateMachineList;

public class NPCDeadMan : BaseUnit
{
    public ParticleSystem[] bloodEffects;

    protected override void Awake()
    {
        base.Awake();

        State deathState = stateMachine.GetStateByName("death");
        deathState.AddEntryActions(new DelegateAction(() =>
        {
           foreach(ParticleSystem effect in bloodEffects)
           {
               effect.Play();
           }
        }));
    }
}
