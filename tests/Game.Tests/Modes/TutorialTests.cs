using System;
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    public class TutorialTests : IDisposable
    {
        private readonly GameObject _area = new GameObject("Area");
        private readonly GameObject _hero = new GameObject("Hero");

        public void Dispose()
        {
            UnityEngine.Object.DestroyImmediate(_area);
            UnityEngine.Object.DestroyImmediate(_hero);
        }

        [Fact]
        public void TriggerTestLeadsOnOnceItsTargetStandsInTheArea()
        {
            BoxCollider box = _area.AddComponent<BoxCollider>();
            box.size = new Vector3(4f, 1f, 2f);
            _area.transform.position = new Vector3(10f, 0f, 0f);
            _area.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            _hero.transform.position = new Vector3(8.5f, 0f, 0f);
            PlayMakerFSM fsm = _area.AddComponent<PlayMakerFSM>();
            FsmGameObject hero = fsm.FsmVariables.GetFsmGameObject("hero");
            hero.Value = _hero;
            fsm.Fsm.AddState("WaitHero", new TriggerTest { triggerTester = new FsmOwnerDefault(), target = hero })
                .AddTransition(Fsm.Finished, "Talk");
            fsm.Fsm.AddState("Talk");

            EngineHost.RunFrames(2);
            Assert.Equal("WaitHero", fsm.Fsm.ActiveState.Name);

            _hero.transform.position = new Vector3(10.5f, 3f, 1.5f);
            EngineHost.RunFrames(2);
            Assert.Equal("Talk", fsm.Fsm.ActiveState.Name);
            Assert.Null(_area.GetComponent<TriggerTester>());
        }
    }
}
