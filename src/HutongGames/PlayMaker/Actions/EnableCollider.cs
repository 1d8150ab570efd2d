/*
 * Enables or disables the Collider of the target object on entry and finishes at once. With
 * resetOnExit set, it applies the opposite value when the state is left.
 */
using System;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom.UnityObject")]
	[Tooltip("Enables/disables collider.")]
	public class EnableCollider : FsmStateAction
	{
		[RequiredField]
		[CheckForComponent(typeof(Collider))]
		[Tooltip("Game Object with Collider component.")]
		public FsmOwnerDefault	collider;
		[RequiredField]
		[Tooltip("Check to enable, uncheck to disable collider.")]
		public bool enable;
		[Tooltip("Resets collider when exiting this state. Useful if you want collider to be enabled only while this state is active.")]
		public bool resetOnExit;
	
		public override void Reset()
		{
			collider = null;
			enable = true;
			resetOnExit = false;
		}
	
		public override void OnEnter()
		{
			DoEnableCollider(enable);
			Finish();
		}
	
		public override void OnExit()
		{
			if (resetOnExit)
			{
				// This writes the inverse of enable, not the collider's earlier state. A collider
				// that was already disabled before a state with enable=false therefore ends up
				// enabled on exit.
				DoEnableCollider(!enable);
			}
		}
	
		void DoEnableCollider(bool value)
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(collider);
			if (go != null)
			{
				Collider col = go.GetComponent<Collider>();
				col.enabled = value;
			}
		}
	}
}
