/*
 * A boss whose Start sets attack1 and attack2 to 0.8 and 0.65 speed. When the current special is
 * Attack1 or Attack2, StartSpecial plays the matching animation.
 */
using UnityEngine;

public class TreeWalkerEnemy : BaseAttackBoss
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
        animationRunner.animation["attack1"].speed = 0.8f;
        animationRunner.animation["attack2"].speed = 0.65f;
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
