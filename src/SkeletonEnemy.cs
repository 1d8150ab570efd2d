/*
 * A skeleton that backs away from units that get too close. Awake adds a "runAway" state, entered
 * from idle when the closest unit is within closeRange and fleeing would gain distance. In runAway
 * it moves directly away at boosted speed until runAwayDuration passes or the unit closes to half
 * of closeRange. It then stops, turns and attacks. It returns to idle on losing its target,
 * exceeding safeRange, or reaching its destination.
 */
using Epic.DataCommon.Types;using UnityEngine;
using FiniteStateMachineList;


public class SkeletonEnemy : BaseEnemy
{
    protected bool isAttack;

    public float safeRange = 4.0f;
    public float closeRange = 2.0f;

    public float runAwayDuration = 3.0f;
    public float runAwayAcceleration = 1.5f;

    /// <summary>
    /// float.MaxValue means no flight is being timed. Time.time minus it stays negative, so the
    /// duration check cannot fire.
    /// </summary>
    private float runAwayStartTime = float.MaxValue;

    protected override void Awake()
    {
        base.Awake();
       
        State idleState = stateMachine.GetStateByName("idle");
        State runAwayState = State.WithName("runAway").AddEntryActions(PlayAnimationAction(animationRunner.runAnimationName), new DelegateAction(() =>
        {
            runAwayStartTime = Time.time;
            isAttack = false;

            // Speed is multiplied on entry and divided on exit, so the base speed comes back
            // whichever transition leaves the state.
            navMeshAgent.speed *= runAwayAcceleration;
            RunAway();
        })).AddCurrentActions(new DelegateAction(() =>
        {
            // After the attack starts, the state stops steering until it is left.
            if (isAttack) return;

            //no need to run away
            if (Time.time - runAwayStartTime > runAwayDuration || enemiesCollector.ClosestUnitDistance < closeRange/2f)
            {
                runAwayStartTime = float.MaxValue;
                isAttack = true;

                navMeshAgent.Stop();
                RotateToTargetAction().Perform();
                StartAttack();
            }      
            else
            {
                RunAway();    
            }
        })).AddExitActions(DeleteArrowAction(), new DelegateAction(() =>
        {
            navMeshAgent.speed /= runAwayAcceleration;
            navMeshAgent.Stop();
        }));

        //if run away and safe distance saved -> switch to idle state
        Transition toRunAwayTransition = Transition.ToState(idleState, "runAwayToIdle").WithCondition(() =>
        {
            return !HasTarget() || Vector3.Distance(targetEnemy.transform.position, transform.position) > safeRange || navMeshAgent.remainingDistance<0.2f;
        });

        //if idle and target approached closely -> run away
        Transition toIdleTransition = Transition.ToState(runAwayState, "idleToRunAway").WithCondition(() =>
        {
            if (enemiesCollector.ClosestUnitDistance < closeRange)
            {
                BaseUnit closestUnit = enemiesCollector.ClosestUnit;

                if (closestUnit == null)
                    return false;

                Vector3 targetDestination = Vector3.Normalize(transform.position - closestUnit.transform.position);

                Vector3 correctedPosition = CorrectDestination(targetDestination * 10.0f + transform.position);
                Debug.DrawLine(transform.position, correctedPosition, Color.red, 1.0f);

                // Example with closeRange 2 and the unit 1.5 away: fleeing is chosen only if the
                // corrected point lies more than 0.9 from here, since 1.5 + 0.9 exceeds 2.4.
                if ((correctedPosition - transform.position).magnitude + enemiesCollector.ClosestUnitDistance > closeRange * 1.2f)
                {
                    return true;
                }
            }
            return false;
        }).WithActions(SetTargetAction());

        // This exit is checked after runAway's existing transitions, while the idle entry below is
        // checked before idle's.
        runAwayState.AddTransitionsAfter(toRunAwayTransition);        
        idleState.AddTransitionsBefore(toIdleTransition);
    }

    protected override void Start()
    {
        base.Start();
        // attack1 is slowed only when the model has it. The run animation is always sped up.
        if (animationRunner.HasAnimation("attack1"))
        {
            animationRunner.animation["attack1"].speed = 0.5f;
        }
        animationRunner.animation[animationRunner.runAnimationName].speed = 1.5f;
    }

    private void RunAway()
    {
        if (HasTarget())
        {
            Vector3 targetDestination = Vector3.Normalize(transform.position - targetEnemy.transform.position);

            SetDestinationCorrected(targetDestination * 10.0f + transform.position);
        }
    }

    private void OnGUI()
    {
        if (enableLogging)
        {
            GUI.Label(new Rect(100, 60, 500, 20), "Skeleton: " + stateMachine);
        }
    }
}
