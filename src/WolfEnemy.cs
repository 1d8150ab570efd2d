/*
 * A wolf that circles a nearby unit before lunging. Awake adds a "circleAroundEnemy" state,
 * entered from run or idle when the closest unit is within circleRange. It removes the direct idle
 * and run attack transitions and returns to idle once the target is lost. After circleRunTime, or
 * when it cannot advance, the wolf starts the "runAttack" special. That special keeps facing the
 * target until its jump and ends on animation events.
 */
using System;
using UnityEngine;
using FiniteStateMachineList;

public class WolfEnemy : BaseEnemy
{
    public float circleRange = 4.0f;
    public float circleRangeDelta = 1.0f;

    public float circleRunTime = 2.0f;
    private float circleAroundStartTime = -1.0f;
    private int randomRotation;

    private bool beforeJump;

    protected override void Awake()
    {
        base.Awake();
        animationRunner.animation["runAttack"].speed = 1.0f;
        State circleAroundState = State.WithName("circleAroundEnemy").AddEntryActions(PlayRunAnimationAction(), new DelegateAction(() =>
        {
            circleAroundStartTime = Time.time;
        })).AddCurrentActions(new DelegateAction(() => {

            if (Time.time - circleAroundStartTime > circleRunTime)
            {
                // float.MaxValue makes the elapsed time negative, so runAttack is not requested
                // again on later updates.
                circleAroundStartTime = float.MaxValue;
                Special("runAttack");
            }
            else
            {
                if (HasTarget())
                {
                    var vector = transform.position - targetEnemy.transform.position;
                    vector = vector.normalized * circleRange;
                    // Rotating the target-to-wolf offset by 10 degrees puts the goal just ahead on
                    // a ring of radius circleRange. Repeating this each update traces a circle
                    // around the target.
                    var q = Quaternion.AngleAxis(10 * randomRotation, Vector3.up);
                    vector = q * vector;
                    Vector3 destination = CorrectDestination(vector + targetEnemy.transform.position);
                    // When the corrected point is where the wolf already stands, it cannot move
                    // around the ring, so it attacks at once.
                    if (transform.position != destination)
                    {
                        SetDestinationCorrected(vector + targetEnemy.transform.position);
                    }
                    else
                    {
                        circleAroundStartTime = float.MaxValue;
                        Special("runAttack");
                    }
                }
            }
        })).AddExitActions(StopUnitAction());

        State spawnState = stateMachine.GetStateByName("spawn");
        spawnState.AddEntryActions(new DelegateAction(() =>
        {
        }));

        State idleState = stateMachine.GetStateByName("idle");
        State runState = stateMachine.GetStateByName("run");

        Transition toCircleAroundTransition = Transition.ToState(circleAroundState, "toCircleAroundEnemy").WithCondition(() =>
        {
            return enemiesCollector.ClosestUnitDistance < circleRange;
        }).WithActions(SetTargetAction());

        Transition toIdleTransition = Transition.ToState(idleState, "circleToIdle").WithCondition(() =>
        {
            return !HasTarget();
        });

        runState.AddTransitionsAfter(toCircleAroundTransition);
        idleState.AddTransitionsAfter(toCircleAroundTransition);
        circleAroundState.AddTransitionsAfter(toIdleTransition);

        idleState.RemoveTransition("idleToAttack");
        runState.RemoveTransition("runToAttack");

        // +1 or -1 picks the circling direction for each wolf.
        randomRotation = UnityEngine.Random.Range(0, 2) == 0 ?  1 : -1;

        // With the defaults, circleRange ends between 3 and 5 and circleRunTime between 1 and 3,
        // so wolves in a group spread out.
        circleRange += UnityEngine.Random.Range(-circleRangeDelta, circleRangeDelta);
        circleRunTime += UnityEngine.Random.Range(-1.0f, 1.0f);
    }

    protected override void Start()
    {
        base.Start();

        // The shared timestamp lets the howl play only when more than 5.2 seconds of real time
        // have passed since any wolf last played it. The first howl also needs 5.2 seconds of
        // runtime.
        if (Time.realtimeSinceStartup - wolvesSoundDuration > wolvesSoundTimePlay)
        {
            if (soundEffects != null)
            {
                soundEffects.PlaySFX("WolvesSFX");
                wolvesSoundTimePlay = Time.realtimeSinceStartup;
            }
            else
            {
                Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "No any SoundEffects component in wolf object.");
            }
        }
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        PlayAnimation("runAttack");
        beforeJump = true;
    }

    protected override void PerformSpecial()
    {
        // Keeps turning toward the target every update until JumpForward clears the flag.
        if (beforeJump)
        {
            RotateToTargetAction().Perform();
        }
    }

    private static float wolvesSoundTimePlay;
    private const float wolvesSoundDuration = 5.2f;

    protected override void OnAnimationEvent(string eventName)
    {
        base.OnAnimationEvent(eventName);
        if (IsCurrentSpecial("runAttack"))
        {
            if (eventName == "ApplyExtraDamage")
            {
                AttackEnemies(knockBackPower, 2);
            }

            if (eventName == "JumpForward")
            {
                // The jump uses the special's jumpTime and maxRange, then stops the turning in
                // PerformSpecial.
                JumpToTarget(0.0f, CurrentSpecial["jumpTime"], CurrentSpecial["maxRange"]);
                beforeJump = false;
            }

            if (eventName == "AttackFinished")
            {
                StopSpecial();
            }
        }
    }
}
