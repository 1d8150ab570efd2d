/*
 * Drives the inventory screen for one hero at a time. OpenInventory copies that hero's items into
 * a local list, rebuilds the 3D preview doll and refreshes the stat labels. Filter then shows only
 * the items of one slot category in the backpack grid, sorted so that items the current hero can
 * use come first. Equipping goes through Replace, which checks hero type and level, swaps the
 * model on the preview doll and on any live unit, and hands the item to the matching equipment
 * slot. Replace also sets needsUpdate, so switching heroes first pushes the inventory to the
 * server through UpdateCurrentHero.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Epic.DataCommon.Types;

/// <summary>
/// This script should be attached to a panel that contains the scroll bar, draggable panel, table, and the slot template.
/// </summary>

public class UIInventory : SlotContainer
{
	public UILabel armor, damage, health, level, mana, experience, heroLabel, noItemLbl;
	public GameObject root3d;
	
	static UIInventory instance;
	
	public BaseUnit unit;
	public Camera inventoryCam;
	
	public GameObject fullInventoryPrefab;
	public GameObject weaponAdvChestPrefab;
	public GameObject armorAdvChestPrefab;
	
	// UIInventory instance
	public static UIInventory Instance
	{ get { return instance; } }
	
	/// <summary>
	/// Replace sets this and OpenInventory clears it. While it is true, switching heroes syncs the
	/// current hero with the server first.
	/// </summary>
	public bool needsUpdate = false;
	
	[HideInInspector]
	public HeroType currentHeroType;

	/// <summary>
	/// The category last shown by Filter. LightFilter ignores items outside it, and UpdateAllItems
	/// refilters with it.
	/// </summary>
	private SlotType currSlot;
	
	/// <summary>
	/// Rebuilds the backpack for the current category, then points every equipment slot at the
	/// current hero's view so each slot shows that hero's gear.
	/// </summary>
	private void UpdateAllItems()
	{
		Filter(currSlot);
		foreach (EquipmentSlot slot in availableSlots)
		{
			slot.HeroView = AccountState.GetHeroViewByType(currentHeroType);
			slot.UpdateItem();
		}
	}

	private void ChooseNextHero()
	{
		// If stats may change, make sure we've sent the new stats to the server
		if (needsUpdate)
			UpdateCurrentHero();
		
		// Steps forward through the HeroType values and wraps around at the end. With 3 values and
		// a current value of 2, (2+1)%3 gives 0.
		int newHero = ((int)currentHeroType + 1) % System.Enum.GetNames(typeof(HeroType)).Length;
		// Skips types the account has no hero for. If the search wraps back to the current type,
		// there is no other hero, and the method returns with the screen unchanged.
		while (AccountState.GetHeroViewByType((HeroType)newHero) == null)
		{
			newHero = (newHero + 1) % System.Enum.GetNames(typeof(HeroType)).Length;
			if (newHero != (int)currentHeroType) continue;
			// We have no heroes to switch to
			return;
		}

		OpenInventory((HeroType)newHero);
		UpdateAllItems();
	}
	private void ChoosePreviousHero()
    {
		// If stats may change, make sure we've sent the new stats to the server
        if (needsUpdate)
            UpdateCurrentHero();
		
		// Adding Length - 1 instead of subtracting 1 keeps the value non-negative before the
		// modulo. With 3 values and a current value of 0, (0+3-1)%3 gives 2.
		int newHero = ((int)currentHeroType + System.Enum.GetNames(typeof(HeroType)).Length - 1) % System.Enum.GetNames(typeof(HeroType)).Length;
		while (AccountState.GetHeroViewByType((HeroType)newHero) == null)
		{
			newHero = (newHero + System.Enum.GetNames(typeof(HeroType)).Length - 1) % System.Enum.GetNames(typeof(HeroType)).Length;
			if (newHero != (int)currentHeroType) continue;
			// We have no heroes to switch to
			return;
		}

		OpenInventory((HeroType)newHero);
		UpdateAllItems();
    }

    private void InventorySyncFinished(ExitGames.Client.Photon.OperationResponse response)
    {
        // The handler unsubscribes itself, so each sync hides the alert once and subscriptions
        // don't pile up across syncs.
        CustomNetwork.onUpdateInventory -= InventorySyncFinished;
		AlertManager.HideAlert();
    }

    /// <summary>
    /// Sends the current hero's inventory to the server. It shows a loading alert, which
    /// InventorySyncFinished hides when the update callback arrives, and resets the matching party
    /// member's hp to its base value.
    /// </summary>
    public void UpdateCurrentHero() 
    {
        HeroView hero = AccountState.GetHeroViewByType(currentHeroType);

        hero.HeroInventory.Sync(currentHeroType);

        AlertManager.ShowLoadingAlert();
        CustomNetwork.onUpdateInventory += InventorySyncFinished;

        // Update the hero's hp if they're in the party
        foreach (Buddy b in Hero.party)
        {
			if (b.heroView.Id == hero.Id)
                b.unit.hp = b.unit.BaseStats.hp;
        }
    }

	/// <summary>
	/// The advertisement chest block that Filter puts in the first grid position on the armor and
	/// weapon tabs. Each Filter call destroys it and may recreate it.
	/// </summary>
	GameObject advObject;

	public EquipmentSlot[] availableSlots;

	/// <summary>
	/// Rebuilds the backpack so it shows only the items whose slot matches type, then lays out the
	/// grid and shows the empty label if nothing matched.
	/// </summary>
	public override void Filter(System.Enum type)
	{
		// If the draggable panel is being used, reset its position so we don't get phantom walls
		dPanel.ResetPosition();
		
		ClearSlots();

		bool empty = true;
		
		// DestroyImmediate removes the old block at once rather than at frame end, so the
		// Reposition below does not still lay it out.
		if (advObject != null) DestroyImmediate(advObject);
		// Counts grid positions. When an ad block is created it takes position 0, so items start
		// at 1.
		int i = 0; // current slot index
		
		currSlot = (SlotType)type;
		if (currSlot == SlotType.Armor)
		{
			// Create ad block
	        advObject = NGUITools.AddChild(backpack.gameObject, armorAdvChestPrefab);
	        // The name is zero-padded to three digits, so 0 becomes "000".
	        advObject.name = string.Format("{0:D3}", i++);
			AdvertisementBlock ad = advObject.GetComponent<AdvertisementBlock>();
			ad.isArmorAdv = true;
			ad.ShowSale(Epic.DataCommon.Storage.ChestItem(StorageKey.GearChestRegularPrice).IsSale);
	
			// Sort to put this hero's armor first
			items.Sort(SortArmor);
		}
		else if (currSlot == SlotType.Weapon) // Weapons
		{
			// Create ad block
			advObject = NGUITools.AddChild(backpack.gameObject, weaponAdvChestPrefab);
			advObject.name = string.Format("{0:D3}", i++);
			AdvertisementBlock ad = advObject.GetComponent<AdvertisementBlock>();
			ad.ShowSale(Epic.DataCommon.Storage.ChestItem(StorageKey.GearChestCrystalPrice).IsSale);

			// Sort to put this hero's weapons first
			items.Sort(SortWeapons);
		}
		else
		{
			// Other categories keep the items' default ordering.
			items.Sort();
		}

		foreach (InvGameItem item in items)
		{
			// Each matching item fills the next grid position i. Items of other categories get no
			// slot.
			if (item.baseItem.slot == currSlot)
			{
				empty = false;
				UIInventorySlot slot = (UIInventorySlot)GetSlot(i);
				slot.currentHeroType = currentHeroType;
				slot.pContents.draggablePanel = dPanel;
				slot.SlotItem = item;
				++i;
			}
		}

		// The grid is laid out only after every slot is filled, and the scroll position is reset
		// again because the content size has changed.
		backpack.Reposition();

		dPanel.ResetPosition();

		noItemLbl.gameObject.SetActive(empty);

		if (HomeTutorialScript.IsActive)
			HomeTutorialScript.Instance.OnInventoryTabOpen(type as SlotType?);
		
		UpdatePanel();
	}
	
	/// <summary>
	/// Forces the NGUI panel on this object, if there is one, to redraw with the new contents.
	/// </summary>
	void UpdatePanel()
	{
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.HardRefresh();
		}
	}

	// don't update anything; just remove the item
	public void LightFilter(UIInventorySlot slot)
	{
		// Removes one slot without re-sorting or rebuilding the grid. Items from another category
		// are not in the grid, so there is nothing to remove.
		if (slot.SlotItem.baseItem.slot != currSlot)
			return;
		
		RemoveSlot(slot);

		backpack.Reposition();

		noItemLbl.gameObject.SetActive(activeSlots < 1);
	}
	/// <summary>
	/// Same as the slot overload, but finds the slot through RemoveSlotWithItem.
	/// </summary>
	public void LightFilter(InvGameItem item)
	{
		if (item.baseItem.slot != currSlot)
			return;
		
		RemoveSlotWithItem(item);

		backpack.Reposition();

		noItemLbl.gameObject.SetActive(activeSlots < 1);
	}

	protected virtual void Awake()
	{
		// Opens the current hero's inventory so that items, slots and the doll exist before any
		// Filter call.
		OpenInventory(AccountState.CurrentHero.Type);
	}
	private void OnEnable()
	{
		// Instance is set on enable and cleared only on destroy, so a disabled screen still
		// answers through Instance.
		instance = this;
	}
	protected virtual void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// Sort armor items to put current hero's items first.
	/// </summary>
	private int SortArmor(InvGameItem me, InvGameItem otherItem)
	{
		// Null items sort before non-null ones: a null otherItem returns 1, which puts me after
		// it.
		if (otherItem == null)
		{
			if (me == null) return 0;
			return 1;
		}
		else if (me == null)
		{
			return -1;
		}

		// Items for the current hero or for Any go before the others. Within the same group, the
		// higher total armor comes first.
		bool meMatch = (me.baseItem.type == currentHeroType || me.baseItem.type == HeroType.Any);
		bool otherMatch = (otherItem.baseItem.type == currentHeroType || otherItem.baseItem.type == HeroType.Any);
		
		if (meMatch && !otherMatch)
			return -1; //Me first
		else if (otherMatch && !meMatch)
			return 1; // Other first
        
		float otherArmorStat = 0, meArmorStat = 0;
		foreach(InvStat stat in otherItem.baseItem.stats)
			if (stat.id == InvStat.Identifier.Armor)
				otherArmorStat += stat.amount;
		foreach (InvStat stat in me.baseItem.stats)
			if (stat.id == InvStat.Identifier.Armor)
				meArmorStat += stat.amount;
		
        // Returns other minus me, so larger armor sorts first. For example, me 5 and other 12
        // gives 7, which places me after. Differences under 0.5 round to 0 and count as equal.
        return Mathf.RoundToInt(otherArmorStat - meArmorStat); // Sort items descending
	}
	/// <summary>
	/// Sort weapon items to put current hero's items first.
	/// </summary>
	private int SortWeapons(InvGameItem me, InvGameItem otherItem)
	{
		if (otherItem == null)
		{
			if (me == null) return 0;
			return 1;
		}
		else if (me == null)
		{
			return -1;
		}
		
		bool meMatch = (me.baseItem.type == currentHeroType || me.baseItem.type == HeroType.Any);
		bool otherMatch = (otherItem.baseItem.type == currentHeroType || otherItem.baseItem.type == HeroType.Any);
		
		if (meMatch && !otherMatch)
			return -1; //Me first
		else if (otherMatch && !meMatch)
			return 1; // Other first
        
		// Same rule as SortArmor, but it sums Damage stats. For example, me 20 and other 15
		// returns -5, which puts me first.
		float otherDamageStat = 0, meDamageStat = 0;
		foreach(InvStat stat in otherItem.baseItem.stats)
			if (stat.id == InvStat.Identifier.Damage)
				otherDamageStat += stat.amount;
		foreach (InvStat stat in me.baseItem.stats)
			if (stat.id == InvStat.Identifier.Damage)
				meDamageStat += stat.amount;
		
        return Mathf.RoundToInt(otherDamageStat - meDamageStat); // Sort items descending
	}

	/// <summary>
	/// Resets the screen for heroType. It clears the old slots, copies the hero's item list so that
	/// sorting leaves the hero's own list untouched, replaces the doll and refreshes the labels. It
	/// does not call Filter; hero switching follows it with UpdateAllItems.
	/// </summary>
	public void OpenInventory(HeroType heroType)
	{
		currentHeroType = heroType;
        needsUpdate = false;

		if (slots != null)
			ClearSlots();
			
		items = new List<InvGameItem>(AccountState.GetHeroViewByType(currentHeroType).HeroInventory.Items);
		slots = new List<UIItemSlot>(items.Count);
	
        items.Sort();
		
		// The old doll is destroyed before the new one is created under root3d, so only one
		// preview model exists at a time.
		if (unit != null)
			Destroy(unit.gameObject);
		
		unit = Inventory.CreateDoll(AccountState.GetHeroViewByType(currentHeroType), root3d.transform, inventoryCam, new Vector3(0, -1.15f, 2f));

        UpdateStatsLabel();
		heroLabel.text = heroType.NameColored();
	}

	/// <summary>
	/// Formats each stat from the doll's unit plus the bonus from equipped items. It needs unit to
	/// be set, so OpenInventory calls it only after creating the doll.
	/// </summary>
	public void UpdateStatsLabel()
	{
		StatsBonus bonus = AccountState.GetHeroViewByType(currentHeroType).HeroInventory.CalculateStatsBonus();
		armor.text = InvStat.StatWithBonusToString(InvStat.Identifier.Armor, unit, bonus);
		damage.text = InvStat.StatWithBonusToString(InvStat.Identifier.Damage, unit, bonus);
		health.text = InvStat.StatWithBonusToString(InvStat.Identifier.Health, unit, bonus);
		mana.text = InvStat.StatWithBonusToString(InvStat.Identifier.Mana, unit, bonus);

		level.text = unit.level.ToString();
	}

	/// <summary>
	/// Both slots are found lazily on first access and then cached. If no slot matches, the field
	/// stays null and the search runs again on every call.
	/// </summary>
	EquipmentSlot weaponSlot;
	EquipmentSlot armorSlot;
	public EquipmentSlot WeaponSlot
	{
		get
		{
			if (weaponSlot == null)
			{
				foreach (EquipmentSlot slot in availableSlots)
				{
					if (slot.type == SlotType.Weapon)
					{
						weaponSlot = slot;
						break;
					}
				}
			}
			return weaponSlot;
		}
	}
	public EquipmentSlot ArmorSlot
	{
		get
		{
			if (armorSlot == null)
			{
				foreach (EquipmentSlot slot in availableSlots)
				{
					if (slot.type == SlotType.Armor)
					{
						armorSlot = slot;
						break;
					}
				}
			}
			return armorSlot;
		}
	}

	/// <summary>
	/// Equips item for the current hero and returns what the equipment slot's Replace returns, or
	/// null when nothing was equipped.
	/// </summary>
	public InvGameItem Replace(SlotType slot, InvGameItem item)
	{
		needsUpdate = true;

		// Already Equipped - Unequip it
		if (item.Equiped)
		{
			// An equipped item is unequipped by clicking the slot that holds it. If no slot holds
			// it, the normal equip checks below still run.
			foreach (EquipmentSlot s in availableSlots)
			{
				if (s.ContainsItem(item))
				{
					s.OnClick();
					return null;
				}
			}
		}

		// Check for right type
		if ( !(item.baseItem.type == currentHeroType || item.baseItem.type == HeroType.Any) )
			return null;

		// Check Level
        if (item.baseItem.minHeroLevel > AccountState.GetHeroViewByType(currentHeroType).Level)
		{
            AlertManager.ShowAlert(Language.Get("Inventory.LowLevelTitle", "Screens"), Language.Get("Inventory.LowLevelMessage", "Screens"));
            return null;
		}

		if (slot == SlotType.Scroll)
		{
			EffectsManager.instance.PlaySFX("ScrollInSFX");
		}
		else
		{
			EffectsManager.instance.PlaySFX("WeaponInSFX");
		}

		// Change this hero's model
		BaseUnit user = Hero.GetUnitForType(currentHeroType);

		if (slot == SlotType.Armor)
		{
			if (user != null)
				user.ChangeArmor(item);

			GameObject armor = (GameObject)Instantiate(item.baseItem.attachment);
			unit.ChangeArmor(armor, item.CraftLevel);
			Inventory.PrepareItemForInventory(armor); // Sets slot name
			
			return ArmorSlot.Replace(item);
		}
		else if (slot == SlotType.Weapon)
		{
			// Each model gets its own instantiated copy of the attachment, so the live unit and
			// the doll never share one GameObject.
			if (user != null)
                user.ChangeWeapon((GameObject)Instantiate(item.baseItem.attachment), item.CraftLevel);

			GameObject weapon = (GameObject)Instantiate(item.baseItem.attachment);
			unit.ChangeWeapon(weapon, item.CraftLevel);
			Inventory.PrepareItemForInventory(weapon);
			
			return WeaponSlot.Replace(item);
		}

		// Other categories
		foreach (EquipmentSlot eq in availableSlots)
		{
			if (eq.type == item.baseItem.slot && eq.IsEmpty())
			{
				return eq.Replace(item);
			}
		}
		
        AlertManager.ShowAlert(Language.Get("Inventory.FreeSlotTitle", "Screens"), string.Format(Language.Get("Inventory.FreeSlotMessage", "Screens"), Language.Get("Inventory.Slots." + item.baseItem.slot, "Screens")));
		return null;
	}

	/// <summary>
	/// Removes the given item in this inventory's scroll view if it exists.
	/// </summary>
	/// <param name="item">The item to remove.</param>
	public void RemoveSlotWithItem(InvGameItem item)
	{
		if (item == null)
			return;

		UIInventorySlot slot = null;
		foreach (UIInventorySlot s in slots)
		{
			// Only the first slot holding the item is removed.
			if (s.SlotItem == item)
			{
				slot = s;
				break;
			}
		}

		if (slot != null)
		{
			RemoveSlot(slot);
		}
	}
}
