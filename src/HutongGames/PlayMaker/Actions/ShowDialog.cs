/*
 * PlayMaker action that builds a dialog from the DialogLibrary component on the chosen object,
 * initialises it by key and starts it, then polls each frame and finishes once the dialog reports
 * it is finished.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom.GameMechanics")]
	[Tooltip("Shows Dialog, phrases taken from Dialog Library.")]
	public class ShowDialog : FsmStateAction
	{
		public override void Reset()
		{
			this.dialogLibrary = null;
			this.libraryKey = null;
		}

		public override void OnEnter()
		{
			// Cleared on every entry so OnUpdate never polls a dialog left from an earlier visit
			// to this state.
			this.dialog = null;
			GameObject ownerDefaultTarget = base.Fsm.GetOwnerDefaultTarget(this.dialogLibrary);
			if (ownerDefaultTarget != null)
			{
				DialogLibrary component = ownerDefaultTarget.GetComponent<DialogLibrary>();
				if (component != null)
				{
					this.dialog = new Dialog2(component, false);
					component.InitDialog(this.dialog, this.libraryKey.Value);
					this.dialog.Start();
				}
			}
		}

		public override void OnUpdate()
		{
			// If no object or DialogLibrary was found, dialog stays null and this check never
			// finishes the action.
			if (this.dialog != null && this.dialog.IsFinished)
			{
				base.Finish();
			}
		}

		[Tooltip("Game Object with DialogLibrary component.")]
		[RequiredField]
		[CheckForComponent(typeof(DialogLibrary))]
		public FsmOwnerDefault dialogLibrary;

		[Tooltip("Dialog will initialize from library using this key.")]
		[RequiredField]
		public FsmString libraryKey;

		private Dialog2 dialog;
	}
}
