/*
 * Runs a PlayMaker state with a TriggerTest action against a rotated box area and checks that the
 * state moves on only once the hero's position falls inside that area.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;
using Xunit;

namespace Game.Tests.Modes
{
    public class TutorialTests : GameTest
    {
        [Fact]
        public void TriggerTestLeadsOnOnceItsTargetStandsInTheArea()
        {
            GameObject area = new GameObject("Area");
            GameObject hero = new GameObject("Hero");
            BoxCollider box = area.AddComponent<BoxCollider>();
            box.size = new Vector3(4f, 1f, 2f);
            area.transform.position = new Vector3(10f, 0f, 0f);
            area.transform.rotation = Quaternion.Euler(0f, 90f, 0f);
            // With the 90° turn, the box's 2-unit depth lies along world x, spanning 9 to 11
            // around x = 10. At 8.5 the hero is outside it; the unrotated box would span 8 to 12
            // and contain him.
            hero.transform.position = new Vector3(8.5f, 0f, 0f);
            PlayMakerFSM fsm = area.AddComponent<PlayMakerFSM>();
            FsmGameObject target = fsm.FsmVariables.GetFsmGameObject("hero");
            target.Value = hero;
            fsm.Fsm.AddState("WaitHero", new TriggerTest { triggerTester = new FsmOwnerDefault(), target = target })
                .AddTransition(Fsm.Finished, "Talk");
            fsm.Fsm.AddState("Talk");

            EngineHost.RunFrames(2);
            Assert.Equal("WaitHero", fsm.Fsm.ActiveState.Name);

            // x 10.5 lies within 9..11 and z 1.5 within -2..2 of the turned box. The test expects
            // this to count as inside even though the point is 3 units up.
            hero.transform.position = new Vector3(10.5f, 3f, 1.5f);
            EngineHost.RunFrames(2);
            Assert.Equal("Talk", fsm.Fsm.ActiveState.Name);
            Assert.Null(area.GetComponent<TriggerTester>());
        }
    }
}
