/*
 * PlayMaker action that attaches a TriggerTester component to the collider object and sets its
 * target. It then polls IsInside every frame and finishes once the target is inside, and the
 * component is destroyed again when the state exits.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("Tests if object is in trigger (action will be finished if target object is inside).")]
	[ActionCategory("Custom.GameMechanics")]
	public class TriggerTest : FsmStateAction
	{
		public override void Reset()
		{
			this.triggerTester = null;
			this.target = null;
		}

		public override void OnEnter()
		{
			this.tester = null;
			GameObject ownerDefaultTarget = base.Fsm.GetOwnerDefaultTarget(this.triggerTester);
			if (ownerDefaultTarget != null)
			{
				// A new component is added on each entry, so the destroy in OnExit keeps them from
				// piling up on the object.
				this.tester = ownerDefaultTarget.AddComponent<TriggerTester>();
				this.tester.Target = this.target.Value;
			}
		}

		public override void OnUpdate()
		{
			if (this.tester != null && this.tester.IsInside())
			{
				base.Finish();
			}
		}

		public override void OnExit()
		{
			if (this.tester != null)
			{
				UnityEngine.Object.Destroy(this.tester);
			}
		}

		[RequiredField]
		[CheckForComponent(typeof(Collider))]
		[Tooltip("Game Object with Collider component.")]
		public FsmOwnerDefault triggerTester;

		[RequiredField]
		[Tooltip("Target object to test in trigger.")]
		public FsmGameObject target;

		private TriggerTester tester;
	}
}
