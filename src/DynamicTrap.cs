/*
 * Runs a timed hazard that loops between preset points and damages units entering its trigger.
 * Start scales damage by level and starts DestroyAction, and StartMove chains GoToPoint and
 * OnPointAchieve leg after leg. DestroyAction later stops movement, the collider and particle
 * emission, then destroys the object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Epic.DataCommon.Types;

public class DynamicTrap : BaseTrap
{
	[System.Serializable]
	public class LevelIncrease
	{
		public float damagePerSecond = 1f;
	}

	public LevelIncrease levelIncrease = new LevelIncrease ();

	[HideInInspector]
	public List<Transform> pointsPreset;
	public float damagePerSecond = 50f;
	public float duration = 10f;
	public float speed = 1f;
	public float knockback = 1f;
	public List<ParticleSystem> effects = new List<ParticleSystem> ();

	private int currentPoint;

	protected override void Start ()
	{
		level = BaseGameManager.current.details.GetLevel (MobType.DynamicTrap);
		LevelUp (level);
		StartCoroutine (DestroyAction (duration));
	}

	public void StartMove(int startPoint)
	{
		// Skips the start point itself, and the modulo wraps the index, so with 4 points and
		// startPoint 3 the trap heads to point 0.
		currentPoint = startPoint + 1;
		GoToPoint (pointsPreset [currentPoint % pointsPreset.Count]);
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		if (onTrapDestroy != null) {
			onTrapDestroy();
		}
	}

	protected override void LevelUp (int currentLevel)
	{
		// Adds to the inspector value rather than replacing it, e.g. 50 + 1 × level 3 = 53 damage.
		damagePerSecond += levelIncrease.damagePerSecond * currentLevel;
	}
	
	private void GoToPoint(Transform point)
	{
		iTween.MoveTo (this.gameObject, iTween.Hash ("position", point.position, 
		                                             "speed", speed, 
		                                             "space", Space.World,
		                                             "easetype", iTween.EaseType.linear));

		// Started by name so DestroyAction can stop it with StopCoroutine("OnPointAchieve").
		StartCoroutine ("OnPointAchieve", point.position);
	}

	private IEnumerator OnPointAchieve(Vector3 pointPosition)
    {
		// Waits the straight-line travel time at the set speed, e.g. 6 units at speed 2 gives 3
		// seconds, then forces the next leg.
		yield return new WaitForSeconds (Vector3.Distance (pointPosition, this.transform.position) / speed);

		iTween.Stop (this.gameObject);

		currentPoint ++;

		GoToPoint (pointsPreset [currentPoint % pointsPreset.Count]);
    }

	private void OnTriggerEnter(Collider other)
	{
		BaseUnit unit = other.GetComponent<BaseUnit> ();
		if (unit != null)
		{
			Trap.ApplyDamageOnUnit (unit, damagePerSecond, knockback, unit.transform.position - transform.position, MobBuff.TrapDamageMultiplier (level, unit));
		}
	}

	protected IEnumerator DestroyAction(float delay)
	{
		float startEffectDelay = 2f;

		Invoke ("TurnOnTrap", startEffectDelay);

		// The wait is duration plus the 2 s warm-up, e.g. 12 s for the default 10.
		yield return StartCoroutine (WaitForTimeOrUntilAllDeath (delay + startEffectDelay));

		iTween.Stop (this.gameObject);

		this.collider.enabled = false;

		StopCoroutine ("OnPointAchieve");

		foreach(ParticleSystem effect in effects)
		{
			effect.enableEmission = false;
		}

		yield return StartCoroutine (WaitForTimeOrUntilAllDeath (10f));

		Destroy (this.gameObject);
	}
}
