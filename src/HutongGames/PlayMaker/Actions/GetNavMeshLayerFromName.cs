/*
 * Looks up the NavMesh layer index for the given name and writes it into an integer variable,
 * finishing on the same frame.
 */
using Epic.DataCommon.Helpers;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom.GameMechanics")]
	[Tooltip("Get NavMeshLayer from name, and stores it into variable.")]
	public class GetNavMeshLayerFromName : FsmStateAction
	{
		[RequiredField]
		[Tooltip("NavMeshLayer name")]
		public FsmString name;

		[RequiredField]
		[UIHint(UIHint.Variable)]
		public FsmInt storeValue;

		public override void Reset()
		{
			name = string.Empty;
			storeValue = null;
		}

		public override void OnEnter()
		{
			storeValue.Value = NavMesh.GetNavMeshLayerFromName(name.Value);
			Finish();
		}
	}
}
