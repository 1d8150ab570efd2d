/*
 * Makes a light object flicker when a hero enters the trigger, with a 70% chance on each entry.
 */
using UnityEngine;

public class TriggerBlinkLight : MonoBehaviour 
{	
	public GameObject volumeLight;
	
	void OnTriggerEnter(Collider other)
	{
		// Integer Random.Range excludes the maximum, so it returns 0 to 9, and 0 to 6 pass: 7 in
		// 10.
		if (other.gameObject.GetComponent<Hero>() != null && Random.Range(0,10)<7)
		{
			BlinkLight();
		}
	}

	/// <summary>
	/// Six 0.1-second fades, each delayed 0.1 seconds after the last, alternate the _TintColor
	/// alpha between 0 and 1. The flicker spans 0.6 seconds and ends fully visible.
	/// </summary>
	private void BlinkLight()
	{
		iTween.FadeTo(volumeLight,  iTween.Hash("NamedColorValue", iTween.NamedValueColor._TintColor, "alpha", 0, "delay", 0.0F, "time", 0.1F));
		iTween.FadeTo(volumeLight,  iTween.Hash("NamedColorValue", iTween.NamedValueColor._TintColor, "alpha", 1, "delay", 0.1F, "time", 0.1F));
		iTween.FadeTo(volumeLight,  iTween.Hash("NamedColorValue", iTween.NamedValueColor._TintColor, "alpha", 0, "delay", 0.2F, "time", 0.1F));
		iTween.FadeTo(volumeLight,  iTween.Hash("NamedColorValue", iTween.NamedValueColor._TintColor, "alpha", 1, "delay", 0.3F, "time", 0.1F));
		iTween.FadeTo(volumeLight,  iTween.Hash("NamedColorValue", iTween.NamedValueColor._TintColor, "alpha", 0, "delay", 0.4F, "time", 0.1F));
		iTween.FadeTo(volumeLight,  iTween.Hash("NamedColorValue", iTween.NamedValueColor._TintColor, "alpha", 1, "delay", 0.5F, "time", 0.1F));
	}
}
