/*
 * A lobbed poison shot that flies from the shooter's spawn point to where the target stood when
 * fired. On landing it leaves a puddle that routes its damage back through the shooter's
 * ToxicShoot special. With no target it destroys itself and does nothing else.
 */
using UnityEngine;

public class ScorpionBullet : Bullet
{
	public GameObject puddleEffectPrefab;

	public override void Shoot(BaseUnit shooter, bool autoAim, BaseUnit target)
	{
		if (target == null) {
			Destroy(gameObject);
			return;
		}

		_shooter = shooter;
		_target = target;

		transform.parent = ArrowParent;

		PlayEffects();

		bulletCollider.enabled = true;
		
		Vector3 shooterTargetPoint = shooter.arrowSpawnPosition.transform.position;

		Vector3 targetPoint = target.transform.position;

		Vector3[] path = new[] 
		{ 
			shooterTargetPoint, 
			targetPoint
		};

		// The bullet starts facing the shooter's forward direction; the path tween with lookahead
		// then steers it along the path.
		transform.rotation = Quaternion.LookRotation(shooter.transform.forward, shooter.transform.up);

		// The path is a straight two-point line to the target's position at firing, so a target
		// that moves afterwards is not followed.
		iTween.MoveTo(gameObject, iTween.Hash(
			"path", path, "lookahead", 1, 
			"speed", speed,
			"easetype", iTween.EaseType.linear,
			"space", Space.World,
			"oncomplete", "ShootComplete"
		));
	}

	private void ShootComplete()
	{
		// The puddle sits at the landing x and z, just above the ground plane.
		GameObject puddle = Instantiate(puddleEffectPrefab,  new Vector3(gameObject.transform.position.x, 0.05f, gameObject.transform.position.z), Quaternion.identity) as GameObject;
		
		ScorpionPuddle puddleScript = puddle.GetComponent<ScorpionPuddle>();
		// Assigning rather than adding replaces any handler already on the puddle, so its hits
		// always go to OnPuddleAttack.
		puddleScript.onPuddleAttack = OnPuddleAttack;


		iTween.Stop(gameObject);
		Destroy(gameObject);
	}

	private void OnPuddleAttack(BaseUnit unit)
	{
		Special special = _shooter.GetSpecialByName("ToxicShoot");
		// Damage uses the ToxicShoot special's knockback and damage multiplier.
		_shooter.ApplyDamageOnUnit(unit, (float)special["knockback"], (float)special["damageMultiplier"]);
	}

	protected override void UnitHit()
	{
		if (onArrowHit != null) onArrowHit(_target, this);
	}
}
