/*
 * Runs the home arrival sequence after a teleport: the base script plays, then the mage teleports.
 * When the player returns from a single-player mission, hired buddies speak, are moved and swapped
 * at tavern slots, then fade out. Without hired buddies, the party trades random lines instead.
 * Next come a one-time location-cleared dialog, a new-mission notice, or the tutorial scroll,
 * followed by a new-leader monolog or speech sound. Mission flags are then cleared, and at most
 * one of several popups or alerts is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Epic.DataCommon.Types;

public class HomeTeleportArrive : TeleportArriveScript
{
	public MageController mage;
	public Transform positionForMageDialog;
	public GameObject dialogPrefab;
	
	public HomeTutorialScript homeTutorial;
	
	private FightResult fightResult;
	private NPCSignPanel mageSignPanel;

	/// <summary>
	/// Hired buddy i speaks entry i, so each array has one line per hired buddy slot.
	/// </summary>
	string[] hiredBuddiesWinDialogs = new string[]{ "NPC:HiredBuddies.Win.0", "NPC:HiredBuddies.Win.1" };
	string[] hiredBuddiesLostDialogs = new string[]{ "NPC:HiredBuddies.Lost.0", "NPC:HiredBuddies.Lost.1" };

	string[] myBuddiesBackDialogs = new string[]{ "NPC:Buddies.Return.0", "NPC:Buddies.Return.1" };
	/// <summary>
	/// StartMyBuddiesDialog indexes both four-entry arrays with a position wrapped modulo 4.
	/// </summary>
	string[] myBuddiesLostDialogs = new string[]{ "NPC:Buddies.Lost.0", "NPC:Buddies.Lost.1", "NPC:Buddies.Lost.2", "NPC:Buddies.Lost.3" };
	string[] myBuddiesWinDialogs = new string[]{ "NPC:Buddies.Win.0", "NPC:Buddies.Win.1", "NPC:Buddies.Win.2", "NPC:Buddies.Win.3" };

	/// <summary>
	/// Slot i is where hired buddy i is moved and swapped on return.
	/// </summary>
	public Transform[] buddyTavernTransforms;
	
	public override void PlayScript()
	{
		base.PlayScript();
		mage.StartTeleport();
	}

	protected override IEnumerator TeleportFinished()
	{
		if (AccountState.singlePlayerFinished)
		{
			fightResult = AccountState.LastMissionFightResult;
			
			// identify player's wins or losts
			var hiredBuddies = Hero.HiredBuddies();
			if (hiredBuddies.Count > 0)
			{
				// The hero stays pinned at the mage dialog spot until ForcePositionStop below. The
				// mage trigger is off for the first 1.7 s of buddy talk.
				Hero.Unit.ForcePosition(positionForMageDialog);
				
				mage.dialogTrigger.SetActive(false);
				yield return new WaitForSeconds(0.5f);
				
				StartHiredBuddiesDialogs(hiredBuddies);

				yield return new WaitForSeconds(1.7f);

				mage.dialogTrigger.SetActive(true);
				
				// Runs alongside this coroutine, and both wait 4 s. The buddies then fade one
				// after another, 0.3 s apart.
				StartCoroutine("StartMyBuddiesBackDialog", hiredBuddies);

				yield return new WaitForSeconds(4f);

				for (int i = 0; i < hiredBuddies.Count; i++)
				{
					StartCoroutine(SmoothDestroyBuddy(hiredBuddies[i].gameObject));
						
					yield return new WaitForSeconds(0.3f);
				}

				Hero.Unit.ForcePositionStop();
			}
			else
			{
				yield return StartCoroutine("StartMyBuddiesDialog");
			}
		}

		if (HomeTutorialScript.TotallyCompleted)
		{
			// Each location dialog plays once because its flag is set first. The yield break also
			// skips the leader monolog, the flag resets and the popups below.
			if (AccountState.FinishedLevel == 6 && !AccountState.Progress.ForestLocationCleared)
			{
				AccountState.Progress.ForestLocationCleared = true;
				// The array holds a localization key prefix and a phrase count; ForestOver builds
				// 12 phrases.
				StartCoroutine(StartEndLocationDialog(new object[]{"ForestOver", 12}));
				yield break;
			}
			else if (AccountState.FinishedLevel == 14 && !AccountState.Progress.DesertLocationCleared)
			{
				AccountState.Progress.DesertLocationCleared = true;
				StartCoroutine(StartEndLocationDialog(new object[]{"DesertOver", 12}));
				yield break;
			}
			else if (AccountState.FinishedLevel == 23 && !AccountState.Progress.SwampLocationCleared)
			{
				AccountState.Progress.SwampLocationCleared = true;
				StartCoroutine(StartEndLocationDialog(new object[]{"SwampOver", 13}));
				yield break;
			}
			else
			{
				mageSignPanel = mage.GetComponentInChildren<NPCSignPanel>();

				if (AccountState.newLevelFinish)
				{
					mage.dialogTrigger.SetActive(false);
					
					Hero.Unit.ForcePosition(positionForMageDialog);
					
					yield return new WaitForSeconds(0.5f);
					
					// The OnFinish callback releases the hero, clears newLevelFinish and
					// re-enables the mage trigger, so the notice repeats until it plays through.
					Dialog2.Create(this, false)
					    .AddTalker(mageSignPanel.dialogPanel.gameObject, 1.5f)
							.AddPhrase(0, "NPC:NewMissionUnlocked.0", 0f)
							.OnFinish(delegate {
								Hero.Unit.ForcePositionStop();
								AccountState.newLevelFinish = false;
								mage.dialogTrigger.SetActive(true);
							}).Start();

					// The teleport collider is re-enabled at once, without waiting for the dialog
					// to end.
					teleport.collider.enabled = true;
				}
				else
				{
					mage.dialogTrigger.SetActive(true);
					yield return StartCoroutine(base.TeleportFinished());
				}
			}
		}
		else
		{
			//show tutorial scroll
			homeTutorial.gameObject.SetActive(true);
		}

		if (ChooseHeroMenu.leaderChanged == true)
		{
			ChooseHeroMenu.leaderChanged = false;
			
			StartNewLeaderMonolog();
		}
		else
		{
			Hero.Unit.PlaySound("SpeechSFX");
		}

		AccountState.singlePlayerFinished = false;
		// Both flags are cleared so the return dialogs do not play again on a later arrival.
		AccountState.LastMissionFightResult = FightResult.None;
	
		//init alerts

		if (AccountState.CurrentHero == null )
			yield break;
		
		// Priority order is daily bonus (hero level at least 2), then promotions, then the
		// new-feature alert, then the review check; only one runs per arrival.
		if (AccountState.isDailyBonusAvailable && AccountState.CurrentHeroLevel >= 2)
		{
			PopUpController.OpenPopUp(Popups.DailyBonus, false, "GUI", true);
		}
		else if (AccountState.NeedShowActivePromotions)
		{
			PopUpController.OpenPopUp(Popups.ActivePromotions, false, "GUI", true);
		}
		else 
		{
			string description = null;
			if (IsNeedShowNewOpportunityAlert(out description))
			{
				string title = Language.Get("Tutorial:NewActivityUnlock");
				AlertManager.ShowAlert(title, description);
				
				// Synced because IsNeedShowNewOpportunityAlert has just marked a tutorial as
				// passed.
				AccountState.Progress.SynchronizeWithServer();
			}
			else 
			{
				ApplicationReview.CheckReviewAlertNeedShow(AccountState.FinishedLevel >= 2);
			}
		}
	}

	/// <summary>
	/// Checks Tavern, then WeaponUpgrade, then SkillUpgrade, and acts on the first unlocked feature
	/// not yet announced, marking it passed so it shows once. If both tavern and weapon upgrade are
	/// unlocked, tavern is announced now and weapon upgrade on the next arrival. The description
	/// stays empty when this returns false.
	/// </summary>
	private bool IsNeedShowNewOpportunityAlert(out string description)
	{
		bool isShow = false;
		description = string.Empty;

		if (FeaturesPermission.Allow(NpcType.Tavern) && !TutorialScroll.IsTutorialPassed(ScrollTutorials.HeroHire))
		{
			isShow = true;
			TutorialScroll.MarkTutorialPassed(ScrollTutorials.HeroHire);
			// The NPC name key uses the enum's integer value, for example NPC:NPC.{n}.Name.
			description = Language.GetFormatted("Tutorial:TavernAllow", Language.Get(string.Format("NPC:NPC.{0}.Name", (int)NpcType.Tavern)));
		}
		else if (FeaturesPermission.Allow(NpcType.WeaponUpgrade) && !TutorialScroll.IsTutorialPassed(ScrollTutorials.WeaponUpgrade))
		{
			isShow = true;
			TutorialScroll.MarkTutorialPassed(ScrollTutorials.WeaponUpgrade);
			description = Language.GetFormatted("Tutorial:WeaponUpgradeAllow", Language.Get(string.Format("NPC:NPC.{0}.Name", (int)NpcType.WeaponUpgrade)));
		}
		else if (FeaturesPermission.Allow(NpcType.SkillUpgrade) && !TutorialScroll.IsTutorialPassed(ScrollTutorials.SkillUpgrade))
		{
			isShow = true;
			TutorialScroll.MarkTutorialPassed(ScrollTutorials.SkillUpgrade);
			description = Language.GetFormatted("Tutorial:SkillUpgradeAllow", Language.Get(string.Format("NPC:NPC.{0}.Name", (int)NpcType.SkillUpgrade)));
		}
		
		return isShow;
	}
	
	/// <summary>
	/// Uses the first SkinnedMeshRenderer among the armor's children and the first Renderer among
	/// the weapon's children. If either is missing, the coroutine ends and the buddy is not
	/// destroyed.
	/// </summary>
	private IEnumerator SmoothDestroyBuddy(GameObject buddy)
	{
		BaseUnit u = buddy.GetComponent<BaseUnit>();
		SkinnedMeshRenderer rendArmor = null;
		Renderer rendWeapon = null;
		
		foreach (Transform tran in u.armor.transform)
		{
			SkinnedMeshRenderer r = (SkinnedMeshRenderer)tran.GetComponent<SkinnedMeshRenderer>();
			if (r != null)
			{
				rendArmor = r;
				break;
			}
		}
		
		foreach (Transform tran in u.weapon.transform)
		{
			Renderer r = (Renderer)tran.GetComponent<Renderer>();
			if (r != null)
			{
				rendWeapon = r;
				break;
			}
		}
		
		if (rendArmor == null || rendWeapon == null) yield break;

		Color armorColor = rendArmor.material.color;
		Color weaponColor = rendWeapon.material.color;

		// Alpha drops by 0.1 each frame, and only the armor alpha ends the loop. Starting from 1,
		// the fade takes about ten frames before the buddy is destroyed.
		while (armorColor.a >= 0f)
		{
			armorColor.a -= 0.1f;
			weaponColor.a -= 0.1f;
			
			rendArmor.material.color = new Color(armorColor.r, armorColor.g, armorColor.b, armorColor.a);
			rendWeapon.material.color = new Color(weaponColor.r, weaponColor.g, weaponColor.b, weaponColor.a);
				
			yield return new WaitForEndOfFrame();
		}
		
		DestroyImmediate(buddy);
	}

	private void StartNewLeaderMonolog()
	{
		string dialog = "NPC:NewLeader.";

		int max = 0;
		// Counts consecutive keys from NPC:NewLeader.0; if .0 to .2 exist, max is 3 and
		// Random.Range picks 0, 1 or 2.
		while (Language.Has(dialog + max))
		{
			max++;
		}

		Dialog2 mageD = Dialog2.Create(this, false);
		GameObject block = UIManager.AddUIObjectScaled(dialogPrefab, Hero.instance.gameObject);
		mageD.AddTalker(block.GetComponent<DialogBlock>(), 1.5f);
		mageD.AddPhrase(0, dialog+Random.Range(0, max), 1.4f);

		mageD.Start();
	}
	
	/// <summary>
	/// Start dialog of hired buddies when return from mission.
	/// </summary>
	/// <param name="hiredBuddies">List of hired buddies.</param>
	private void StartHiredBuddiesDialogs(List<Buddy> hiredBuddies)
	{
		Dialog2 d = Dialog2.Create(this, false);

		for (int i = 0; i < hiredBuddies.Count; i++)
		{
			GameObject block = UIManager.AddUIObjectScaled(dialogPrefab, hiredBuddies[i].gameObject);
			d.AddTalker(block.GetComponent<DialogBlock>(), 1.5f);
			// Talker i and phrase speaker i match, and the fight result chooses between the win
			// and loss lines. Each phrase also plays that buddy's speech sound.
			d.AddPhrase(new Dialog.Phrase(i, 
			                              fightResult == FightResult.Win ? hiredBuddiesWinDialogs[i] : hiredBuddiesLostDialogs[i], 
			                              0.8f, new DialogAction[] { hiredBuddies[i].unit.PlaySoundAction("SpeechSFX") }));
		}

		d.Start();		
	}

	/// <summary>
	/// Starts my buddies go home dialog.
	/// </summary>
	/// <param name="hiredBuddies">Party buddies.</param>
	private IEnumerator StartMyBuddiesBackDialog(List<Buddy> hiredBuddies)
	{
		Dialog2 d = Dialog2.Create(this, false);

		for (int i = 0; i < hiredBuddies.Count; i++)
		{
			hiredBuddies[i].unit.ForcePosition(buddyTavernTransforms[i].position);
			// The dialog block is attached to the buddy returned by ChangeBuddy, not to the list
			// entry.
			Buddy b = Buddy.ChangeBuddy(hiredBuddies[i], buddyTavernTransforms[i].position);

			GameObject block = UIManager.AddUIObjectScaled(dialogPrefab, b.gameObject);
			d.AddTalker(block.GetComponent<DialogBlock>(), 1.5f);
			d.AddPhrase(new Dialog.Phrase(i, myBuddiesBackDialogs[i], 1.2f, new DialogAction[] { b.unit.PlaySoundAction("SpeechSFX") }));
		}

		// The dialog is fully built before this 4 s wait and starts only after it.
		yield return new WaitForSeconds(4f);

		d.Start();
	}

	private IEnumerator StartMyBuddiesDialog()
	{
		yield return new WaitForSeconds(0.2f);

		Dialog2 d = Dialog2.Create(this, false);

		foreach (var b in Hero.party)
		{
			GameObject block = UIManager.AddUIObjectScaled(dialogPrefab, b.gameObject);
			d.AddTalker(block.GetComponent<DialogBlock>(), 1.5f);
		}

		// c is 2 or 3 phrases, pos starts at 0 to 3, and inc is 1 or 3. For pos 2, inc 3 and c 3,
		// keys 2, 1, 0 are used, alternating party members 0 and 1. Because inc is odd and c is
		// below 4, no line repeats.
		var c = Random.Range(2, 4);
		var pos = Random.Range(0, 4);
		var inc = Random.Range(0, 2) * 2 + 1;
		for (var i = 0; i < c; ++i)
		{
			d.AddPhrase(new Dialog.Phrase(i % 2, 
			                              fightResult == FightResult.Win ? myBuddiesWinDialogs[pos] : myBuddiesLostDialogs[pos], 
			                              1.5f, new DialogAction[] { Hero.party[i % 2].unit.PlaySoundAction("SpeechSFX") }));

			pos = (pos + inc) % 4;
		}

		d.Start();   
	}

	private IEnumerator StartEndLocationDialog(object[] par)
	{
		int t = 0;
		string phrase = string.Empty;
		
		Dialog2 dialog = Dialog2.Create(this, true);
		dialog.AddTalker(Hero.Unit.GetComponentInChildren<DialogBlock>().dialogPanel.gameObject, 1.5f)
			  .AddTalker(mage.GetComponentInChildren<NPCSignPanel>().dialogPanel.gameObject, 1.5f);
		Hero.Unit.ForcePosition(positionForMageDialog);
		yield return new WaitForSeconds(0.5f);
		// t is reset per phrase, so the hero (talker 0) speaks if that key exists and the mage
		// (talker 1) otherwise.
		for (int i = 0; i < (int)par[1]; i++)
		{
			if (Language.Has(string.Format("NPC:{0}.Phrase.{1}.Talker.{2}", par[0], i, t)))
			{
				phrase = string.Format("NPC:{0}.Phrase.{1}.Talker.{2}", par[0], i, t);
			}
			else
			{
				t++;
				phrase = string.Format("NPC:{0}.Phrase.{1}.Talker.{2}", par[0], i, t);
			}
			dialog.AddPhrase(t, phrase, 0f);
			t = 0;
		}
		
		// The teleport and mage trigger stay off during the dialog; OnFinish restores both.
		teleport.collider.enabled = false;
		mage.dialogTrigger.SetActive(false);
		dialog.OnFinish(delegate
		{
			Hero.Unit.ForcePositionStop();
			mage.dialogTrigger.SetActive(true);
			teleport.collider.enabled = true;
		}).Start();
	}
}
