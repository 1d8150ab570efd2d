/*
 * Spinning projectile for the shield attack that reports its hit to the shooter.
 */
using UnityEngine;

public class SwordsManBullet : Bullet 
{
	protected override void Awake(){
		base.Awake();
		foreach(ParticleSystem eff in arrowEffects)
		{
			iTween.RotateBy(eff.gameObject, iTween.Hash("z", 1000.0f, "speed", 200f, "time", 5.0f));
		}
	}
    
    /// <summary>
    /// Hands the hit to the subscribed handler instead of dealing damage itself.
    /// </summary>
    protected override void UnitHit()
    {
		if(onArrowHit != null)
		{
			onArrowHit(_target, this);
		}
    }
}
