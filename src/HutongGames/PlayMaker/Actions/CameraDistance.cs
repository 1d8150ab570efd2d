/*
 * Asks the main camera's CameraFollowTargets component to move to a scaled distance, optionally
 * without transition, then finishes at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom.GUI")]
	[Tooltip("Set camera distance.")]
	public class CameraDistance : FsmStateAction
	{
		[RequiredField]
		[Tooltip("Coefficient (multiplier) of normal distance. (higher number - further camera)")]
		public FsmFloat multiplier;
		[Tooltip("Check to set camera without transition.")]
		public bool immediately;
		
		public override void Reset()
		{
			multiplier = 1;
			immediately = false;
		}
		
		public override void OnEnter()
		{
			CameraFollowTargets cameraFollow = Camera.main.GetComponent<CameraFollowTargets>();
			if (cameraFollow != null)
			{
				// The multiplier scales a fixed base of 1.3, so multiplier 2 requests distance 2.6
				// and the default of 1 requests 1.3.
				cameraFollow.MoveCameraToDistance(1.3f * multiplier.Value, immediately);
			}
			Finish();
		}
	}
}
