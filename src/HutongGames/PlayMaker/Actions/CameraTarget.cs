/*
 * Points the main camera's CameraFollowTargets component at the transform of a chosen object,
 * optionally without transition, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom.GUI")]
	[Tooltip("Set target for camera to follow.")]
	public class CameraTarget : FsmStateAction
	{
		[RequiredField]
		public FsmGameObject target;
		[Tooltip("Check to set camera without transition.")]
		public bool immediately;
		
		public override void Reset()
		{
			target = null;
			immediately = false;
		}
		
		public override void OnEnter()
		{
			CameraFollowTargets cameraFollow = Camera.main.GetComponent<CameraFollowTargets>();
			if (cameraFollow != null)
			{
				// An empty target leaves the current follow target unchanged, and the action still
				// finishes.
				if (target.Value != null)
					cameraFollow.SetTarget(target.Value.transform, immediately);
			}
			Finish();
		}
	}
}
