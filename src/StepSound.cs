/*
 * Plays footstep sounds picked by the current level's location type and by whether this unit's
 * hero type matches the player's hero. Start finds the audio source, its own or else its parent's,
 * and the owning unit. PlayStep chooses the location's clip set, and PlayRandomClip picks the main
 * or secondary clip for the left or right foot at a randomly scaled volume.
 */
using System;
using Epic.DataCommon;
using Epic.DataCommon.Types;
using UnityEngine;

[Serializable]
public class StepSoundObject
{
	public AudioClip mainLeftStep;

	public AudioClip mainRightStep;

	public AudioClip secondaryLeftStep;

	public AudioClip secondaryRightStep;

	public float mainVolume;

	public float secondaryVolume;
}
public class StepSound : MonoBehaviour
{
	public StepSoundObject forestSteps;

	public StepSoundObject desertSteps;

	public StepSoundObject swampSteps;

	public StepSoundObject winterSteps;

	public StepSoundObject dungeonSteps;

	public AudioSource audioSource;

	public BaseUnit myUnit;

	private void Start()
	{
		if (audioSource == null)
		{
			audioSource = base.audio;
		}
		if (audioSource == null && base.transform.parent != null)
		{
			audioSource = base.transform.parent.audio;
		}
		if (myUnit == null)
		{
			myUnit = NGUITools.FindInParents<BaseUnit>(base.gameObject);
		}
	}

	/// <summary>
	/// Returns without sound until a game manager with level details exists.
	/// </summary>
	public void PlayStep(string step)
	{
		if (!(BaseGameManager.current != null) || !(BaseGameManager.current.details != null))
		{
			return;
		}
		// Any location type other than the four listed uses forestSteps.
		switch (GameParams.GetLocationType((LevelProgressType)BaseGameManager.current.details.levelNumber))
		{
		case LocationType.Desert:
			PlayRandomClip(desertSteps, step);
			break;
		case LocationType.Swamp:
			PlayRandomClip(swampSteps, step);
			break;
		case LocationType.Winter:
			PlayRandomClip(winterSteps, step);
			break;
		case LocationType.Dungeon:
			PlayRandomClip(dungeonSteps, step);
			break;
		default:
			PlayRandomClip(forestSteps, step);
			break;
		}
	}

	private void PlayRandomClip(StepSoundObject obj, string step)
	{
		// audioSource is dereferenced here, so Start must have found one.
		if (audioSource.mute || EffectsManager.muteSound || !(Hero.Unit != null) || !(myUnit != null))
		{
			return;
		}
		AudioClip clip = null;
		float a = 0f;
		switch (step)
		{
		case "Left":
			// A unit of the same hero type as the player's hero gets the main clip and volume; any
			// other unit gets the secondary ones.
			if (Hero.Unit.GetHeroType() == myUnit.GetHeroType())
			{
				clip = obj.mainLeftStep;
				a = obj.mainVolume;
			}
			else
			{
				clip = obj.secondaryLeftStep;
				a = obj.secondaryVolume;
			}
			break;
		// Any step string other than "Left" counts as a right step.
		default:
			if (Hero.Unit.GetHeroType() == myUnit.GetHeroType())
			{
				clip = obj.mainRightStep;
				a = obj.mainVolume;
			}
			else
			{
				clip = obj.secondaryRightStep;
				a = obj.secondaryVolume;
			}
			break;
		}
		// The final volume is 40–100% of the chosen volume, so a mainVolume of 0.5 gives 0.2 to
		// 0.5.
		audioSource.PlayOneShot(clip, a * UnityEngine.Random.Range(0.4f, 1f));
	}
}
