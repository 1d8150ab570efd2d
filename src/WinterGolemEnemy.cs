/*
 * Defines a boss with the Attack1 and Attack2 specials that plays both attacks at normal speed and
 * runs at 1.8 times speed. Each special's attack animation is played after the BaseAttackBoss
 * start.
 */
using UnityEngine;


#pragma warning disable
public class WinterGolemEnemy : BaseAttackBoss
{

    protected override void Start()
    {
        base.Start();
        animationRunner.animation["attack1"].speed = 1f;
        animationRunner.animation["attack2"].speed = 1f;
        animationRunner.animation["run"].speed = 1.8f;
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();

        if (IsCurrentSpecial("Attack1"))
        {
            PlayAnimation("attack1");
        }

        if (IsCurrentSpecial("Attack2"))
        {
            PlayAnimation("attack2");
        }
    }
}
