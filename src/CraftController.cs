/*
 * Drives the upgrade screen for one item. Open takes the item from the first parameter, clears any
 * chosen gem and refreshes the view. UpdateItem toggles the gem picker by whether the item is
 * below its maximum craft level. OnGemUpdate shows the price once a gem is chosen. OnCraft checks
 * the price and sends the request. OnCraftResponse either refreshes at once or plays the smith
 * animation through the CraftAnimation coroutine, and the results alert follows when the animation
 * ends or is skipped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class CraftController : UIScreen
{
	/// <summary>
	/// Both selections are static, so they outlive this instance. The rest of the screen re-reads
	/// them through OnGemUpdate.
	/// </summary>
	public static InvGameItem selectedGemItem = null;

	public static InvGameItem selectedItem = null;

	public CraftItem currentLevelItem;
	
	public UILabel gemHeaderLabel;
	
	public CraftGemController gemController;
	
	public GameObject upgradeBlock;
	public EmoticonsLabel priceLabel;
	public UILabel craftUnavailableLavel;
	public ParticleSystem upgradeParticles;
	
	public Camera inventoryCamera;
	public Transform heroPosition;
	
	public UISprite fadePlane;
	public GameObject craftDollPrefab;

	public override void Open(object[] param)
	{
		// The caller must pass the item as the first parameter.
		selectedItem = (InvGameItem)param[0];
		selectedGemItem = null;
		
		title = selectedItem.name;

		craftUnavailableLavel.text = Language.GetFormatted("Screens:Craft.MaxLevelReached", selectedItem.CraftMaxLevel);
		selectedItem.SetItemLabelColorByQualityType(craftUnavailableLavel);
		
		UpdateItem();
		OnGemUpdate();
	}
	
	public override void ScreenRestored ()
	{
		base.ScreenRestored();
		// Re-reads the static gem when the screen is uncovered, so a gem chosen while the screen
		// was hidden is shown.
		OnGemUpdate();
	}
	
	public override void ScreenWillDisappear()
	{
		base.ScreenWillDisappear();
		upgradeParticles.Stop();
	}
	
	public void UpdateItem()
	{
		bool available = IsCraftAvailable();
		
		currentLevelItem.SetItem(selectedItem, false);
			
		gemController.gameObject.SetActive(available);
		craftUnavailableLavel.gameObject.SetActive(!available);
		
		if (!available)
		{
			gemHeaderLabel.text = Language.Get("Screens:Craft.Gem.Header.Unavailable");
		}
		else
		{
			gemHeaderLabel.text = Language.Get("Screens:Craft.Gem.Header");
		}
	}
	
	public void OnGemUpdate()
	{
		gemController.GemItem = selectedGemItem;
		// The price block needs both headroom to upgrade and a chosen gem.
		bool available = IsCraftAvailable() && selectedGemItem != null;
		
		upgradeBlock.SetActive(available);
		
		if (available)
		{
			priceLabel.text = Language.GetFormatted("Screens:Craft.UpgradePrice", EnumExtensions.ToPriceStr(selectedItem.GetUpgradePrice(selectedGemItem)));
		}
		currentLevelItem.UpdateDescriptionWithGem(selectedGemItem);
		
		if (CraftTutorialScript.IsActive)
			CraftTutorialScript.Instance.OnCraftGemSelected(selectedGemItem);
	}
	
	private bool IsCraftAvailable()
	{
		// An item at level 5 with a maximum of 5 cannot be crafted, and the screen shows the
		// max-level label instead of the gem picker.
		return selectedItem.CraftLevel < selectedItem.CraftMaxLevel;
	}
	
	private void OnCraft()
	{
		if (AlertManager.CheckPrice(selectedItem.GetUpgradePrice(selectedGemItem), null))
		{
			AccountState.CurrentHero.HeroInventory.CraftItem(selectedItem, selectedGemItem, OnCraftResponse);
		}
	}

	private void OnCraftResponse(OperationResponse response, OperationResponse localQuestResponse)
	{
		// Return code 0 means the craft succeeded and 1 means it failed. Any other code is an
		// error: the error alert is shown and the tutorial is told the craft failed.
		if ((response.ReturnCode != 0) && (response.ReturnCode != 1))
		{
			AlertManager.ShowAlert(Language.Get("Errors:Craft.Error.Title"), Language.GetFormatted("Errors:Craft.Error.Message", response.DebugMessage));
			if (CraftTutorialScript.IsActive)
				CraftTutorialScript.Instance.OnCraftFail();
			return;
		}
		
		// When a local quest response reports a nonzero code, the animation and results alert are
		// skipped and the view is only refreshed.
		if (localQuestResponse != null && localQuestResponse.ReturnCode != 0)
		{
			if (CraftTutorialScript.IsActive)
				CraftTutorialScript.Instance.OnCraft();
			
			OnCraftFinishUpdateItems();
		}
		else
		{
			if (CraftTutorialScript.IsActive)
				CraftTutorialScript.Instance.OnCraft();
			
			bool craftSuccess = response.ReturnCode == 0;
			
			// The coroutine is started by name so that OnSkipClick can stop it with StopCoroutine
			// by the same name.
			StartCoroutine("CraftAnimation", craftSuccess);			
		}
	}
	
	private void OnCraftFinishUpdateItems()
	{
		selectedGemItem = null;
		UpdateItem();
		OnGemUpdate();
	}
	
	/// <summary>
	/// Stores the outcome for OnSkipClick, which finishes the animation without the coroutine's
	/// argument.
	/// </summary>
	private bool craftSuccess;
	
	private IEnumerator CraftAnimation(bool success)
	{
		craftSuccess = success;
		
		// The fade plane being active marks an animation in progress, and OnSkipClick checks this.
		fadePlane.gameObject.SetActive(true);
		TweenAlpha.Begin(fadePlane.gameObject, 0.5f, 1f);
		yield return new WaitForSeconds(0.5f);
		
		GameObject doll = Inventory.CreateDoll(craftDollPrefab, Vector3.zero + new Vector3(0f, 0.15f, 0f), heroPosition, true);
		
		NPCWeaponSmith npc = (NPCWeaponSmith)doll.GetComponent<NPC>();
		npc.dialogPanelPosition.gameObject.SetActive(false);
		npc.collider.enabled = false;
		
		BaseUnitAnimationRunner animRunner = npc.animationRunner;
		string animName = success ? "craftSuccess" : "craftFailed";		
		
		animRunner.Play(animName);
		npc.ActivateCraftObject(true);
		npc.sparkEffect.Play();
		
		if (success)
		{
			npc.shinekEffect.Play();
			npc.succesFX1.Play();
			npc.succesFX2.Play();
			npc.succesFX3.Play();			
			// The waits add up to the clip length. A success waits 3.8 s and then 0.6 s, with
			// fireworks after each, and then the clip duration minus 4.4 s. With a 6 s clip, that
			// last wait is 1.6 s.
			yield return new WaitForSeconds(3.8f);			
			npc.PlaySoundAction("FireworkSFX")();
			yield return new WaitForSeconds(0.6f);
			npc.PlaySoundAction("FireworkSFX")();
			yield return new WaitForSeconds(animRunner.AnimationDuration(animName) - 4.4f);
		}
		else
		{
			npc.failFX2.Play();
			yield return new WaitForSeconds(2.4f);
			npc.failFX1.Play();
			yield return new WaitForSeconds(0.3f);
			npc.craftObject.SetActive(false);
			// A failure waits 2.4 s, then 0.3 s, then the clip duration minus 2.7 s.
			yield return new WaitForSeconds(animRunner.AnimationDuration(animName) - 2.7f);
		}
		
		Destroy(doll);
		
		TweenAlpha.Begin(fadePlane.gameObject, 0.2f, 0f);
		yield return new WaitForSeconds(0.2f);
		FinishCraftAnimation(success);
	}

	private void FinishCraftAnimation(bool success)
	{
		// Removes the smith doll, which may still be a child here if the animation was skipped
		// before Destroy ran.
		AnimationHelper.ClearChildren(heroPosition);
		fadePlane.gameObject.SetActive(false);
		ShowCraftResults(success);
	}

	private void OnSkipClick()
	{
		// Skip is ignored unless an animation is running.
		if (!fadePlane.gameObject.activeSelf)
			return;
		
		StopCoroutine("CraftAnimation");
		FinishCraftAnimation(craftSuccess);
	}
	
	private void ShowCraftResults(bool success)
	{
		if (success)
		{
			AlertManager.ShowAlert(Language.Get("Screens:Craft.Success.Title"), Language.GetFormatted("Screens:Craft.Success.Message", "[fbbc47]" + selectedItem.name + "[-]", selectedItem.CraftLevel), delegate()
			{
				upgradeParticles.Play();

				SoundEffects sndMgr = GetComponent<SoundEffects>() as SoundEffects;
				if (sndMgr != null)
				{
					sndMgr.PlaySFX("CraftSuccessSFX");
				}
			}, OnClickSound.SoundType.Click);
		}
		else
		{
			// This reads the gem name before OnCraftFinishUpdateItems below sets selectedGemItem
			// to null. The order matters.
			AlertManager.ShowAlert(Language.Get("Screens:Craft.Fail.Title"), Language.GetFormatted("Screens:Craft.Fail.Message", "[fbbc47]" + selectedGemItem.name + "[-]", "[fbbc47]" + selectedItem.name + "[-]", selectedItem.CraftLevel));
		}
		
		OnCraftFinishUpdateItems();
	}
}
