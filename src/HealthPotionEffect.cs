/*
 * Shows a potion burst and ground decal. After 1.5 s it lowers the decal's tint alpha by 0.1 per
 * call, re-invoking itself after one frame's deltaTime until alpha drops below 0, and then
 * destroys the object; from alpha 1 that takes about eleven calls.
 */
using UnityEngine;

public class HealthPotionEffect : MonoBehaviour, IEffect {

	public GameObject groundEffect;
	public ParticleSystem potionEffect;
	private Animation _groundAnimation;
	
	public void PlayEffect()
	{
		groundEffect.SetActive(true);
		_groundAnimation = groundEffect.GetComponent<Animation>();
		
		potionEffect.Play();
		_groundAnimation.Play("Take 001");
		
		Invoke("FadeOutEffect", 1.5f);
	}
	
	void FadeOutEffect() {
		Color color = groundEffect.renderer.material.GetColor("_TintColor");
		if (color.a < 0f)
		{
			_groundAnimation.Stop();
			groundEffect.SetActive(false);
			Destroy(gameObject);
			return;
		};
		
		color.a -= 0.1f;
		groundEffect.renderer.material.SetColor("_TintColor", color);
		Invoke("FadeOutEffect", Time.deltaTime);
	}
}
