/*
 * Plays a random clip from the array again and again, with its pitch and volume jittered, at
 * random intervals between delayMin and delayMax. It can also play an associated particle system
 * offset in time from the sound. Start sets the first play time, and Update uses Invoke to order
 * the two effects.
 */
using UnityEngine;

public class SoundRandomizer : MonoBehaviour
{
	public bool playClipOnStart = true;

	public AudioClip[] audioClip;

	public bool delayOnStart;

	public float delayMin;

	public float delayMax;

	public float volume = 1f;

	public float volumeRandom;

	public float pitch = 1f;

	public float pitchRandom;

	public ParticleSystem AssociatedParticles;

	public float AssociatedParticlesDelay;

	private float nextPlayTime;

	private void Start()
	{
		if (playClipOnStart)
		{
			if (delayOnStart)
			{
				// The first play lands a random time between delayMin and delayMax after start.
				nextPlayTime = Time.time + Random.Range(delayMin, delayMax);
			}
			else
			{
				nextPlayTime = Time.time;
			}
		}
	}

	private void PlayParticles()
	{
		if (AssociatedParticles != null)
		{
			AssociatedParticles.Play();
		}
	}

	private void PlaySound()
	{
		if (base.audio.enabled && !EffectsManager.muteSound && audioClip != null)
		{
			AudioClip clip = audioClip[Random.Range(0, audioClip.Length)];
			// With pitch 1 and pitchRandom 0.2, the pitch falls between 0.8 and 1.2. It is set on
			// the source itself before the one-shot starts.
			base.audio.pitch = pitch + Random.Range(0f - pitchRandom, pitchRandom);
			base.audio.PlayOneShot(clip, volume + Random.Range(0f - volumeRandom, volumeRandom));
		}
	}

	private void Update()
	{
		if (Time.time > nextPlayTime)
		{
			// A zero or positive delay plays the sound now and the particles later. A negative
			// delay reverses this: -0.5 starts the particles now and the sound 0.5 s later.
			if (AssociatedParticlesDelay >= 0f)
			{
				Invoke("PlayParticles", AssociatedParticlesDelay);
				PlaySound();
			}
			else
			{
				PlayParticles();
				Invoke("PlaySound", 0f - AssociatedParticlesDelay);
			}
			nextPlayTime = Time.time + Random.Range(delayMin, delayMax);
		}
	}
}
