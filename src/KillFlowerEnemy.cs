/*
 * Defines an enemy that fights only through specials. Awake replaces the idle-to-attack and
 * run-to-attack transitions with transitions to the special state. Their shared condition picks
 * ShootSpecial for a target between attackRange and shootRange, and HitSpecial for one inside
 * attackRange. It stores the pick in stateMachine["special"]. A shot spawns a bullet from the
 * CreateArrow animation event, and the AttackFinished event ends the special.
 */
using UnityEngine;


#pragma warning disable
public class KillFlowerEnemy : BaseEnemy
{
    /// <summary>
    /// Must exceed attackRange for ShootSpecial to be chosen at all.
    /// </summary>
    public float shootRange = 10f;
 
    

    protected override void Awake()
    {
        base.Awake();

        FiniteStateMachineList.State special = stateMachine.GetStateByName("special");
        FiniteStateMachineList.State run = stateMachine.GetStateByName("run");
        FiniteStateMachineList.State idle = stateMachine.GetStateByName("idle");
        
        idle.RemoveTransition("idleToAttack");
        run.RemoveTransition("runToAttack");

        // Both transitions use a fresh condition of the same kind, and each one reselects the
        // special every time it is checked.
        FiniteStateMachineList.Transition idleToSpecial = FiniteStateMachineList.Transition.ToState(special, "idleToSpecial").WithCondition(ConditionToSpecial());
        FiniteStateMachineList.Transition runToSpecial = FiniteStateMachineList.Transition.ToState(special, "runToSpecial").WithCondition(ConditionToSpecial());

        idle.AddTransitionsBefore(idleToSpecial);
        run.AddTransitionsBefore(runToSpecial);
    }


    protected override void Start()
    {
        base.Start();
        animationRunner.animation["attack1"].speed = 0.5f;
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        if (IsCurrentSpecial("ShootSpecial"))
        {
            PlayAnimation("attack1");
        }

        if (IsCurrentSpecial("HitSpecial"))
        {
            PlayAnimation("attack2");
        }
    }

    protected override void PerformSpecial()
    {
        // Only ShootSpecial turns the flower toward its target each frame; the base PerformSpecial
        // is not called here.
        if (IsCurrentSpecial("ShootSpecial"))
        {
            this.RotateToTargetAction().Perform();
        }
    }

    /// <summary>
    /// With attackRange 3 and shootRange 10, a closest unit at 5 picks ShootSpecial and one at 2
    /// picks HitSpecial. At 12, or at exactly 3, the result is null and no transition fires.
    /// </summary>
    private Special ChooseSpecial()
    {
        if (HasTarget() && CheckCloseRange(this.shootRange))
        {
            return GetSpecialByName("ShootSpecial");
        }

        if (HasTarget() && this.enemiesCollector.ClosestUnitDistance < attackRange)
        {
            return GetSpecialByName("HitSpecial");
        }

        return null;
    }

    private bool CheckCloseRange(float range)
    {
        if (this.enemiesCollector.ClosestUnit == null)
        {
            return false;
        }

        // Both bounds are strict, so a unit exactly at attackRange or at range is outside.
        return this.enemiesCollector.ClosestUnitDistance > attackRange && this.enemiesCollector.ClosestUnitDistance < range;
    }

   
    protected override void AttackEnemies()
    {
        AttackEnemies(CurrentSpecial["knockback"], CurrentSpecial["damageMultiplier"]);
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (eventName == "CreateArrow")
        {
            // The bullet is made at the prefab's own position, then parented to arrowSpawnPosition
            // at local zero, turned -90 degrees about y.
            this._bulletObject = Instantiate(this.newBulletPrefab) as GameObject;
            this._bulletObject.transform.parent = this.arrowSpawnPosition.transform;
            this._bulletObject.transform.localPosition = Vector3.zero; 
            this._bulletObject.transform.localRotation = Quaternion.Euler(0f, -90f, 0f);
        }
        else
        {
            base.OnAnimationEvent(eventName);

            if (eventName == "AttackFinished")
            {
                StopSpecial();
            }
        }
    }



    private FiniteStateMachineList.DelegateCondition ConditionToSpecial()
    {
        return new FiniteStateMachineList.DelegateCondition(delegate()
        {
            Special nextSpecial = ChooseSpecial();
            if (nextSpecial != null)
            {
                // The choice is written before returning true, so the special state starts with
                // the special picked at this check.
                stateMachine["special"] = nextSpecial;
                return true;
            }
            else
            {
                return false;
            }
        });
    }

}
