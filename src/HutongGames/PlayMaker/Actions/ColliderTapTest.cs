/*
 * Waits each frame for a released touch or left click whose ray from the given camera hits the
 * given collider, and finishes the state when it does. The camera and collider are cached on
 * entry, so later changes to those variables are not seen.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Custom.GameMechanics")]
	[Tooltip("Tests if player tapped on Collider, visible from given Camera.")]
	public class ColliderTapTest : FsmStateAction
	{
		[RequiredField]
		[ObjectType(typeof(Camera))]
		[Tooltip("Camera from which tap/click will be tested.")]
		public FsmObject camera;
		
		[RequiredField]
		[ObjectType(typeof(Collider))]
		[Tooltip("Collider to test.")]
		public FsmObject collider;
		
		private Collider	col;
		private Camera		cam;
		
		public override void Reset()
		{
			camera = null;
			collider = null;
		}	
		
		public override void OnEnter()
		{
			cam = (Camera)camera.Value;
			col = (Collider)collider.Value;
		}	
		public override void OnUpdate()
		{
			if (ColliderTest())
				Finish();
		}
			
		bool ColliderTest()
		{
			// If the camera or collider is missing, the test never succeeds and the state keeps
			// running.
			if (cam == null || col == null)
				return false;
			
			bool tappedOrClicked = false;
			Vector2 point = new Vector2();

			// Touch takes precedence, so a click is checked only when the first touch has not just
			// ended.
			if (Input.touchCount > 0 && Input.touches[0].phase == TouchPhase.Ended)
			{
				tappedOrClicked = true;
				point = Input.touches[0].position;
			}
			else if (Input.GetMouseButtonUp(0) == true)
			{
				tappedOrClicked = true;
				point = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			}
			
			if (tappedOrClicked == true)
			{
				Ray ray = cam.ScreenPointToRay(new Vector3(point.x ,point.y));
				RaycastHit hit;
				// Only colliders on these five layers are hit, so objects on other layers neither
				// match nor block the ray.
				int mask = 1 << 8 | 1 << 10 | 1 << 13 | 1 << 17 | 1 << 20;
				if (Physics.Raycast(ray, out hit, float.PositiveInfinity, mask))
					if (hit.collider == col)
						return true;
			}
			return false;
		}
	}
}
