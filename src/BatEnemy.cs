/*
 * Plays the first attack animation at one and a half times speed after base setup.
 */
using UnityEngine;

public class BatEnemy : BaseEnemy
{
    protected override void Start()
    {
        base.Start();
        animationRunner.animation["attack1"].speed = 1.5f;
    }
}
