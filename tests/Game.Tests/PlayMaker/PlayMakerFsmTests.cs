using System;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

namespace Game.Tests.PlayMaker
{
    public class PlayMakerFsmTests : IDisposable
    {
        private readonly GameObject _door = new GameObject("Door");
        private readonly GameObject _gate = new GameObject("Gate");

        public void Dispose()
        {
            UnityEngine.Object.DestroyImmediate(_door);
            UnityEngine.Object.DestroyImmediate(_gate);
        }

        [Fact]
        public void EnableColliderRunsWhenItsStateIsEnteredAndItsFinishLeadsOn()
        {
            Collider doorCollider = _door.AddComponent<BoxCollider>();
            Collider gateCollider = _gate.AddComponent<BoxCollider>();
            PlayMakerFSM fsm = _door.AddComponent<PlayMakerFSM>();
            FsmGameObject gate = fsm.FsmVariables.GetFsmGameObject("gate");
            fsm.Fsm.AddState("CloseDoor", new EnableCollider { collider = new FsmOwnerDefault(), enable = false })
                .AddTransition(Fsm.Finished, "HoldGate");
            fsm.Fsm.AddState("HoldGate", new EnableCollider { collider = new FsmOwnerDefault { gameObject = gate }, enable = false, resetOnExit = true })
                .AddTransition("DialogFinished", "Done");
            fsm.Fsm.AddState("Done");
            gate.Value = _gate;

            EngineHost.RunFrame();

            Assert.False(doorCollider.enabled);
            Assert.False(gateCollider.enabled);
            Assert.Equal("HoldGate", fsm.Fsm.ActiveState.Name);

            fsm.Fsm.Event("NoScroll");
            Assert.Equal("HoldGate", fsm.Fsm.ActiveState.Name);

            fsm.Fsm.Event("DialogFinished");
            Assert.True(gateCollider.enabled);
            Assert.False(doorCollider.enabled);
            Assert.Equal("Done", fsm.Fsm.ActiveState.Name);
        }
    }
}
