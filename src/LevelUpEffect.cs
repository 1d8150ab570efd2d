/*
 * Plays the level-up burst in slow motion. PlayEffect moves the camera close and sets the time
 * scale to 0.6. FadeOutEffect, first invoked 2.5 s later, lowers the ground decal's tint alpha by
 * 0.05 per call until it drops below 0; it then hides the decal, destroys the object after 1 s,
 * and restores normal time and camera distance.
 */
using UnityEngine;

public class LevelUpEffect : MonoBehaviour, IEffect {

	public GameObject groundEffect;
	public ParticleSystem levelUpEffect;
	private Animation _groundAnimation;
	
	public void PlayEffect()
	{
		SetSlowMotion(true);
		groundEffect.SetActive(true);
		_groundAnimation = groundEffect.GetComponent<Animation>();
		
		levelUpEffect.Play();
		_groundAnimation.Play("Take 001");
		// Invoke runs on scaled time, so at a 0.6 scale this 2.5 s wait lasts about 4.2 real
		// seconds.
		Invoke("FadeOutEffect", 2.5f);
	}
	
	private void SetSlowMotion(bool isOn)
	{
		CameraFollowTargets camFollowTargets = Camera.main.GetComponent<CameraFollowTargets>();
		if (!isOn)
		{
			camFollowTargets.MoveCameraToNormalDistance(false);
			TimeScaleManager.SetScale(1f);
		}
		else
		{
			camFollowTargets.MoveCameraToCloseDistance(false);
			TimeScaleManager.SetScale(0.6f);
		}
	}
	
	void FadeOutEffect() {
		Color color = groundEffect.renderer.material.GetColor("_TintColor");
		if (color.a < 0f)
		{
			_groundAnimation.Stop();
			groundEffect.SetActive(false);
			Destroy(gameObject, 1f);
			SetSlowMotion(false);
			return;
		};
		
		// From alpha 1 the fade takes about 21 calls, one per frame.
		color.a -= 0.05f;
		groundEffect.renderer.material.SetColor("_TintColor", color);
		Invoke("FadeOutEffect", Time.deltaTime);
	}
}
