/*
 * Plays a list of clips on this object's AudioSource. Each clip starts once its beginTime has
 * passed since the component was last enabled, and re-enabling replays the whole schedule. Looped
 * entries repeat through a self-restarting coroutine until the component is disabled.
 */
using UnityEngine;
using System;
using System.Collections;
using Epic.DataCommon.Helpers;

[Serializable]
public class ScheduledSound
{
	public bool looped = false;
	public float delayTime = 0.0f;
	public AudioClip audioClip;
	public double beginTime;
	public bool randomizeVolume;
	public float volume = 1f;
}

public class ScheduledSounds : MonoBehaviour
{
	public ScheduledSound[] sounds;
	bool[] soundStarted;
	double startTime;

	void Update()
	{
		audio.mute = EffectsManager.muteSound;
		for (int i = 0; i < sounds.Length; i++)
		{
			// soundStarted fires each entry at most once per enable, and the elapsed time is
			// counted from startTime.
			if (!soundStarted[i] && sounds[i].beginTime <= Util.RealNow - startTime)
			{
				if (sounds[i].looped)
				{
					StartCoroutine("PlayLooped", sounds[i]);
				}
				else
				{
					audio.PlayOneShot(sounds[i].audioClip, sounds[i].volume);
				}

				soundStarted[i] = true;
			}
		}
	}

	IEnumerator PlayLooped(ScheduledSound scheduledSound)
	{
		if (!audio.enabled)
		{
			yield break;
		}
		// With randomizeVolume on, the volume is scaled by a random factor from 0.5 to 1.
		audio.PlayOneShot(scheduledSound.audioClip, scheduledSound.volume * (scheduledSound.randomizeVolume ? UnityEngine.Random.Range(0.5f, 1f) : 1));
		// With a 2 s clip and a delayTime of 0.5, the clip repeats every 2.5 s.
		yield return new WaitForSeconds(scheduledSound.audioClip.length + scheduledSound.delayTime);
		StartCoroutine("PlayLooped", scheduledSound);
	}

	void OnDisable()
	{
		audio.Stop();
		StopCoroutine("PlayLooped");
	}

	void OnEnable()
	{
		startTime = Util.RealNow;
		soundStarted = new bool[sounds.Length];
	}
}
