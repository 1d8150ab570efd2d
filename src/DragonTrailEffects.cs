/*
 * Turns a fixed set of effect objects on and off in a timed sequence while the special melee
 * animation plays. It hides them all whenever an animation is stopped.
 */
using System.Collections;
using UnityEngine;

public class DragonTrailEffects : BaseAnimationEffect 
{
	public GameObject[] effects;

	[ExecuteInEditMode]
	protected override void Start()
	{
		base.Start();
	}

	public override void StartAnimation(string name)
	{
		if (name.Equals("specialMelee1"))
		{
			StartCoroutine("OnSpecialMelee1");
		}
	}

	public override void StopAnimation(string name)
	{
		if (name.Equals("specialMelee1"))
		{
			StopCoroutine("OnSpecialMelee1");
		}
		// This runs for any stopped animation name, not only the special melee.
		foreach (GameObject go in effects)
		{
			go.SetActive(false);
		}
	}

	/// <summary>
	/// Waits 1.8 s, then brings effects 0 to 2 on at 0.06 s steps, each overlapping the next.
	/// Everything is cleared about 2.04 s after the start, so the array needs at least three
	/// entries.
	/// </summary>
	IEnumerator OnSpecialMelee1()
	{
		yield return new WaitForSeconds(1.8f);
		effects[0].SetActive(true);
		yield return new WaitForSeconds(0.06f);
		effects[1].SetActive(true);
		yield return new WaitForSeconds(0.06f);
		effects[0].SetActive(false);
		effects[2].SetActive(true);
		yield return new WaitForSeconds(0.06f);
		effects[1].SetActive(false);
		yield return new WaitForSeconds(0.06f);
		foreach (GameObject effect in effects)
		{
			effect.SetActive(false);
		}
	}
}
