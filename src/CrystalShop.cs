/*
 * Crystal-currency shop tab that starts on scrolls. Filter repeats the base Shop filtering but
 * admits items of Crystal quality or one of three listed ids, instead of excluding Exclusive,
 * Legendary and Dungeon quality. It has no tutorial hook or logging. Non-null purchase results go
 * straight to the bought alert, with no chest animation.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using Object = UnityEngine.Object;
using Epic.DataCommon;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;

public class CrystalShop : Shop
{
	protected override void Awake()
	{
        base.Awake();
		Filter(SlotType.Scroll);
	}

	public override void Filter(Enum type)
	{
        // The capacity of 25 is only an initial size. A fresh list on each call restarts the
        // collection of level-locked items.
        nextItems = new List<InvGameItem>(25);

		dPanel.ResetPosition();
        ClearSlots();
        currentSlot = (SlotType)type;
        // Selecting the gear chest tab shows that tab and returns before any slot is filled.
        if (gearChestsTab != null)
        {
            if (currentSlot == SlotType.GearChest)
            {
                gearChestsTab.SetActive(true);
                return;
            }
            else
            {
                gearChestsTab.SetActive(false);
            }
        }

			int counter = 0;
			for (int i = 0; i < items.Count; i++)
			{
				InvGameItem item = items[i];
                // Items with these three id16 values pass the quality check below even when they
                // are not of Crystal quality.
                bool hasAdventureScroll =  (
                                               (item.baseItem.id16 == 575)||
                                               (item.baseItem.id16 == 576)||
                                               (item.baseItem.id16 == 577));
               
                if ((item.baseItem.slot == (SlotType)type) && !item.baseItem.inactive )
				{
                    if (((item.baseItem.quality == QualityType.Crystal) || hasAdventureScroll) &&
						(item.baseItem.type == AccountState.CurrentHero.Type || item.baseItem.type == HeroType.Any))
					{
                        // A non-empty restricted list hides the listed ids, and a non-empty
                        // permitted list hides every id not in it. Null or empty lists filter
                        // nothing.
                        if (restrictedItems != null && restrictedItems.Count > 0 && restrictedItems.Contains(item.baseItemID))
                            continue;
                        if (permittedItems != null && permittedItems.Count > 0 && !permittedItems.Contains(item.baseItemID))
                            continue;

                        bool isDragonScroll = ((item.baseItemID == DragonScrollId) || (item.baseItemID == NazgulScrollId));
                        // Items above the hero's level are collected rather than shown, except
                        // DragonScrollId and NazgulScrollId, which never count as locked. On the
                        // All tab locked items are dropped.
                        if (item.baseItem.minHeroLevel > (int)AccountState.CurrentHeroLevel && !isDragonScroll)
                        {
                            if ((SlotType)type != SlotType.All && nextItems != null)
                            {
                                nextItems.Add(item);
                            }
                        }
                        else
                        {

                            // The first unlocked non-scroll item flushes the locked items before
                            // it and keeps only the last two: locked A, B, C followed by D gives
                            // slots B, C, D. Setting nextItems to null stops any later locked item
                            // from being collected.
                            if (nextItems != null && !isDragonScroll)
                            {
                                if (nextItems.Count > 2)
                                    nextItems.RemoveRange(0, nextItems.Count - 2);

                                for (int j = 0; j < nextItems.Count; j++)
                                {
                                    ShopSlot nextItemSlot = (ShopSlot)GetSlot(counter);
                                    nextItemSlot.shop = this;
                                    counter++;
                                    nextItemSlot.SlotItem = nextItems[j];
                                }

                                nextItems = null;
                            }

                            ShopSlot slot = (ShopSlot)GetSlot(counter);
                            slot.shop = this;
                            counter++;
                            slot.SlotItem = item;
                        }
					}
				}
			}

            // This runs when no unlocked item followed the locked ones, and the last two collected
            // are appended at the end.
            if (nextItems != null)
            {
                if (nextItems.Count > 2)
                    nextItems.RemoveRange(0, nextItems.Count - 2);

                for (int j = 0; j < nextItems.Count; j++)
                {
                    ShopSlot nextItemSlot = (ShopSlot)GetSlot(counter);
                    nextItemSlot.shop = this;
                    counter++;
                    nextItemSlot.SlotItem = nextItems[j];
                }

                nextItems = null;
            }

		backpack.Reposition();
		dPanel.ResetPosition();
	}

    private void OnSkipClick()
    {
    }

    public override void OnBuyItem(InvGameItem slotItem, List<InvGameItem> items)
    {
        if (items != null)
        {
            ShowBoughtAlert(items, (BaseItemType)slotItem.baseItemID);
        }
    }
}
