/*
 * Switches a dialog trigger on or off: on state entry it resolves the target object, sets both its
 * DialogTrigger component and its Collider to the active value, then finishes at once.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom.GameMechanics")]
	[Tooltip("Shows arrow to target.")]
	public class ActivateDialogTrigger : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(DialogTrigger))]
		[Tooltip("Game Object with DialogTrigger component.")]
		public FsmOwnerDefault	dialogTrigger;
		public FsmBool active;
	
		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(dialogTrigger);
			// With no target object nothing changes, but the action still finishes.
			if (go != null)
			{
				DialogTrigger dTrigger = go.GetComponent<DialogTrigger>();
				dTrigger.enabled = active.Value;
				go.GetComponent<Collider>().enabled = active.Value;
			}
			Finish();
		}
	}
}
