/*
 * Defines an enemy that resets the attack state's current actions in Awake and picks between two
 * attacks itself. StartAttack picks attack 1 or 2 with equal odds and plays the matching
 * animation. The ApplyDamage animation event reads knockback and damageMultiplier from the Attack1
 * or Attack2 special. Attack 1 also spawns a ground crack.
 */
using UnityEngine;

#pragma warning disable
public class OgreEnemy : BaseEnemy
{
    public GameObject crackedPrefab;

    protected override void Awake()
    {
        base.Awake();

       stateMachine.GetStateByName("attack").ResetCurrentActions();
    }

    protected override void StartAttack()
    {
        RotateToTargetAction().Perform();

        // Random.Range(0f, 1f) below 0.5 gives attack 1, otherwise attack 2, so both are about
        // equally likely.
        attack = (Random.Range(0f, 1f) < 0.5f) ? 1 : 2;

        // The animation name is the runner's attack name with the number appended, so attack 2
        // plays that name followed by 2.
        PlayAnimation(animationRunner.attackAnimationName + attack);
    }

    protected override void OnAnimationEvent(string eventName)
    {
        if (eventName == "ApplyDamage") 
        {
            string nameOfSpecial = string.Empty;

            if (attack == 1) 
            {
                nameOfSpecial = "Attack1";
                AnimateCrack();
            } 
            else 
            {
                nameOfSpecial = "Attack2";
            }

            // The ApplyDamage event is handled only here and is not passed to the base handler.
            AttackEnemies(GetSpecialByName(nameOfSpecial)["knockback"], 
                          GetSpecialByName(nameOfSpecial)["damageMultiplier"]);
        } 
        else 
        {
            base.OnAnimationEvent(eventName);
        }
    }

    protected void AnimateCrack() 
    {
        // The crackedPrefab must have a GroundCrackEffect component; the crack is placed 1.5 units
        // in front of the ogre.
        GameObject crack = (GameObject)Instantiate(crackedPrefab);
        Vector3 pos = this.transform.position;
        crack.transform.position = pos + transform.forward * 1.5f;
        GroundCrackEffect effect = crack.GetComponent<GroundCrackEffect>();
        effect.PlayEffect();
    }
}
