/*
 * PlayMaker action that casts the stored object to BaseUnit, hands it the target GameObject's
 * transform through ForcePosition, and finishes in the same frame.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[Tooltip("Set move position for unit (BaseUnit).")]
	[ActionCategory("Custom.GameMechanics")]
	public class UnitMoveTo : FsmStateAction
	{
		public override void Reset()
		{
			this.unit = null;
			this.target = null;
		}

		public override void OnEnter()
		{
			((BaseUnit)this.unit.Value).ForcePosition(this.target.Value.transform);
			base.Finish();
		}

		[ObjectType(typeof(BaseUnit))]
		[Tooltip("BaseUnit")]
		[RequiredField]
		public FsmObject unit;

		/// <summary>
		/// Only its transform is used.
		/// </summary>
		[RequiredField]
		public FsmGameObject target;
	}
}
