/*
 * PlayMaker action that sets or clears one bit in the walkable mask of each listed unit's
 * NavMeshAgent, then finishes in the same frame.
 */
using System;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom.GameMechanics")]
	[Tooltip("Allow/deny nav mesh layer for array of units (BaseUnit).")]
	public class NavMeshLayerForUnits : FsmStateAction
	{
		public override void Reset()
		{
			this.units = new FsmObject[0];
			this.layer = -1;
			this.allow = true;
		}

		public override void OnEnter()
		{
			int layerIndex = this.layer.Value;
			// An index outside 0 to 31 has no bit in the 32-bit mask, so every agent is left
			// unchanged.
			if (layerIndex < 0 || layerIndex > 31)
			{
				return;
			}
			foreach (FsmObject fsmObject in this.units)
			{
				NavMeshAgent navMeshAgent = ((BaseUnit)fsmObject.Value).navMeshAgent;
				// For index 3, 1 << 3 is 8: allowing ORs 8 into the mask, and denying ANDs the
				// mask with ~8, clearing only that bit.
				if (this.allow)
				{
					navMeshAgent.walkableMask |= 1 << (layerIndex & 31);
				}
				else
				{
					navMeshAgent.walkableMask &= ~(1 << (layerIndex & 31));
				}
			}
			base.Finish();
		}

		[ObjectType(typeof(BaseUnit))]
		[RequiredField]
		[Tooltip("Array of BaseUnits.")]
		public FsmObject[] units;

		[RequiredField]
		[Tooltip("Index of navigation layer.")]
		public FsmInt layer;

		[Tooltip("Allow or deny walking on layer.")]
		public bool allow;
	}
}
