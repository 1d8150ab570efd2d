/*
 * An enemy that can leap at the nearest unit while running. Awake adds a transition from "run"
 * into "special", checked before run's other transitions. It fires when a jump is allowed and the
 * closest unit is strictly between the JumpSpecial's minRange and maxRange. StartSpecial turns
 * toward the target and plays "attackjump". Animation events then launch the jump and end the
 * special.
 */
using UnityEngine;
using FiniteStateMachineList;

    public class JumpZombieEnemy : BaseEnemy
    {
        private bool isJumpAllow;

        protected override void Awake()
        {
            base.Awake();
            State runState = stateMachine.GetStateByName("run");
            State specialState = stateMachine.GetStateByName("special");
            // A coin flip decides whether the first approach may jump at all.
            isJumpAllow = Random.Range(0.0f, 1.0f) < 0.5f;

            Transition toJumpSpecialTransition = Transition.ToState(specialState, "runToJumpSpecial").WithCondition(() =>
            {
                Special jumpSpecial = GetSpecialByName("JumpSpecial");
                float distance = enemiesCollector.ClosestUnitDistance;
                if (isJumpAllow)
                {
                    if (distance < jumpSpecial["maxRange"] && distance > jumpSpecial["minRange"])
                    {
                        // Once a jump is chosen, permission for the next one is re-rolled with
                        // even odds.
                        isJumpAllow = Random.Range(0.0f, 1.0f) < 0.5f;
                        stateMachine["special"] = jumpSpecial;
                        targetEnemy = enemiesCollector.ClosestUnit;
                        return true;
                    }
                }
                else
                {
                    // While jumps are barred, each check closer than minRange rolls a 50% chance
                    // to allow them again. Any check at or beyond minRange resets the flag to
                    // false. Once allowed, the flag stays true until the next jump.
                    isJumpAllow = distance < jumpSpecial["minRange"] && Random.Range(0.0f, 1.0f) < 0.5f;
                }
                return false;
            });

            runState.AddTransitionsBefore(toJumpSpecialTransition);
        }

        protected override void Start()
        {
            base.Start();
            animationRunner.animation["attackjump"].speed = 0.75f;
        }

        protected override void StartSpecial()
        {
            base.StartSpecial();
            if (IsCurrentSpecial("JumpSpecial"))
            {
                RotateToTargetAction().Perform();
                PlayAnimation("attackjump");
            }
        }

        protected override void OnAnimationEvent(string eventName)
        {
            if (IsCurrentSpecial("JumpSpecial"))
            {
                if (eventName == "JumpForward")
                {
                    // JumpForward launches the leap using the special's jumpTime and
                    // maxJumpDistance values.
                    JumpToTarget(0.0f, CurrentSpecial["jumpTime"], CurrentSpecial["maxJumpDistance"]);
                }

                if (eventName == "AttackFinished")
                {
                    StopSpecial();
                }
            }
            // The base handler still receives every event, including the ones handled above.
            base.OnAnimationEvent(eventName);
        }
    }
