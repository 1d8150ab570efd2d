using UnityEngine;

public class footSteps : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Particles turn with the object's yaw. startRotation takes radians, so the degrees are
        // converted.
        particleSystem.startRotation = transform.eulerAngles.y * Mathf.Deg2Rad;
	}
}
