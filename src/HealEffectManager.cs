/*
 * Plays the party's heal and resurrect effects and the healing-crystal particles, and drives a
 * full-screen overlay from the main hero's health. Start subscribes the handlers, scales the
 * overlay's scale tween to the UI screen size and saves the resulting rest scale; OnDestroy
 * removes the same observers. OnMainHeroDamage picks an overlay mode from the hero's health share.
 * Update hides the overlay once health is above 40 percent, unless a one-shot pulse flagged by
 * effectPlaying is still running; DisableFullScreenEffect clears that flag and restores the rest
 * scale.
 */
using UnityEngine;

public class HealEffectManager : MonoBehaviour 
{
	public GameObject healEffectPrefab;
	public GameObject resurrectEffectPrefab;
	protected GameObject fullScreenEffect;
	public ParticleSystem hpCrystalEffectPrefab;
	
	UITweener _mainHeroTweenScale;
	private Vector3 _defaultLocalScale;
	
	/// <summary>
	/// True only while the one-shot damage pulse runs, so Update does not hide the overlay before
	/// the Invoke in OnMainHeroDamage does.
	/// </summary>
	private bool effectPlaying = false;
	// Use this for initialization
	void Start ()
	{
		fullScreenEffect = UIManager.Instance.fullScreenBlood;

		DelegateNotificationCenter.DefaultCenter.AddObserver(Heal, "Heal");
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnMainHeroDamage, "OnMainHeroDamage");
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnCrystalHpTake, "OnCrystalHpTake");
		
		_mainHeroTweenScale = fullScreenEffect.GetComponent<UITweener>();
		
		// handle resize
		float x = fullScreenEffect.transform.localScale.x;
		float y = fullScreenEffect.transform.localScale.y;
		Vector2 screen = UIManager.Instance.UIScreenSize;
		// These factors make the final x equal screen.x and y equal screen.y: with scale (2, 1)
		// and a 1280 by 720 screen, resizeX = 1280 / 1440 ≈ 0.889 and resizeY = 720, so x = 2 ×
		// 0.889 × 720 = 1280 and y = 720.
		float resizeX = screen.x * y / (screen.y * x);
		float resizeY = screen.y/ y;
		
		x = x * resizeX * resizeY;
		y = y * resizeY;
	
		fullScreenEffect.SetActive(true);
		TweenScale ts = fullScreenEffect.GetComponent<TweenScale>();
		Vector3 f = ts.from;
		Vector3 t = ts.to;


		// current scale
		ts.from = new Vector3(f.x * x, f.y * y, f.z);				
		ts.to = new Vector3(t.x * x, t.y * y, t.z);
		fullScreenEffect.transform.localScale = ts.to;
		
		fullScreenEffect.SetActive(false);
		// DisableFullScreenEffect puts this scale back after the 25 to 40 percent branch has
		// shrunk the overlay.
		_defaultLocalScale = fullScreenEffect.transform.localScale;
	}
	
	void OnDestroy ()
	{
		DelegateNotificationCenter.DefaultCenter.RemoveObserver("Heal", Heal);
		DelegateNotificationCenter.DefaultCenter.RemoveObserver("OnMainHeroDamage", OnMainHeroDamage);
		DelegateNotificationCenter.DefaultCenter.RemoveObserver("OnCrystalHpTake", OnCrystalHpTake);
	}
	
	public void Heal(NotificationCenter.Notification notification = null)
	{		
		GameObject effect = null;
		GameObject resurrectEffect = null;
		// Resurrection is chosen only when the notification carries data with a non-null
		// "resurect" entry; a call with no notification plays the heal.
		bool resurrect = notification != null && notification.data != null && notification.data["resurect"] != null;
		
		if (!resurrect)
		{
			effect = Instantiate(healEffectPrefab, Hero.Position, Quaternion.identity) as GameObject;
			effect.transform.parent = Hero.Unit.transform;
			effect.GetComponent<HealthPotionEffect>().PlayEffect();
		}
		else
		{
			resurrectEffect = Instantiate(resurrectEffectPrefab, Hero.Position + new Vector3(0, 0.05f, 0), Quaternion.identity) as GameObject;
			resurrectEffect.transform.parent = Hero.Unit.transform;
			resurrectEffect.GetComponent<ResurrectEffect>().PlayEffect();
		}
		
        foreach (Buddy buddy in Hero.party)
        {
			// While resurrecting, every party entry gets the effect; only the heal branch skips
			// null or dead buddies.
			if (resurrect)
			{
				resurrectEffect = Instantiate(resurrectEffectPrefab, buddy.transform.position, Quaternion.identity) as GameObject;
				resurrectEffect.transform.parent = buddy.transform;
				resurrectEffect.GetComponent<ResurrectEffect>().PlayEffect();
			}
			else
			{
	            if (buddy == null || (!resurrect && buddy.unit.IsDead))
	                continue;
				
	            effect = Instantiate(healEffectPrefab, buddy.transform.position, Quaternion.identity) as GameObject;
				effect.transform.parent = buddy.transform;
				effect.GetComponent<HealthPotionEffect>().PlayEffect();
			}
        }
		
		if (!resurrect)
		{
			EffectsManager.instance.PlaySFX("HPPotion");
		}		
	}
	
	public void OnMainHeroDamage(NotificationCenter.Notification notification)
	{
		// Health as a percentage: 30 hp of 200 gives 15, which starts the looping 0.9 s pulse; 70
		// of 200 gives 35, which shrinks the overlay.
		float hpPercent = (Hero.Unit.hp * 100f)/Hero.Unit.BaseStats.hp;
		
		if (hpPercent <= 0f)
		{
			DisableFullScreenEffect();
		}
		else if (hpPercent < 25f)
		{	
			fullScreenEffect.SetActive(true);
			_mainHeroTweenScale.enabled = true;
			_mainHeroTweenScale.style = UITweener.Style.Loop;
			_mainHeroTweenScale.duration = 0.9f;
			_mainHeroTweenScale.Reset();
			_mainHeroTweenScale.Play( true );	
		}
		else if (hpPercent < 40f)
		{
			fullScreenEffect.SetActive(true);
			Vector3 scale = fullScreenEffect.transform.localScale;
			// Each hit in this band takes another 10 off x and y, so the overlay keeps shrinking
			// until DisableFullScreenEffect restores the rest scale.
			fullScreenEffect.transform.localScale = new Vector3(scale.x - 10f, scale.y - 10f, scale.z);
		}
	    else
	    {
			// Above 40 percent a single 0.4 s pulse plays and is switched off after exactly the
			// tween duration.
			effectPlaying = true;
			
			fullScreenEffect.SetActive(true);
			_mainHeroTweenScale.enabled = true;
			_mainHeroTweenScale.style = UITweener.Style.Once;
			_mainHeroTweenScale.duration = 0.4f;
			_mainHeroTweenScale.Reset();
			_mainHeroTweenScale.Play( true );
			
			Invoke("DisableFullScreenEffect", _mainHeroTweenScale.duration);
		}
	}
	
	public void DisableFullScreenEffect()
	{
		_mainHeroTweenScale.enabled = false;
		fullScreenEffect.SetActive(false);
		fullScreenEffect.transform.localScale = _defaultLocalScale;
		
		effectPlaying = false;
	}
	
	void Update ()
	{
		if (Hero.instance != null && !effectPlaying)
		{
			// This is a fraction rather than a percentage, so 0.4 here corresponds to the 40
			// percent threshold in OnMainHeroDamage.
			float hpPercent = (Hero.Unit.hp)/Hero.Unit.BaseStats.hp;
			if (hpPercent > 0.4f)
			{
				DisableFullScreenEffect();
			}
		}
	}
	
	// Healing crystal
	public void OnCrystalHpTake(NotificationCenter.Notification notification)
	{
		foreach (BaseCharacter character in Hero.Characters)
		{
			if (character == null || character.unit.IsDead) continue;			
			
			Vector3 pos = character.transform.position + new Vector3(0f, 0.3f, 0f);
	        
			ParticleSystem effect = (ParticleSystem)Instantiate(hpCrystalEffectPrefab, pos, Quaternion.identity);
			// The rotation is set before parenting, so -90 about X is a world rotation that the
			// object keeps when it is attached.
			effect.transform.localRotation = Quaternion.Euler(new Vector3(-90f, 0f, 0f));	
			effect.transform.parent = character.transform;
			// Destroyed once the system should be done: lifetime 1, delay 0 and duration 2 give
			// 3.5 s, including a 0.5 s margin.
			Destroy(effect.gameObject, effect.startLifetime + effect.startDelay + effect.duration + 0.5f);
        }
		
		EffectsManager.instance.PlaySFX("HealCrystal");
	}
}
