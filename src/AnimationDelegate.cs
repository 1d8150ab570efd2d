/*
 * Sits on a unit's model and does two jobs: it tunes attack animation speeds for each hero type,
 * and it passes animation events on to the unit's animation runner.
 */
using UnityEngine;
using Epic.DataCommon.Types;

public class AnimationDelegate : MonoBehaviour {
	public BaseUnitAnimationRunner animationRunner;
	public GameObject weaponAtachmentPoint;
	public GameObject bulletAtachmentPoint;
	public GameObject rootBone;
	
	/// <summary>
	/// Sets speed multipliers on named states of the runner's legacy Animation. Each named state
	/// must exist, because Unity's Animation indexer returns null for an unknown name. Hero types
	/// without a case keep their current speeds.
	/// </summary>
	public void ChangeAnimationSpeed (HeroType heroType ) {
		switch (heroType) 
		{
			case HeroType.AxeMan: 
			animationRunner.animation["superattack"].speed = 1.5f;
			animationRunner.animation["fastspecialattack"].speed = 2.0f;
			animationRunner.animation["attack1"].speed = 1.0f;
			animationRunner.animation["attack2"].speed = 0.8f;
			animationRunner.animation["attack3"].speed = 1.2f;
			break;
			
			case HeroType.Archer: 
			animationRunner.animation["attack1"].speed = 1.6f;
			animationRunner.animation["attack2"].speed = 2.5f;
			animationRunner.animation["attack3"].speed = 2.0f;
			animationRunner.animation["arrowsattack"].speed = 1.8f;
			break;
			
		 	case HeroType.SwordsMan: 
			animationRunner.animation["attack1"].speed = 0.9f;
			animationRunner.animation["attack2"].speed = 0.9f;
			animationRunner.animation["attack3"].speed = 0.8f;
			break;
			
			
			default:
			break;
		}
		
	}
	public void OnAnimationEvent(string eventName)
	{
		animationRunner.OnAnimationEvent(eventName);
	}
}
