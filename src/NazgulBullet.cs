/*
 * Gives a bullet that flies in a straight horizontal line along its facing for a fixed time. On a
 * hit, it reports to its subscriber and destroys itself. The subscriber is given the stored target
 * and the bullet.
 */
using UnityEngine;


public class NazgulBullet : Bullet
{
	public int projectileId;
	
	public override void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target)
	{
		_shooter = shooter;
		_target = target;

		transform.parent = Bullet.ArrowParent;
		bulletCollider.enabled = true;
		
		// The bullet travels speed × 5 units over 7.5 s, with the vertical part dropped. When that
		// motion ends without a hit, "Missed" is sent.
		float realRange = speed * 5;
		
		Vector3 pos = this.transform.forward * realRange;
		pos.y = 0;
		iTween.MoveBy(gameObject,
		              iTween.Hash("amount", pos, 
		                          "time", 7.5f, 
		                          "easetype", iTween.EaseType.linear,
		                          "space", Space.World,
		                          "oncomplete", "Missed"));


		PlayEffects();
	}
	
	protected override void UnitHit()
	{
		if (onArrowHit != null) {
			onArrowHit(_target, this);
		}

		// The tween is stopped before destroying so that it does not keep moving or call "Missed"
		// later.
		iTween.Stop(gameObject);
		Destroy(gameObject);
	}
}
