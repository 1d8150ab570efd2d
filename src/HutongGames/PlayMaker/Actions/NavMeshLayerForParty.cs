/*
 * PlayMaker action that, on entering its state, passes a named navigation layer and an allow flag
 * to Hero.AllowLayer, then finishes at once.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom.GameMechanics")]
	[Tooltip("Allow/deny nav mesh layer for the Party (Hero and buddies).")]
	public class NavMeshLayerForParty : FsmStateAction
	{
		public override void Reset()
		{
			this.layer = null;
			// Defaults to allowing the layer.
			this.allow = true;
		}

		public override void OnEnter()
		{
			Hero.AllowLayer(this.layer.Value, this.allow);
			base.Finish();
		}

		[RequiredField]
		[Tooltip("Name of navigation layer.")]
		public FsmString layer;

		[Tooltip("Allow or deny walking on layer.")]
		public bool allow;
	}
}
