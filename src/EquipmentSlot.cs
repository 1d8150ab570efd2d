/*
 * Shows one equipped slot of a hero and lets the player swap or remove its item. The item is never
 * stored: ObservedItem reads it live from the hero inventory. HeroView supplies that hero. Every
 * change goes through the hero inventory, then refreshes the shared UIInventory screen and this
 * slot's icon. Start must run before an empty slot can get its placeholder sprite back.
 */
using Epic.DataCommon.Types;
using UnityEngine;

public class EquipmentSlot : UIItemSlot
{
	public SlotType type;
	public EquippedSlotType equipmentSlot;
	
	private HeroView heroView;
	private UIAtlas _initialAtlas;
	private string _initialName;

	public HeroView HeroView
	{
		get
		{
			// With no hero assigned, falls back to the hero picked on the open inventory screen,
			// otherwise to the account's current hero.
			if (heroView != null)
				return heroView;
			else
			{
				if (UIInventory.Instance != null)
					return AccountState.GetHeroViewByType(UIInventory.Instance.currentHeroType);
				else
					return AccountState.CurrentHero;
			}
		}
		set
		{
			heroView = value;
			// _initialName is set only in Start, so assigning a hero before Start skips this
			// refresh; Start does it anyway.
			if (_initialName != null)
				UpdateItem();
		}
	}
	
	public void Start()
	{
		_initialAtlas = icon.atlas;
		_initialName = icon.spriteName;
		UpdateItem();
	}
	
	protected override InvGameItem ObservedItem 
	{
		get 
		{
			return HeroView.HeroInventory.GetEquipedItem(equipmentSlot);
		}
	}
	
	public bool ContainsItem(InvGameItem item)
	{
		return ObservedItem != null && ObservedItem.Equals(item);
	}
	
	
	public override InvGameItem Replace(InvGameItem item)
	{
		// An item that is already equipped is refused with null, and nothing in this slot is
		// unequipped.
		if (item == null || item.Equiped)
		{
			return null;
		}
		else
		{
			// The previous item is unequipped first and handed back to the caller; it is whatever
			// the inventory returns for an empty slot.
			InvGameItem gameItem = RemoveItem();
			
			item.slot = equipmentSlot; // easier to keep equipped status 
			HeroView.HeroInventory.EquipItem(item, equipmentSlot);
			
			UIInventory.Instance.items.Sort();
			UIInventory.Instance.UpdateStatsLabel();
			UIInventory.Instance.MarkDirty(item);
			UpdateItem();
			
			return gameItem;
		}
	}
	
	public override void OnClick()
	{
		// Armor and weapon slots cannot be emptied by clicking; the player only gets an alert.
		if (type == Epic.DataCommon.Types.SlotType.Armor || type == Epic.DataCommon.Types.SlotType.Weapon)
		{

			AlertManager.ShowAlertLang("Screens:Alert.Inventory.UnequipImpossible");
			return;
		}
		RemoveItem();
		UIInventory.Instance.UpdateStatsLabel();
		
        if (type == SlotType.Scroll)
        {
            EffectsManager.instance.PlaySFX("ScrollOutSFX");
        }
        else
        {
            EffectsManager.instance.PlaySFX("WeaponOutSFX");
        }
		UIInventory.Instance.needsUpdate = true;
	}
	
	private InvGameItem RemoveItem()
	{
		InvGameItem gameItem = HeroView.HeroInventory.UnequipItem(equipmentSlot);
		UIInventory.Instance.MarkDirty(gameItem);
		UpdateItem();
		
		return gameItem;
	}
	
	public override void UpdateItem()
	{
		base.UpdateItem();
		// An empty slot gets back the placeholder atlas and sprite captured in Start.
		if (ObservedItem == null)
		{
			icon.enabled = true;
			icon.atlas = _initialAtlas;
			icon.spriteName = _initialName;
			icon.MakePixelPerfect();
			
		}
	}
	
	public bool IsEmpty()
	{
		return ObservedItem == null;
	}
}
