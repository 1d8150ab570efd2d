/*
 * Plays the mana burst and ground decal, then has iTween fade the decal's tint alpha to 0 between
 * 1.5 s and 1.85 s. CleanUp runs at 1.9 s, just after the fade ends; it stops the animation, hides
 * the decal and destroys the object.
 */
using UnityEngine;

public class ManaPotionEffect : MonoBehaviour, IEffect {
	
	public GameObject groundEffect;
	public ParticleSystem potionEffect;
	private Animation _groundAnimation;
	
	public void PlayEffect()
	{
		groundEffect.SetActive(true);
		_groundAnimation = groundEffect.GetComponent<Animation>();
		
		potionEffect.Play();
		_groundAnimation.Play("Take 001");
		
		iTween.FadeTo(groundEffect, iTween.Hash("NamedColorValue", iTween.NamedValueColor._TintColor, "alpha", 0, "delay", 1.5f, "time", 0.35f));
		Invoke("CleanUp", 1.9f);
		
	}
	
	void CleanUp() {
		_groundAnimation.Stop();
		groundEffect.SetActive(false);
		Destroy(gameObject);
	}
	
	void Update ()
	{
		
	}
}
