/*
 * PlayMaker action that shows a tutorial popup once per tutorial id and marks that id passed when
 * shown. It finishes when the popup's continue button calls back, or at once if the tutorial was
 * already passed.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom.GUI")]
	[Tooltip("Shows tutorial popup.")]
	public class ShowTutorialPicture : FsmStateAction
	{
		public override void Reset()
		{
			this.caption = null;
			this.details = null;
			this.pictureName = null;
			this.tutorial = -1;
		}

		public override void OnEnter()
		{
			// A value of -1 skips the passed check, so the popup appears on every entry.
			if (this.tutorial.Value == -1 || !TutorialScroll.IsTutorialPassed((ScrollTutorials)this.tutorial.Value))
			{
				TutorialScroll.MarkTutorialPassed((ScrollTutorials)this.tutorial.Value);
				// Caption and details get a "Tutorial:" prefix; the picture name is passed
				// unchanged.
				UIManager.ShowTutorial("Tutorial:" + this.caption.Value, "Tutorial:" + this.details.Value, this.pictureName.Value, new OnContinueButtonClicked(this.OnContinueScrollButton));
			}
			else
			{
				base.Finish();
			}
		}

		private void OnContinueScrollButton()
		{
			base.Finish();
		}

		[RequiredField]
		[UIHint(UIHint.FsmString)]
		public FsmString caption;

		[UIHint(UIHint.FsmString)]
		[RequiredField]
		public FsmString details;

		[UIHint(UIHint.FsmString)]
		[RequiredField]
		public FsmString pictureName;

		[UIHint(UIHint.FsmInt)]
		[RequiredField]
		public FsmInt tutorial;
	}
}
