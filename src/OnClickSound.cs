/*
 * Plays a UI sound through the shared EffectsManager when the object gets OnClick. Each SoundType
 * maps to one named effect. When secondSound is set, successive clicks alternate between
 * secondSound and sound.
 */
using UnityEngine;

public class OnClickSound : MonoBehaviour {
	
	public enum SoundType{
		None = 0,
		Click = 1,
		Tap = 2,
		Blocked = 3,
		OpenMenu = 4,
		PauseIn = 5,
		PauseOut = 6,
		Crystal = 7,
		WeaponIn = 8,
		WeaponOut = 9,
		Coins = 10
	}
	
	public SoundType sound = SoundType.Click;

	public SoundType secondSound;
	/// <summary>
	/// The toggle starts false. With sound = Click and secondSound = Tap, the first click plays
	/// TabClick, the second ClickSFX, and so on.
	/// </summary>
	private bool open = false;

	private EffectsManager effectsManager;
	
	void Start () {
		effectsManager = EffectsManager.instance;
	}

	/// <summary>
	/// Start runs only once, so the cached manager is fetched again after every level load.
	/// </summary>
	void OnLevelWasLoaded (int level) {
		effectsManager = EffectsManager.instance;
	}

	void OnClick(){
		SoundType soundType;
		if (secondSound != SoundType.None) {
						soundType = ((open == true) ? sound : secondSound);
						open = !open;
				} else {
						soundType = sound;
				}
		// The toggle has already flipped by here, so a click with no manager still advances the
		// alternation.
		if (effectsManager == null) {
			return;
		}
		switch (soundType) {
			case SoundType.Click:
				effectsManager.PlaySFX("ClickSFX");
				break;

			case SoundType.Tap: 
				effectsManager.PlaySFX("TabClick");
				break;

			case SoundType.Blocked:
				effectsManager.PlaySFX("BlockedSFX");
				break;
			case SoundType.OpenMenu:
				effectsManager.PlaySFX("OpenMenuSFX");
				break;
			case SoundType.PauseIn:
				effectsManager.PlaySFX("PauseMenuInSFX");
				break;
			case SoundType.PauseOut:
				effectsManager.PlaySFX("PauseMenuOutSFX");
				break;
			case SoundType.Crystal:
				effectsManager.PlaySFX("CrystalSFX");
				break;
			case SoundType.WeaponIn:
				effectsManager.PlaySFX("WeaponInSFX");
				break;
			case SoundType.WeaponOut:
				effectsManager.PlaySFX("WeaponOutSFX");
				break;
			case SoundType.Coins:
				effectsManager.PlaySFX("CoinsSFX");
				break;

			// None and any value without a case of its own fall back to the click sound.
			default:
				effectsManager.PlaySFX("ClickSFX");
				break;
		}
	}
}
