/*
 * Plays named sound effects on this object's AudioSource, or on its parent's when it has none.
 * Animation events and delayed auto-play entries are routed through PlaySFX by name. Each entry
 * can hold several clips, one of which is picked at random. It also has a chance to play and a
 * volume scale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundEffects : MonoBehaviour 
{
	[System.Serializable]
	public class SoundEffect
	{
		public string eventName;
		public float chance = 1;
		public float volumeScale = 1;
		public List<AudioClip> clips = new List<AudioClip>();
	}

	[System.Serializable]
	public class SoundEffectDelayed
	{
		public string eventName;
		public float delay;
	}
	/// <summary>
	/// Falls back to the parent's AudioSource and returns null when neither exists.
	/// </summary>
	private AudioSource Audio
	{
		get
		{
			if (audio != null) return audio;
			if (transform.parent != null) return transform.parent.audio;
			return null;
		}
	}

	public static DialogAction PlaySoundAction(string soundName, SoundEffects se)
	{
		// se is checked when the action runs, not when it is created.
		return new DialogAction (() => {
			if (se != null)
			{
				se.PlaySFX(soundName);
			}
		});
	}

	public List<SoundEffect> effects = new List<SoundEffect>();
	public List<SoundEffectDelayed> autoPlayEffects = new List<SoundEffectDelayed>();

	void Start()
	{
		BaseUnitAnimationRunner runner = GetComponent<BaseUnitAnimationRunner>();
		if(runner != null)
		{
			runner.onAnimationEvent += OnSoundEvent;
		}
		foreach(SoundEffectDelayed effect in autoPlayEffects)
		{
			PlaySFX(effect.eventName, effect.delay);
		}
	}

	public void StopSound()
	{
		if(Audio != null)
		{
			Audio.Stop();
		}
	}

	private void OnEnable()
	{
		if (Audio != null)
		{
			Audio.mute = EffectsManager.muteSound;
		}
	}

	public void OnSoundEvent(string eventName )
	{
		PlaySFX( eventName );
	}

	/// <summary>
	/// Returns the length of the first clip of the first matching entry that has clips, or 0 when
	/// none matches.
	/// </summary>
	public float SFXLength(string sfxName)
	{
		foreach (SoundEffect item in effects)
		{
			if(sfxName.Equals(item.eventName))
			{
				if(item.clips.Count>0) return item.clips[0].length;
			}
			
		}
		return 0;
	}

	public void PlaySFX( string sfxName )
	{
		foreach ( SoundEffect item in effects )
		{
			// Every entry with a matching name is tried, so duplicate names can play together. A
			// chance of 1 always passes, since the roll stays below 0.99, and 0.5 passes about
			// half the time.
			if( sfxName.Equals( item.eventName ) && Random.Range( 0, 0.99f ) < item.chance ){
				if( Audio != null && Audio.enabled ) {
					// The integer Random.Range excludes its maximum, so the index runs from 0 to
					// Count - 1.
					Audio.PlayOneShot( item.clips[Random.Range( 0, item.clips.Count )], item.volumeScale );
				}
			}
		}
	}

	public void PlaySFX( string sfxName, float delay)
	{
		// StartCoroutine by name takes a single argument, so the name and the delay travel
		// together in a Hashtable.
		Hashtable val = new Hashtable();
		val["sfxName"] = sfxName;
		val["delay"] = delay;
		StartCoroutine("PlaySFXWithDelay", val);
	}

	private IEnumerator PlaySFXWithDelay(Hashtable param)
	{
		yield return new WaitForSeconds((float)param["delay"]);
		PlaySFX((string)param["sfxName"]);
	}
}
