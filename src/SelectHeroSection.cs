/*
 * A hero selection panel. Picks from the hero grid go to OnPickHero, which stores the type,
 * updates the details, unlock, lock and button states, and then notifies ChooseHeroMenu. Confirm,
 * cancel and unlock clicks are passed to the menu with the stored type. The Update* methods walk
 * the grid's UIHeroBlock children to refresh their selection, locks and levels.
 */
using UnityEngine;
using Epic.DataCommon.Types;

public class SelectHeroSection : MonoBehaviour
{
	// Link to the UI manager
	public ChooseHeroMenu menu;
	
	// "Select" button on hero picking
	public GameObject selectButton;
	public GameObject cancelButton;
	
	public GameObject bigLock;
	public GameObject comingSoon;
	
	public UIHeroDetails heroDetailsPanel;
	public UIHeroUnlockDetails heroUnlockPanel;
	
	public Transform gridTransform;

	/// <summary>
	/// HeroType.Any means nothing is picked, and UpdateInterface then changes nothing.
	/// </summary>
	HeroType selectedType;

	public void ShowCancelButton(bool show)
	{
		cancelButton.SetActive(show);
	}



	/// <summary>
	/// The interface is refreshed before the menu hears of the pick.
	/// </summary>
	public void OnPickHero(HeroType type)
	{

		selectedType = type;



		UpdateInterface();

		menu.OnPickHero(selectedType);
	}
	void OnConfirm()
	{
		menu.OnHeroSelectionConfirm(selectedType);
	}
	void OnCancel()
	{
		menu.OnHeroSelectionCancel(selectedType);		
	}
	
	void OnUnlock()
	{
		menu.OnUnlock(selectedType);
	}

	public void UpdateInterface()
	{
		if (selectedType == HeroType.Any) 
			return;
		
		// unit is null when the type's index falls outside menu.units.
		BaseUnit unit = (byte) selectedType < menu.units.Length ? menu.units[(byte)selectedType] : null;
		
		bool requireUnlock = AccountState.HeroIsLocked(selectedType);
			
		heroUnlockPanel.gameObject.SetActive(requireUnlock);
		
		bool isAvailable = selectedType.IsAvailable();
		
		heroDetailsPanel.UpdateValues(selectedType, unit);
		
		// A locked hero shows the unlock panel and the big lock and hides "coming soon"; an
		// unlocked but unavailable hero shows "coming soon" and the lock.
		if (requireUnlock)
		{
			heroUnlockPanel.UpdateValues(selectedType);
			isAvailable = false;
			comingSoon.SetActive(false);
		}
		else
			comingSoon.SetActive(!isAvailable);
		
		
		selectButton.SetActive(isAvailable);
		bigLock.SetActive(!isAvailable);
	}
	
	public void UpdateHeroBlock()
	{
		// Every child of gridTransform is expected to carry a UIHeroBlock.
		foreach (Transform transform in gridTransform)
		{
			UIHeroBlock block = transform.GetComponent<UIHeroBlock>();
			block.UpdateShowLock();
		}
	}
	
	public void UpdateSelection()
	{
		// With no current hero, Any is used; OnPickHero still notifies the menu but skips
		// UpdateInterface.
		HeroType heroType = (AccountState.CurrentHero != null) ? AccountState.CurrentHero.Type : HeroType.Any;
		
		foreach (Transform transform in gridTransform)
		{
			UIHeroBlock block = transform.GetComponent<UIHeroBlock>();
			block.Selected = heroType == block.type;
		}
		OnPickHero(heroType);
	}
	
	public void UpdateItemsLevel()
	{
		foreach (Transform transform in gridTransform)
		{
			UIHeroBlock block = transform.GetComponent<UIHeroBlock>();
			block.UpdateLevel();
		}
	}
	
	/// <summary>
	/// Returns true only when the cancel button is visible, so the caller knows whether the cancel
	/// was handled.
	/// </summary>
	public bool CancelSelection()
	{
		if (cancelButton.activeSelf) 
		{
			OnCancel();
			return true;
		}
		return false;
	}
}
