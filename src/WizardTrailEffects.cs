/*
 * Plays sword trails for the wizard's basic attacks and its giant-form attacks by switching effect
 * objects on a fixed timeline. StartAnimation maps attack2 to attack4 onto the effects array and
 * giantattack1 to giantattack3 onto giantEffect, each through its own coroutine. Every coroutine
 * lights three effects in a staggered, overlapping order and then turns them off. StopAnimation
 * cancels all timelines and hides the objects in both arrays, so an interrupted attack leaves no
 * trail.
 */
using UnityEngine;
using System.Collections;

public class WizardTrailEffects : BaseAnimationEffect
{
	/// <summary>
	/// Indexed by attack: 0 to 2 for attack2, 3 to 5 for attack3, 6 to 8 for attack4; nine entries
	/// are needed.
	/// </summary>
	public GameObject[] effects;
	/// <summary>
	/// Same layout as effects, for giantattack1 to giantattack3.
	/// </summary>
	public GameObject[] giantEffect;
	
	/// <summary>
	/// Any other name, attack1 included, starts no timeline.
	/// </summary>
	public override void StartAnimation (string name)
	{
		if(name.Equals("attack2"))
		{
			StartCoroutine("OnAttack2");
		}
		if(name.Equals("attack3"))
		{
			StartCoroutine("OnAttack3");
		}
		if(name.Equals("attack4"))
		{
			StartCoroutine("OnAttack4");
		}
		
		if(name.Equals("giantattack1"))
		{
			StartCoroutine("OnGiantAttack1");
		}
		if(name.Equals("giantattack2"))
		{
			StartCoroutine("OnGiantAttack2");
		}
		if(name.Equals("giantattack3"))
		{
			StartCoroutine("OnGiantAttack3");
		}
	}
	public override void StopAnimation (string name)
	{
		// Stops pending steps first so none re-enables an effect after it is hidden.
		StopAllCoroutines();
		foreach(GameObject obj in effects)
		{
			obj.SetActive(false);
		}
		foreach(GameObject obj in giantEffect)
		{
			obj.SetActive(false);
		}
	}
	
	/// <summary>
	/// Timeline, in seconds: 0.065 effect 0 on, 0.105 effect 1 on, 0.145 effect 0 off and effect 2
	/// on, 0.185 effect 1 off, 0.225 effect 2 off.
	/// </summary>
	IEnumerator OnAttack2 ()
	{
		yield return new WaitForSeconds(0.065f);
		effects[0].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[1].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[0].SetActive(false);
		effects[2].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[1].SetActive(false);
		yield return new WaitForSeconds(0.04f);
		effects[2].SetActive(false);
	}
	
	IEnumerator OnAttack3 ()
	{
		yield return new WaitForSeconds(0.2f);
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
	}
	
	/// <summary>
	/// The last two steps wait 0.06 s, so the trail lasts longer: 6 on at 0.2, 7 at 0.24, 8 at 0.28
	/// as 6 goes off, 7 off at 0.34 and 8 off at 0.40.
	/// </summary>
	IEnumerator OnAttack4 ()
	{
		yield return new WaitForSeconds(0.2f);
		effects[6].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[7].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		effects[6].SetActive(false);
		effects[8].SetActive(true);
		yield return new WaitForSeconds(0.06f);
		effects[7].SetActive(false);
		yield return new WaitForSeconds(0.06f);
		effects[8].SetActive(false);
	}
	
	/// <summary>
	/// Same timing as OnAttack2, applied to the giant effects.
	/// </summary>
	IEnumerator OnGiantAttack1 ()
	{
		yield return new WaitForSeconds(0.065f);
		giantEffect[0].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		giantEffect[1].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		giantEffect[0].SetActive(false);
		giantEffect[2].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		giantEffect[1].SetActive(false);
		yield return new WaitForSeconds(0.04f);
		giantEffect[2].SetActive(false);
	}
	
	/// <summary>
	/// Starts later, at 0.25 s, and then follows the usual 0.04 s steps.
	/// </summary>
	IEnumerator OnGiantAttack2 ()
	{
		yield return new WaitForSeconds(0.25f);
		giantEffect[3].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		giantEffect[4].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		giantEffect[3].SetActive(false);
		giantEffect[5].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		giantEffect[4].SetActive(false);
		yield return new WaitForSeconds(0.04f);
		giantEffect[5].SetActive(false);
	}
	
	/// <summary>
	/// Same timing as OnAttack4, applied to giant effects 6 to 8.
	/// </summary>
	IEnumerator OnGiantAttack3 ()
	{
		yield return new WaitForSeconds(0.2f);
		giantEffect[6].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		giantEffect[7].SetActive(true);
		yield return new WaitForSeconds(0.04f);
		giantEffect[6].SetActive(false);
		giantEffect[8].SetActive(true);
		yield return new WaitForSeconds(0.06f);
		giantEffect[7].SetActive(false);
		yield return new WaitForSeconds(0.06f);
		giantEffect[8].SetActive(false);
	}
}
