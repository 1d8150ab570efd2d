using UnityEngine;

/**
 * Attaching this script to an object makes it rotate.
 */
public class SpinWithoutParent : MonoBehaviour
{
	public Vector3 rotationsPerSecond = new Vector3(0.0f, 0.1f, 0.0f);

	private Transform mTrans;

	void Start () { mTrans = transform; }
	
	// Update is called once per frame
	void Update () 
	{
		this.ApplyDelta( Time.deltaTime );
	}
	
	public void ApplyDelta (float delta)
	{
		// Converts rotations to degrees, so 0.1 rotations per second over a 0.5 second frame gives
		// 18 degrees.
		delta *= 360;

		// Apply the delta
		Quaternion rot = Quaternion.Euler(rotationsPerSecond * delta);
		// Multiplying on the right turns the object about its own local axes.
		mTrans.rotation = mTrans.rotation * rot;
	}
}
