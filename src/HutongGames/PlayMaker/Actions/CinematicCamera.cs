/*
 * Plays the main camera's CameraCinematic animation state forward or backward on entry, then
 * finishes without waiting for the clip to end.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom.GUI")]
	[Tooltip("Shows cinematic camera animation.")]
	public class CinematicCamera : FsmStateAction
	{
		[Tooltip("Check to show fade in animation, uncheck - fade out (reversed animation).")]
		public bool fadeIn;
		[Tooltip("Check to switch to animation end immediately.")]
		public bool immediately;
		
		public override void Reset()
		{
			fadeIn = true;
			immediately = false;
		}
		
		public override void OnEnter()
		{
			Animation animation = Camera.main.GetComponent<Animation>();
			if (animation != null)
			{
				// Forward play starts at time 0 with speed 1, while backward play starts at the
				// clip's end with speed -1.
				if (fadeIn)
				{
					animation["CameraCinematic"].speed = 1;
					animation["CameraCinematic"].time = 0;
					
					// Moving the time to the end of the direction of travel puts the clip on its
					// final frame at once.
					if (immediately)
						animation["CameraCinematic"].time = animation["CameraCinematic"].length;
				}
				else
				{
					animation["CameraCinematic"].speed = -1;
					animation["CameraCinematic"].time = animation["CameraCinematic"].length;
					
					if (immediately)
						animation["CameraCinematic"].time = 0;
				}
				
				animation.Play();
			}
			Finish();
		}
	}
}
