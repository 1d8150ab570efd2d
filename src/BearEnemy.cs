/*
 * Defines a boss with the Attack1 and Attack2 specials from BaseAttackBoss. Each special plays its
 * own attack animation. When Attack2's ApplyDamage animation event arrives, a ground crack effect
 * is spawned in front of the bear.
 */
using UnityEngine;

#pragma warning disable
public class BearEnemy : BaseAttackBoss {
    public GameObject crackedPrefab;


    protected override void Awake()
    {
        base.Awake();
    }


    protected override void Start()
    {
        base.Start();
        animationRunner.animation["attack1"].speed = 1f;
        animationRunner.animation["attack2"].speed = 1f;
    }

    protected override void StartSpecial()
    {
        // The base call already plays "attack" plus the special's specialNumber, and the calls
        // below then play the animation matching the special's name.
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

    protected override void OnAnimationEvent(string eventName)
    {
        base.OnAnimationEvent(eventName);
        if (eventName == "ApplyDamage")
        {
            if (IsCurrentSpecial("Attack2")) 
            {
                AnimateCrack();
            }
        }
    }

    /// <summary>
    /// The crack is created from crackedPrefab and moved 1.5 units along the bear's forward
    /// direction. The prefab must carry a GroundCrackEffect component, or GetComponent returns null
    /// and PlayEffect fails.
    /// </summary>
    protected void AnimateCrack() 
    {
        GameObject crack = (GameObject)Instantiate(crackedPrefab);
        Vector3 pos = this.transform.position;
        crack.transform.position = pos + transform.forward * 1.5f;
        GroundCrackEffect effect = crack.GetComponent<GroundCrackEffect>();
        effect.PlayEffect();
    }
}
