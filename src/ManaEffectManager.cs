/*
 * Plays mana-potion and mana-crystal effects on the hero and party and flashes an out-of-mana
 * overlay. Start subscribes the handlers and sizes the overlay to the UI screen. OnOutOfMana shows
 * the overlay, restarts its tween and posts a HUD message; HideOutOfMana hides it again after the
 * tween's duration.
 */
using UnityEngine;

public class ManaEffectManager : MonoBehaviour {
	public GameObject manaEffectPrefab;
	protected GameObject outManaScreenEffect;
	public ParticleSystem mpCrystalEffectPrefab;
	
	
	// Use this for initialization
	void Start () 
	{
		outManaScreenEffect = UIManager.Instance.fullScreenMana;
		
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnRestoreManaEffect, "OnRestoreMana");
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnOutOfMana, "OnOutOfMana");
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnCrystalMpTake, "OnCrystalMpTake");
		
		// handle resize
		float x = outManaScreenEffect.transform.localScale.x;
		float y = outManaScreenEffect.transform.localScale.y;
		Vector2 screen = UIManager.Instance.UIScreenSize;
		// These are the same factors as the heal overlay uses: x ends up equal to screen.x and y
		// to screen.y, so a 1280 by 720 screen gives a scale of (1280, 720).
		float resizeX = screen.x * y / (screen.y * x);
		float resizeY = screen.y/ y;
		
		x = x * resizeX * resizeY;
		y = y * resizeY;
		
		// Only x and y are replaced; z keeps its current value.
		Vector3 scale = outManaScreenEffect.transform.localScale;
		scale.x = x;
		scale.y = y;
		outManaScreenEffect.transform.localScale = scale;
	}
		
	public void OnRestoreManaEffect(NotificationCenter.Notification notification = null)
	{
		// Spawned at the origin and then moved onto the hero; the party copies below start at the
		// prefab's own position before being moved.
		GameObject effect = Instantiate(manaEffectPrefab, Vector3.zero, Quaternion.identity) as GameObject;
		Vector3 pos = Hero.Unit.transform.position;
		effect.transform.position = new Vector3(pos.x, pos.y, pos.z);
		effect.transform.parent = Hero.Unit.transform;
		ManaPotionEffect potEffect = effect.GetComponent<ManaPotionEffect>();
		potEffect.PlayEffect();
		
		foreach (Buddy buddy in Hero.party)
		{
			// Null entries and dead buddies are skipped.
			if (buddy == null || buddy.unit.IsDead) continue;
			pos = buddy.transform.position;
			effect = Instantiate(manaEffectPrefab) as GameObject;
			effect.transform.position = new Vector3(pos.x, pos.y, pos.z);
			effect.transform.parent = buddy.transform;
			potEffect = effect.GetComponent<ManaPotionEffect>();
			potEffect.PlayEffect();
		}

		EffectsManager.instance.PlaySFX("Mana");
	}
	
	public void OnOutOfMana(NotificationCenter.Notification notification = null)
	{
		outManaScreenEffect.SetActive(true);
		UITweener ts = outManaScreenEffect.GetComponent<UITweener>();
		ts.Reset();
		ts.Play( true );
		AlertManager.AddHUDText(Language.Get("HUDText:Notification.NoMana"));
		
		// The overlay is hidden after one play of the tween.
		Invoke("HideOutOfMana", ts.duration);
	}
	
	void HideOutOfMana()
	{
		outManaScreenEffect.SetActive(false);
	}
	
	// Mana crystal
	public void OnCrystalMpTake(NotificationCenter.Notification notification)
	{			
		foreach (BaseCharacter character in Hero.Characters)
		{
			if (character == null || character.unit.IsDead) continue;
			
			Vector3 pos = character.transform.position + new Vector3(0f, 0.3f, 0f);
	        
			ParticleSystem effect = (ParticleSystem)Instantiate(mpCrystalEffectPrefab, pos, Quaternion.identity);
			// Parented before localRotation is set, so the -90 about X is relative to the
			// character's rotation.
			effect.transform.parent = character.transform;
			effect.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 0f));	
			// Lifetime is startLifetime + startDelay + duration + 0.5 s.
			Destroy(effect.gameObject, effect.startLifetime + effect.startDelay + effect.duration + 0.5f);
        }
		
		EffectsManager.instance.PlaySFX("ManaCrystal");
	}
}
