/*
 * Batches experience gains and shows them as floating HUD text, with a level-up sequence when a
 * gain raises the level. OnAddExp queues each amount and starts ShowExp at once, or waits for
 * OnCloseScreen when asked to. ShowExp sums the batch, applies it to eligible buddies and the main
 * hero, and then shows either per-amount text or the level-up effect. HeroLevelUp plays the
 * leader's effects and starts ShowHUDText, which lists stat gains and may open a promotions popup
 * or an ability-unlock menu recorded by OnAbilityUnlock.
 */
using UnityEngine;
using System.Collections;
using Epic.DataCommon.Helpers;
using System.Collections.Generic;

public class LevelUpEffectManager : MonoBehaviour
{
	public GameObject levelUpEffectPrefab;
	/// <summary>
	/// Set when experience arrives while a screen must close first; OnCloseScreen then starts
	/// ShowExp.
	/// </summary>
	private bool waitForScreenClosing = false;
	/// <summary>
	/// True only during ShowExp's first 0.01 s wait, so amounts arriving then join the same batch
	/// instead of starting another run.
	/// </summary>
	private bool inCoroutine;
	private const string StatFormat = "{0} +{1}";

	List<int> expAmounts = new List<int> ();
	/// <summary>
	/// -1 means no ability unlock is pending for ShowHUDText.
	/// </summary>
	int unlockedSpecialIndex = -1;
	
	void Start ()
	{
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnAddExp, "OnAddExp");
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnAbilityUnlock, "OnAbilityUnlock");
		DelegateNotificationCenter.DefaultCenter.AddObserver(OnCloseScreen, "OnCloseScreen");
	}
	
	void OnAddExp(NotificationCenter.Notification notification)
	{
		expAmounts.Add ((int)notification.data ["amount"]);
		
		if (!((bool)notification.data["waitForScreenClosed"]))
		{
			if (!inCoroutine)
			{
				// The coroutine is started by name, with the party flag as its single argument;
				// the flag is false when the notification lacks "isAddExpForParty".
				StartCoroutine("ShowExp", notification.data.ContainsKey("isAddExpForParty") ? notification.data["isAddExpForParty"] : false);
			}
		} 
		else 
		{
			waitForScreenClosing = true;
		}
	}	

	void OnAbilityUnlock(NotificationCenter.Notification notification)
	{
		unlockedSpecialIndex = (int)notification.data ["specialIndex"];
	}

	void OnCloseScreen(NotificationCenter.Notification notification) 
	{
		if (waitForScreenClosing)
		{
			// Started with false for isAddExpForParty.
			StartCoroutine("ShowExp", false);
			waitForScreenClosing = false;
		}
	}
	
	public IEnumerator ShowExp(bool isAddExpForParty)
	{
		inCoroutine = true;
		yield return new WaitForSeconds(0.01f);
		inCoroutine = false;
		
		// The list is copied and then cleared, so amounts added while this run yields form a fresh
		// batch.
		List<int> amounts = new List<int> (expAmounts);
		expAmounts.Clear ();

		int totalExp = 0;
		foreach (var exp in amounts)
		{
			totalExp += exp;
		}

		// Any unlock reported before this point is discarded; only one arriving later is shown by
		// ShowHUDText.
		unlockedSpecialIndex = -1;

		if (isAddExpForParty)
		{
			foreach (Buddy buddy in Hero.party) {
                // Only buddies controlled by the current account gain experience here.
                if (buddy.heroView.AccountId != AccountState.Id) continue;
				int exp = HeroHelper.ExpForParty(totalExp);
				// AddExp returning true leads to the level-up path; otherwise the party share is
				// shown as a single HUD line.
				if (buddy.unit.AddExp(exp))
				{	
					HeroLevelUp(buddy.unit);
				} 
				else 
				{
					HeroAddExp(buddy.unit, exp);
				}
			}
		}
		
		// The main hero gets the summed amount at once; on a level-up the quests are refreshed and
		// the effect sits between two 1 s waits.
		if (Hero.Unit.AddExp(totalExp))
		{
			AccountState.UpdateLocalQuests(true);
			yield return new WaitForSeconds(1f);

			HeroLevelUp(Hero.Unit, true);

			yield return new WaitForSeconds(1f);
		} 
		else 
		{
			// Without a level-up each amount is shown separately: [10, 25] shows "+10", then "+25"
			// 0.5 s later, and the text is removed 1.5 s after that. Yielding the iterator's steps
			// makes ShowExp wait for them.
			foreach (object step in HeroAddExp(Hero.Unit, amounts))
			{
				yield return step;
			}
		}
        
		// Reached only after all the waits above, so the level display resumes once the hero's HUD
		// sequence is over.
		if (UIManager.TheMainUI.heroLevel != null)
		{
			UIManager.TheMainUI.heroLevel.paused = false;
		}
	}
	
	static void HeroAddExp(BaseUnit unit, int exp)
	{
		GameObject textHeroHUD = GetTextHeroHUD(unit);

		HUDText hudText = textHeroHUD.GetComponent<HUDText>();
		hudText.Add(ExpText(exp), Color.white, 0f);

        Destroy(textHeroHUD, 1.5f);
	}

	static IEnumerable HeroAddExp(BaseUnit unit, IList<int> expAmounts)
	{
		var textHeroHUD = GetTextHeroHUD(unit);

		var hudText = textHeroHUD.GetComponent<HUDText>();

		for (int i = 0; i < expAmounts.Count; i++)
		{
			var expAmount = expAmounts[i];
			hudText.Add(ExpText(expAmount), Color.white, 0f);

			// There is no wait after the last amount; the final 1.5 s wait below covers it.
			if (i != expAmounts.Count - 1)
			{
				yield return new WaitForSeconds(0.5f);
			}		
		}

        yield return new WaitForSeconds(1.5f);

		Destroy(textHeroHUD);
	}

	static string ExpText(int expAmount)
	{
		return string.Format("+{0} {1}", expAmount, Language.Get("Hero:Labels.Exp"));
	}

	void HeroLevelUp (BaseUnit unit, bool isPartyLeader = false)
	{
		// Only the party leader gets the particles, notification, promotions, state-machine event
		// and OnLevelUp post; every unit gets the stat lines.
		if (isPartyLeader)
		{
			GameObject newParticles = Instantiate(levelUpEffectPrefab, unit.transform.position, Quaternion.identity) as GameObject;
			if (newParticles != null) {
				newParticles.transform.parent = (unit.transform);
				LevelUpEffect levelUpEffect = newParticles.GetComponent<LevelUpEffect>();
				levelUpEffect.PlayEffect();
			}
			
			UIManager.Instance.ShowNotification(Language.Get("General.Level") + " " + unit.level, 2f, 0f);
			
			PromotionManager.GeneratePromotions();
			unit.stateMachine.PushEvent("OnLevelUpStart");
			DelegateNotificationCenter.DefaultCenter.PostNotification(this, "OnLevelUp");
		}
		
		StartCoroutine(ShowHUDText(unit));
	}

	IEnumerator ShowHUDText(BaseUnit unit)
	{
		// After 1.6 s, the attack, defence, HP and mana gains are shown at staggered intervals.
		yield return new WaitForSeconds(1.6f);
		
		BaseUnit.LevelIncrease increase = unit.levelIncrease;
		GameObject textHeroHUD = GetTextHeroHUD(unit);
		HUDText hudText = textHeroHUD.GetComponent<HUDText>();
		
		hudText.Add(string.Format(StatFormat, Language.Get("Hero:Attributes.Attack"), increase.str), Color.white, 0f);
		yield return new WaitForSeconds(0.4f);
		
		// Defence is multiplied by 10 for display, so 0.5 shows as "+5".
		hudText.Add(string.Format(StatFormat, Language.Get("Hero:Attributes.Defence"), increase.def * 10f), Color.white, 0f);
		yield return new WaitForSeconds(0.36f);
		
		hudText.Add(string.Format(StatFormat, Language.Get("Hero:Attributes.HP"), increase.hp), Color.white, 0f);
		yield return new WaitForSeconds(0.34f);
		
		hudText.Add(string.Format(StatFormat, Language.Get("Hero:Attributes.MP"), increase.mana), Color.white, 0f);
		yield return new WaitForSeconds(0.5f);

		// The promotions popup takes priority over the unlock menu; the unlock is shown only for
		// the main hero and is then cleared.
		if (AccountState.NeedShowActivePromotions && AccountState.isHomeOrCastle)
		{
			PopUpController.OpenPopUp(Popups.ActivePromotions);
		}
        else if (unlockedSpecialIndex != -1 && unit == Hero.Unit)
		{
			UIManager.TheMainUI.RefreshSpecialsLocks();
			UIManager.TheMainUI.ShowAbilityUnlockMenu(unit.specials[unlockedSpecialIndex]);
			unlockedSpecialIndex = -1;
		}

		yield return new WaitForSeconds(1f);

        Destroy(textHeroHUD);
	}
	
	static GameObject GetTextHeroHUD(BaseUnit unit)
	{
		// Loads the "HUDText" prefab from Resources as a child of the HUD root and makes it follow
		// the unit's HUD target on the hero's layer.
		GameObject textHeroHUD = NGUITools.AddChild(HUDRoot.instance.gameObject, Resources.Load("HUDText", typeof(GameObject)) as GameObject);
		UIFollowTarget uift = textHeroHUD.AddComponent<UIFollowTarget>();
		uift.layer = Hero.instance.gameObject.layer;
		uift.target = unit.hudTargetTransform;
		return textHeroHUD;
	}
}
