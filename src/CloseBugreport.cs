/*
 * Destroys the assigned rootObject when OnClick runs.
 */
using UnityEngine;

public class CloseBugreport : MonoBehaviour   
{
		public GameObject rootObject;
		
		void OnClick () {
			// Child objects of rootObject are destroyed with it.
			Destroy(rootObject);
		}
}
