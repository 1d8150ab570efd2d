/*
 * Passes the show flag and the transition choice to UIManager.Fade, which shows or hides the
 * interface. The state finishes at once, without waiting for the fade.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom.GUI")]
	[Tooltip("Shows/hides interface.")]
	public class InterfaceShow : FsmStateAction
	{
		[RequiredField]
		[Tooltip("Check to show, uncheck to hide interface.")]
		public FsmBool show;
		[Tooltip("Check to show/hide interface without transition.")]
		public bool immediately;
		
		public override void Reset()
		{
			show = true;
			immediately = false;
		}
		
		public override void OnEnter()
		{
			UIManager.Fade(show.Value, immediately);
			Finish();
		}
	}
}
