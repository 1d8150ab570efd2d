/*
 * A backpack grid cell showing one item. Setting SlotItem redraws it. When a class label is
 * present, the cell shows a requirement note and plays the blocked click sound for items the hero
 * can't use because of type or level. An item dropped on the cell is passed to
 * UIInventory.Instance.Replace.
 */
using UnityEngine;
using System;
using ExitGames.Client.Photon;
using Epic.DataCommon.Types;

public class UIInventorySlot : UIItemSlot
{
	private InvGameItem slotItem;
	protected override InvGameItem ObservedItem { get { return slotItem; } }
	public UIDragPanelContents pContents;
	public UILabel classLabel;
	public UISprite shadyLabel;
	
	/// <summary>
	/// Filter sets this to the hero being viewed. Awake defaults it to the account's current hero.
	/// </summary>
	public HeroType currentHeroType;
	
	private void Awake()
	{
		currentHeroType = AccountState.CurrentHero.Type;
	}

	public InvGameItem SlotItem
	{
		get { return slotItem; }
		set
		{
			slotItem = value;
			UpdateItem();
		}
	}
	
	public override void UpdateItem ()
	{
		base.UpdateItem();

		if (classLabel != null)
		{
			// The sound starts as Blocked and switches to Click only when the item is usable and
			// not equipped.
			OnClickSound sound = GetComponent<OnClickSound>();
			if (sound != null)
				sound.sound = OnClickSound.SoundType.Blocked;
			
            // The type check runs first, so an item that is wrong in both type and level shows
            // only the type requirement.
            if (ObservedItem.baseItem.type != currentHeroType && ObservedItem.baseItem.type != HeroType.Any)
            {
                classLabel.gameObject.SetActive(true);
                shadyLabel.gameObject.SetActive(true);
                classLabel.text = Language.GetFormatted("Screens:Inventory.HeroTypeRequirement", ObservedItem.baseItem.type.NameColored());
            }
            else if (ObservedItem.baseItem.minHeroLevel > AccountState.GetHeroViewByType(currentHeroType).Level)
            {
                classLabel.gameObject.SetActive(true);
                shadyLabel.gameObject.SetActive(true);
                classLabel.text = Language.GetFormatted("Screens:Inventory.LevelRequirement",  ObservedItem.baseItem.minHeroLevel);
			}
			else
			{
				classLabel.gameObject.SetActive(false);
				shadyLabel.gameObject.SetActive(false);

				if (sound != null && !ObservedItem.Equiped)
					sound.sound = OnClickSound.SoundType.Click;
			}
		}
	}
	
	/// <summary>
	/// Uses the account's current hero rather than currentHeroType, so when viewing another hero,
	/// showing the craft level depends on the current hero's eligibility.
	/// </summary>
	protected override bool CanShowCraftLevel()
	{
		InvBaseItem baseItem = ObservedItem.baseItem;
		
		return ((baseItem.type == AccountState.CurrentHero.Type || baseItem.type == HeroType.Any) &&
	    	        baseItem.minHeroLevel <= AccountState.CurrentHeroLevel);
	}

	public override InvGameItem Replace(InvGameItem item)
	{
		// Slots on the Alert layer refuse drops and return null.
		if (gameObject.layer == LayerMask.NameToLayer("Alert"))
			return null;
		
		if (item == null)
		{
			// Clears the item without calling UpdateItem, so the display stays as it was until the
			// next refresh.
			slotItem = null;
			return null;
		}
		else
        {
			return UIInventory.Instance.Replace(item.baseItem.slot, item);
        }
	}
}
