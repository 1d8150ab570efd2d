/*
 * Plays a door animation the first time a hero enters this trigger, and has a second animation for
 * the end of the boss action.
 */
using UnityEngine;

public class BossSpecialActions : MonoBehaviour
{
	public Animation specialBossDoorAnimation;
	public string startActionAnimationName;
	public string endActionAnimationName;
	
	private bool triggered;
	
	/// <summary>
	/// The triggered flag makes this fire only once, but StartAction and EndAction can still be
	/// called directly any number of times.
	/// </summary>
	private void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<Hero>() != null && !triggered)
		{
			triggered = true;
			StartAction();
		}
	}
	
	public void StartAction()
	{
		if (specialBossDoorAnimation != null)
		{
			specialBossDoorAnimation.Play(startActionAnimationName);
		}
	}
	
	public void EndAction()
	{
		if (specialBossDoorAnimation != null)
		{
			specialBossDoorAnimation.Play(endActionAnimationName);
		}
	}
}
