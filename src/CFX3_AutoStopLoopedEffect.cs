using UnityEngine;

// This script automatically stops the particle effect after given time
[RequireComponent(typeof(ParticleSystem))]

public class CFX3_AutoStopLoopedEffect : MonoBehaviour
{	
	public float effectDuration = 2.5f;

	private float d;
	
	void OnEnable()
	{
		// The timer resets on every enable, so a reused effect stops again.
		d = effectDuration;
	}
	
	void Update()
	{
		// After d falls to 0 or below, the branch stays off, so Stop runs once per enable. The
		// countdown uses scaled time.
		if (d > 0){
			d -= Time.deltaTime;
			if (d <= 0)
			{
				// stop emitting
				particleSystem.Stop(true);
				
				CFX3_Demo_Translate script = gameObject.GetComponent<CFX3_Demo_Translate>();
				if (script != null)  script.enabled = false;
				
			}
		}
	}
}
