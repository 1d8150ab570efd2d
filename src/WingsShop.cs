/*
 * Builds a wings shop screen for the current hero. It collects every wings item whose type matches
 * the hero or is Any, and fills one slot per item in buy, equip or unequip mode depending on what
 * the hero inventory already holds. A 3D doll and an icon show the worn wings. Slots call back
 * into Preview, Equip and Unequip, which keep lastPreview and lastEquipped pointing at the
 * highlighted and worn slots. Any equip or unequip sets a flag, so that on destroy the inventory
 * is synced and the hero's live unit gets the final wings.
 */
using UnityEngine;
using System.Collections.Generic;
using Epic.DataCommon;
using System;
using ExitGames.Client.Photon;
using Epic.DataCommon.Types;

public class WingsShop : GenericSlotContainer<WingsSlot>
{
	public UISprite activeWings;
	public GameObject root3d;
	public Camera inventoryCam;

	private List<InvGameItem> wingItems;
	private BaseUnit unit;
	/// <summary>
	/// Slot whose wings the doll currently shows and which is highlighted; null when none is.
	/// </summary>
	private WingsSlot lastPreview;
	/// <summary>
	/// Slot holding the worn wings, remembered so equipping another one can switch it back to Equip
	/// mode.
	/// </summary>
	private WingsSlot lastEquipped;
	/// <summary>
	/// Set by Equip and Unequip; OnDestroy syncs only when it is true.
	/// </summary>
	private bool changed;

	public enum FilterType
	{
		Buy,
		Wear
	}

	private void Awake()
	{
		slots = new List<WingsSlot>();
		wingItems = new List<InvGameItem>();

		foreach (InvBaseItem item in InvDatabase.Instance.items)
		{
			if (item.slot == SlotType.Wings)
			{
				if (item.type == AccountState.CurrentHero.Type || item.type == HeroType.Any)
				{
					InvGameItem gameItem = new InvGameItem(item);
					wingItems.Add(gameItem);
				}
			}
		}

		// Sorting then reversing gives descending order by InvGameItem's own comparison, and
		// Filter assigns slots in this order.
		wingItems.Sort();
		wingItems.Reverse();

		unit = Inventory.CreateDoll(AccountState.CurrentHero, root3d.transform, inventoryCam, new Vector3(0.0f, -1.15f, 2.0f));
	}

	private void Start()
	{
		Filter(null);
	}

	public override void Filter(System.Enum type)
	{
		lastPreview = null;
		lastEquipped = null;

		// Keyed by base item id and keeping only the first match, so duplicate owned wings
		// collapse to one entry.
		Dictionary<int, InvGameItem> itemState = new Dictionary<int, InvGameItem>();
		foreach (InvGameItem gameItem in AccountState.CurrentHero.HeroInventory.Items)
		{
			if (gameItem.baseItem.slot == SlotType.Wings && !itemState.ContainsKey(gameItem.baseItemID))
				itemState.Add(gameItem.baseItemID, gameItem);
		}

		int i = 0;
		foreach (InvGameItem item in wingItems)
		{
			WingsSlot slot = GetSlot(i++);
			if (!itemState.ContainsKey(item.baseItemID))
			{
				slot.SetItem(item, WingsSlot.Mode.Buy, this);
				continue;
			}

			InvGameItem owned = itemState[item.baseItemID];
			// Owned slots get the hero's inventory instance rather than the catalog copy, so a
			// later Equip passes the hero's own item.
			slot.SetItem(owned, owned.Equiped ? WingsSlot.Mode.Unequip : WingsSlot.Mode.Equip, this);
			if (owned.Equiped)
			{
				lastEquipped = slot;
				lastPreview = slot;
				// The worn slot also becomes the preview, so the doll starts out wearing the
				// current wings.
				UpdateDoll(owned);
				UpdateIcon(owned);
			}
		}

		backpack.Reposition();
		dPanel.ResetPosition();
	}

	protected override GameObject SlotGameObject(WingsSlot slot) { return slot.gameObject; }

	public void Preview(WingsSlot slot)
	{
		// Selecting the already highlighted slot does nothing and so instantiates no extra model.
		if (slot == lastPreview)
			return;

		if (lastPreview != null)
			lastPreview.SetPreviewMode(false);

		slot.SetPreviewMode(true);
		lastPreview = slot;

		UpdateDoll(slot.gameItem);
	}

	public void Equip(WingsSlot slot)
	{
		changed = true;

		Preview(slot);

		// Clearing the wings slot before equipping keeps at most one wings item equipped.
		AccountState.CurrentHero.HeroInventory.UnequipItem(EquippedSlotType.Wings);
		AccountState.CurrentHero.HeroInventory.EquipItem(slot.gameItem, EquippedSlotType.Wings);

		// The previously worn slot reverts to Equip; if it is this same slot, the following
		// SetItem puts it back to Unequip.
		if(lastEquipped != null)
			lastEquipped.SetItem(lastEquipped.gameItem, WingsSlot.Mode.Equip, this);

		lastEquipped = slot;
		slot.SetItem(slot.gameItem, WingsSlot.Mode.Unequip, this);
		UpdateIcon(slot.gameItem);
	}

	public void Unequip()
	{
		changed = true;
		unit.UnequipWings(false, true);

		AccountState.CurrentHero.HeroInventory.UnequipItem(EquippedSlotType.Wings);

		if (lastEquipped != null)
		{
			lastEquipped.SetItem(lastEquipped.gameItem, WingsSlot.Mode.Equip, this);
			lastEquipped = null;
		}

		if (lastPreview != null)
		{
			lastPreview.SetPreviewMode(false);
			lastPreview = null;
		}

		activeWings.gameObject.SetActive(false);
	}

	private void UpdateDoll(InvGameItem gameItem)
	{
		// Each preview instantiates a fresh copy of the item's attachment for the doll.
		GameObject obj = (GameObject)Instantiate(gameItem.baseItem.attachment);
		Inventory.PrepareItemForInventory(obj);
		unit.ChangeWings(obj, true);
	}

	private void UpdateIcon(InvGameItem gameItem)
	{
		activeWings.gameObject.SetActive(true);
		activeWings.atlas = gameItem.baseItem.iconAtlas;
		activeWings.spriteName = gameItem.baseItem.iconName;
	}

	void OnDestroy()
	{
		if (!changed)
			return;

		AccountState.CurrentHero.HeroInventory.Sync(AccountState.CurrentHero.Type);

		InvGameItem equipedWings = AccountState.CurrentHero.HeroInventory.GetEquipedItem(EquippedSlotType.Wings);
		// The live hero unit follows the synced inventory: no equipped wings removes them,
		// otherwise the equipped item is applied.
		if (equipedWings == null)
			Hero.Unit.UnequipWings(true, true);
		else
			Hero.Unit.ChangeWings(equipedWings);
	}
}
