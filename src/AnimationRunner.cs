/*
 * Plays legacy Animation clips by name on this object. It also relays animation events through
 * SendMessage to the eventsDelegate object, where a component with an OnAnimationEvent method,
 * such as AnimationDelegate, receives them.
 */
using UnityEngine;

public class AnimationRunner : MonoBehaviour
{
	public GameObject eventsDelegate;
	public float len = 0.2f;
	
	/// <summary>
	/// Starts the named state at once. A state that is already playing is left alone, except the
	/// three hit reactions, which restart on every hit.
	/// </summary>
	private void FadeAnimation(string animationName)
	{
		if (animationName != "got_hit" && animationName != "gothit0" && animationName != "gothit1" && animation.IsPlaying(animationName))
		{
			return;
		}
		if (animationName == "fastspecialattack")
			animation["fastspecialattack"].speed = 2.0f;
		
		foreach ( AnimationState animationState in animation ) 
		{
			if (animationState.name == animationName)
			{
				animation.Play(animationName);
				return;
			}
		}
		
		Log.e("Failed to play " + animationName + " at " + gameObject.name);
	}
	
	private void FadeQueuedAnimation(string animationName)
	{
		foreach ( AnimationState animationState in animation ) 
		{
			if (animationState.name == animationName)
			{	
				// The cross-fade lasts as long as the clip itself.
				animation.CrossFadeQueued(animationName, animationState.clip.length);
				break;
			}
		}
	}
	private void StopAnimation()
	{
	}
	
	
	private void OnAnimationEvent(string eventName)
	{
		if (eventsDelegate)
			eventsDelegate.SendMessage("OnAnimationEvent", eventName, SendMessageOptions.DontRequireReceiver);
	}
}
