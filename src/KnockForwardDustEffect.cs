/*
 * Restarts a dust puff: it resets the child renderer's tint alpha to 1 so the puff starts fully
 * visible, replays the animation, has iTween fade the alpha to 0 over 1 s, and destroys the object
 * when the fade ends.
 */
using UnityEngine;

public class KnockForwardDustEffect : MonoBehaviour, IEffect {

	public void PlayEffect () 
	{	
		Renderer renderer = gameObject.GetComponentInChildren<Renderer>();
		Color color = renderer.material.GetColor("_TintColor");		
		color.a = 1f;
		renderer.material.SetColor("_TintColor", color);
				
		Animation animation = gameObject.GetComponentInChildren<Animation>();
		animation.Stop();
		animation.Play("Take 001");
		
		iTween.FadeTo(gameObject, iTween.Hash("NamedColorValue", iTween.NamedValueColor._TintColor, "alpha", 0, "time", 1));
        Destroy(gameObject, 1f);
	}
}
