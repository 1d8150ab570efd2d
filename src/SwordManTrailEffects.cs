/*
 * Plays the sword trail for the three basic attacks by switching child effect objects on and off
 * on a fixed timeline. StartAnimation picks a coroutine by animation name, and each coroutine
 * lights three effects in a staggered, overlapping order before turning them off again.
 * StopAnimation cancels any running timeline and hides every effect, so a cut-off attack leaves no
 * trail visible.
 */
using UnityEngine;
using System.Collections;

public class SwordManTrailEffects : BaseAnimationEffect
{
	/// <summary>
	/// Effect objects indexed by attack: 0 to 2 for attack1, 3 to 5 for attack2, 6 to 8 for
	/// attack3, so the array needs at least nine entries.
	/// </summary>
	public GameObject[] effects;
	// Use this for initialization
	[ExecuteInEditMode]
	protected override void Start () {
		base.Start();
	}
	
	/// <summary>
	/// Names other than the three attacks start nothing; repeated calls without StopAnimation run
	/// timelines side by side.
	/// </summary>
	public override void StartAnimation (string name)
	{
		if(name.Equals("attack1"))
		{
			StartCoroutine("OnAttack1");
		}
		if(name.Equals("attack2"))
		{
			StartCoroutine("OnAttack2");
		}
		if(name.Equals("attack3"))
		{
			StartCoroutine("OnAttack3");
		}
	}
	public override void StopAnimation (string name)
	{
		// Stopping the coroutines first keeps a pending step from switching an effect back on
		// after it is hidden.
		StopAllCoroutines();
		foreach(GameObject obj in effects)
		{
			obj.SetActive(false);
		}
	}
	
	/// <summary>
	/// Timeline, in seconds: 0.07 effect 2 on, 0.11 effect 1 on, 0.15 effect 2 off and effect 0 on,
	/// 0.19 effect 1 off, 0.23 effect 0 off.
	/// </summary>
	IEnumerator OnAttack1 ()
	{
		yield return new WaitForSeconds(0.07f);
		effects[2].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[1].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[2].SetActive(false);
		effects[0].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[1].SetActive(false);
		yield return new WaitForSeconds(0.04f);
		effects[0].SetActive(false);
	}
	
	/// <summary>
	/// Sweeps 3, 4, 5 forward, pauses 0.02 s, then sweeps 5, 4, 3 back; the last effect goes off at
	/// 0.47 s.
	/// </summary>
	IEnumerator OnAttack2 ()
	{
		yield return new WaitForSeconds(0.13f);
		effects[3].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[4].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[3].SetActive(false);
		effects[5].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[4].SetActive(false);
		yield return new WaitForSeconds(0.04f);
		effects[5].SetActive(false);
		yield return new WaitForSeconds(0.02f);
		effects[5].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[4].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[5].SetActive(false);
		effects[3].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[4].SetActive(false);
		yield return new WaitForSeconds(0.04f);
		effects[3].SetActive(false);
	}
	
	IEnumerator OnAttack3 ()
	{
		yield return new WaitForSeconds(0.1f);
		effects[6].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[7].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[6].SetActive(false);
		effects[8].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[7].SetActive(false);
		yield return new WaitForSeconds(0.04f);
		effects[8].SetActive(false);
	}
}
