/*
 * Builds a three-state PlayMaker FSM by hand on a door. Entering the first state disables the
 * door's collider, and its finish event leads to a state that disables the gate's collider,
 * reached through an FSM variable. That state waits for "DialogFinished"; because it has
 * resetOnExit, leaving it re-enables the gate collider while the door stays disabled. An event
 * with no transition leaves the active state unchanged.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

namespace Game.Tests.PlayMaker
{
    public class PlayMakerFsmTests : GameTest
    {
        [Fact]
        public void EnableColliderRunsWhenItsStateIsEnteredAndItsFinishLeadsOn()
        {
            GameObject door = new GameObject("Door");
            GameObject gateObject = new GameObject("Gate");
            Collider doorCollider = door.AddComponent<BoxCollider>();
            Collider gateCollider = gateObject.AddComponent<BoxCollider>();
            PlayMakerFSM fsm = door.AddComponent<PlayMakerFSM>();
            FsmGameObject gate = fsm.FsmVariables.GetFsmGameObject("gate");
            fsm.Fsm.AddState("CloseDoor", new EnableCollider { collider = new FsmOwnerDefault(), enable = false })
                .AddTransition(Fsm.Finished, "HoldGate");
            fsm.Fsm.AddState("HoldGate", new EnableCollider { collider = new FsmOwnerDefault { gameObject = gate }, enable = false, resetOnExit = true })
                .AddTransition("DialogFinished", "Done");
            fsm.Fsm.AddState("Done");
            // The variable is filled only after the states are added. The action holds the
            // FsmGameObject itself, so it sees the value when it runs.
            gate.Value = gateObject;

            EngineHost.RunFrame();

            Assert.False(doorCollider.enabled);
            Assert.False(gateCollider.enabled);
            Assert.Equal("HoldGate", fsm.Fsm.ActiveState.Name);

            // "NoScroll" has no transition from HoldGate, so the state does not change.
            fsm.Fsm.Event("NoScroll");
            Assert.Equal("HoldGate", fsm.Fsm.ActiveState.Name);

            fsm.Fsm.Event("DialogFinished");
            Assert.True(gateCollider.enabled);
            Assert.False(doorCollider.enabled);
            Assert.Equal("Done", fsm.Fsm.ActiveState.Name);
        }
    }
}
