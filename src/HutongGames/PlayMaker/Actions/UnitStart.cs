/*
 * PlayMaker action that calls ForcePositionStop on the stored BaseUnit and finishes immediately;
 * the tooltip pairs it with UnitStop as its reverse.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("Makes unit (BaseUnit) active again. (cancels UnitStop action)")]
	[ActionCategory("Custom.GameMechanics")]
	public class UnitStart : FsmStateAction
	{
		public override void Reset()
		{
			this.unit = null;
		}

		public override void OnEnter()
		{
			((BaseUnit)this.unit.Value).ForcePositionStop();
			base.Finish();
		}

		[RequiredField]
		[Tooltip("BaseUnit")]
		[ObjectType(typeof(BaseUnit))]
		public FsmObject unit;
	}
}
