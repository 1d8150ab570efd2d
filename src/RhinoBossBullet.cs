/*
 * A projectile that slides level along the boss's forward direction while its collider grows
 * taller. Hits on the stored target are passed to onArrowHit.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class RhinoBossBullet : Bullet
{
	public float time = 5f;

	public override void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target)
	{
		_shooter = shooter;
		_target = target;

		transform.parent = ArrowParent;
		bulletCollider.enabled = true;

		// Distance is speed times duration, so speed 2 over 5 s covers 10 units. Zeroing y keeps
		// the motion on the ground plane.
		float distance = speed * time;

		var shift = transform.forward * distance;
		shift.y = 0;

		iTween.MoveBy(gameObject, iTween.Hash(
			"amount", shift, "time", time, "easetype", iTween.EaseType.linear,
			"space", Space.World,
			"oncomplete", "Missed")
		);

		iTween.ScaleTo(bulletCollider.gameObject, new Vector3(1, 2.2f, 1), time);

		PlayEffects();

		Destroy(gameObject, 2.2f);
	}

	protected override void UnitHit()
	{
		if (onArrowHit != null) onArrowHit(_target, this);
	}
}
