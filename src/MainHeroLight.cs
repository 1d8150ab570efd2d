/*
 * Each frame moves this object over lightTarget's x and z at a fixed height.
 */
using UnityEngine;

public class MainHeroLight : MonoBehaviour
{
	public float height = 1;
	public Transform lightTarget;

	void Update () {
		transform.position = new Vector3(lightTarget.transform.position.x, height, lightTarget.transform.position.z);
	}
}
