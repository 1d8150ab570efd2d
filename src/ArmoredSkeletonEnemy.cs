/*
 * Plays the first attack animation at three quarters speed and the run animation at one and a half
 * times speed after base setup.
 */
using UnityEngine;



#pragma warning disable
public class ArmoredSkeletonEnemy : SkeletonEnemy
{
    protected override void Start()
    {
        base.Start();
        animationRunner.animation["attack1"].speed = 0.75f;
        animationRunner.animation[animationRunner.runAnimationName].speed = 1.5f;
    }
}
