/*
 * A ground projectile that slides straight ahead for a set time, stretching its collider upward as
 * it goes. It reports hits on its stored target through the onArrowHit callback.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class MammothBossBullet : Bullet
{
	public float time = 5f;

	public override void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target)
	{
		_shooter = shooter;
		_target = target;

		transform.parent = ArrowParent;
		bulletCollider.enabled = true;

		// At speed 3 and time 5 it moves 15 units; y is zeroed so the slide stays level.
		float distance = speed * time;

		var shift = transform.forward * distance;
		shift.y = 0;

		iTween.MoveBy(gameObject, iTween.Hash(
			"amount", shift, "time", time, "easetype", iTween.EaseType.linear,
			"space", Space.World,
			"oncomplete", "Missed")
		);

		iTween.ScaleTo(bulletCollider.gameObject, new Vector3(1, 3.3f, 1), time);

		PlayEffects();

		Destroy(gameObject, 2.2f);
	}

	protected override void UnitHit()
	{
		if (onArrowHit != null) onArrowHit(_target, this);
	}
}
