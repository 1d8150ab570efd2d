using UnityEngine;

/// <summary>
/// Has no behaviour of its own; the empty Start is still called once by Unity.
/// </summary>
public class HUDHealthBar : MonoBehaviour 
{
	
	// Use this for initialization
    void Start() { }
}
