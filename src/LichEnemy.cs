/*
 * Defines a skeleton with two ranged attacks. An ordinary arrow goes at the closest unit, and a
 * TargetShootSpecial fires an ArchmageTargetBullet at the hero whenever its cooldown has passed.
 * lastShootTime is stamped when the special starts and again when it stops, so the cooldown counts
 * from the end of the last shot. While the special runs, its own animation events handle the
 * bullet and its hit uses the special's knockback and damageMultiplier.
 */
using UnityEngine;

#pragma warning disable
public class LichEnemy : SkeletonEnemy
{
    public GameObject targetBulletPrefab;

    public Transform arrowAttachPoint;

    /// <summary>
    /// Starts at zero, so the first special is allowed once Time.time exceeds the cooldown.
    /// </summary>
    private float lastShootTime;



    protected override void Start()
    {
        base.Start();
        animationRunner.animation[animationRunner.runAnimationName].speed = 1f;
    }


    
    /// <summary>
    /// Without a TargetShootSpecial the lich does not attack and goes back to idle through OnIdle.
    /// </summary>
    protected override void StartAttack()
    {
        Special targetShootSpecial = this.GetSpecialByName("TargetShootSpecial");
        if (targetShootSpecial != null)
        {
            if (this.IsCooldownPast)
            {
                this.lastShootTime = Time.time;
                this.Special(targetShootSpecial);
            }
            else
            {
                // The ordinary shot faces the closest unit, while the special shot faces
                // Hero.Unit.
                this.targetEnemy = this.enemiesCollector.ClosestUnit;
                this.RotateToTargetAction().Perform();
                PlayAnimation("attackRanged1");
            }
        }
        else
        {
            this.stateMachine.PushEvent("OnIdle");
        }
    }

    private bool IsCooldownPast
    {
        get
        {
            Special targetShootSpecial = this.GetSpecialByName("TargetShootSpecial");
            // With cooldown 5 and lastShootTime 10, the check first passes when Time.time goes
            // past 15; a missing special always fails.
            return targetShootSpecial != null && Time.time - this.lastShootTime > targetShootSpecial.cooldown;
        }
    }

    protected override void StartSpecial()
    {
        base.StartSpecial();

        if (this.IsCurrentSpecial("TargetShootSpecial"))
        {
            this.targetEnemy = Hero.Unit;
            this.RotateToTargetAction().Perform();
            this.PlayAnimation("attackRanged2");
        }
    }

    protected override void PerformSpecial()
    {
        base.PerformSpecial();
        if (this.IsCurrentSpecial("TargetShootSpecial"))
        {
            this.RotateToTargetAction().Perform();
        }
    }

    protected override void StopSpecial()
    {
        if (this.IsCurrentSpecial("TargetShootSpecial"))
        {
            this.lastShootTime = Time.time;
        }
        base.StopSpecial();
    }

    protected override void OnAnimationEvent(string eventName)
    {
        // While TargetShootSpecial is current, every animation event returns here and none reaches
        // the base handler.
        if (this.IsCurrentSpecial("TargetShootSpecial"))
        {
            if (eventName == "CreateBullet")
            {
                this._bulletObject = Instantiate(this.targetBulletPrefab, this.arrowSpawnPosition.transform.position, Quaternion.identity) as GameObject;
                this._bulletObject.transform.parent = this.arrowSpawnPosition.transform;
                this._bulletObject.transform.localPosition = Vector3.zero;
            }
            else if (eventName == "Shoot")
            {
                ArchmageTargetBullet archmageTargetBullet = this._bulletObject.GetComponent<ArchmageTargetBullet>();
                archmageTargetBullet.Shoot(this, false, this.targetEnemy);
                // The hit handler is attached after Shoot, and _bulletObject is cleared so the
                // lich no longer holds the fired bullet.
                archmageTargetBullet.onArrowHit += new Bullet.OnArrowHit(this.OnArrowHit);
                this._bulletObject = null;
            }
            else if (eventName == "AttackFinished")
            {
                StopSpecial();
            }
            return;
        }
        if (eventName == "CreateArrow")
        {
            // The ordinary arrow is parented to arrowAttachPoint rather than arrowSpawnPosition.
            this._bulletObject = Instantiate(this.newBulletPrefab, arrowAttachPoint.position, Quaternion.identity) as GameObject;
            this._bulletObject.transform.parent = this.arrowAttachPoint;
            this._bulletObject.transform.localPosition = Vector3.zero;
            return;
        }

        if (eventName == "AttackFinished")
        {
            this.stateMachine.PushEvent("OnAttackFinished");
            return;
        }
        base.OnAnimationEvent(eventName);
    }

    protected override void OnArrowHit(BaseUnit target, Bullet bullet)
    {
        // Defaults of knockback 2 and multiplier 1 apply to every bullet that is not an
        // ArchmageTargetBullet.
        float knockback = 2f;
        float damageMultiplier = 1f;
        
        if (bullet is ArchmageTargetBullet)
        {
            Special targetShootSpecial = this.GetSpecialByName("TargetShootSpecial");
            knockback = targetShootSpecial["knockback"];
            damageMultiplier = targetShootSpecial["damageMultiplier"];
        }
        
        this.ApplyDamageOnUnit(target, knockback, damageMultiplier);
    }
}
