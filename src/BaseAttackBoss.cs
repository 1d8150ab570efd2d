/*
 * Runs boss attacks as specials picked by weighted chance from each special's rate value. The
 * chosen special plays the animation "attack" followed by its specialNumber. Its AttackFinished
 * event ends the special, and hits use the special's knockback and damageMultiplier.
 */
using UnityEngine;


#pragma warning disable

public class BaseAttackBoss : BaseEnemy
{
    protected override void StartAttack()
    {
        // Rates add up in list order: with rates 0.3 and 0.7, a roll of 0.5 passes 0.3 and stops
        // at 1.0, picking the second special. If the rates sum below the roll, nothing starts and
        // an error is logged.
        float rand = Random.Range(0f, 1f);

        this.RotateToTargetAction().Perform();

        float rate = 0f;

        foreach (Special spec in specials)
        {
            rate += spec["rate"];
            if (rand <= rate)
            {
                Special(spec);
                return;
            }
        }
        Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Special not started for: {0}.", name);
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();
        PlayAnimation("attack" + CurrentSpecial["specialNumber"]);
    }

    protected override void OnAnimationEvent(string eventName)
    {
        base.OnAnimationEvent(eventName);
        if (eventName == "AttackFinished")
        {
            StopSpecial();
        }
    }

    protected override void AttackEnemies()
    {
        AttackEnemies(CurrentSpecial["knockback"], CurrentSpecial["damageMultiplier"]);
    }
}
