/*
 * Defines a boss with the Attack1 and Attack2 specials that plays both attack animations at three
 * quarters speed. It plays each special's attack animation after the BaseAttackBoss start.
 */
using UnityEngine;



#pragma warning disable
public class GolemEnemy : BaseAttackBoss
{
    protected override void Start()
    {
        base.Start();
        animationRunner.animation["attack1"].speed = 0.75f;
        animationRunner.animation["attack2"].speed = 0.75f;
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
