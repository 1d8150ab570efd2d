/*
 * PlayMaker action that calls ForceCurrentPosition on the stored BaseUnit and finishes
 * immediately; UnitStart is described as undoing this.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom.GameMechanics")]
	[Tooltip("Stops unit (BaseUnit).")]
	public class UnitStop : FsmStateAction
	{
		public override void Reset()
		{
			this.unit = null;
		}

		public override void OnEnter()
		{
			((BaseUnit)this.unit.Value).ForceCurrentPosition();
			base.Finish();
		}

		[ObjectType(typeof(BaseUnit))]
		[Tooltip("BaseUnit")]
		[RequiredField]
		public FsmObject unit;
	}
}
