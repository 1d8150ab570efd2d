/*
 * Moves this object each frame to the main camera's X and Z while holding it at a fixed height.
 */
using UnityEngine;

public class FXFollowCameraXZ : MonoBehaviour
{
	
	private Transform tran;
	private Transform camTran;
    public float height = 2.3f;
	
	void Awake()
	{
		tran = gameObject.transform;
		// Camera.main is cached once, so a main camera must exist when Awake runs and later camera
		// changes are not followed.
		camTran = Camera.main.transform;
	}
	
	void Update () 
	{
		tran.position = new Vector3(camTran.position.x, height, camTran.position.z);
	}
}
