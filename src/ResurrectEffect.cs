/*
 * Plays every particle system on the object and its children. It then destroys the object after
 * the longer of two times: the root system's delay plus lifetime plus duration, or the sound's
 * delay plus clip length.
 */
using UnityEngine;

public class ResurrectEffect : MonoBehaviour, IEffect {

	public void PlayEffect () 
	{
	
		ParticleSystem particle = GetComponent<ParticleSystem>();
		ParticleSystem[] parts = GetComponentsInChildren<ParticleSystem>();
		
		foreach(ParticleSystem part in parts)
		{
			part.Play();
		}
		
		float audioTime = 0f;
		SoundOnStart sos = gameObject.GetComponent<SoundOnStart>();
		if (sos != null && sos.audioClip != null)
		{
			audioTime = sos.delay + sos.audioClip.length;
		}
		
        // Particles of 0.2 + 1 + 2 = 3.2 s and a sound of 0.5 + 4 = 4.5 s give a 4.5 s lifetime.
        Destroy(gameObject, Mathf.Max(particle.startDelay + particle.startLifetime + particle.duration, audioTime));
	}
}
