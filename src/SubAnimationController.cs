/*
 * Plays a named clip on the first Animation in its children, or stops all playback when no such
 * state exists.
 */
using UnityEngine;

public class SubAnimationController : MonoBehaviour {

	Animation anim;

	void Awake()
	{
		anim = GetComponentInChildren<Animation>();
	}

	public void PlayAnimation(string name)
	{
		if (anim[name]==null)
		{
			anim.Stop();
		}else{
			anim.Play(name);
		}
	}
}
