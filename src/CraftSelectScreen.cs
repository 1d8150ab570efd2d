/*
 * Lists the current hero's weapons or armor that can be crafted. The grid is rebuilt whenever the
 * screen opens, is restored, or switches tab type. SetList filters the inventory, sorts the result
 * and adds one CraftItem per entry. It then notifies the craft tutorial if the tutorial is active.
 */
using System.Collections.Generic;
using UnityEngine;

public class CraftSelectScreen : UIScreen
{
    public enum ItemType
    {
        Weapon,
        Armor,
    }

    public UILabel noItemsLabel;
    public UIGrid listGrid;
    public GameObject itemPrefab;

    private ItemType craftItemType;

    /// <summary>
    /// Selecting the tab that is already shown returns early and does not rebuild the list.
    /// </summary>
    public void SetItemsType(ItemType type)
    {
        if (craftItemType == type)
        {
            return;
        }
        craftItemType = type;
        SetList();
    }

    public override void Open(object[] param)
    {
        SetList();
    }

    public override void ScreenRestored()
    {
        SetList();
    }

    private void SetList()
    {
        AnimationHelper.ClearChildren(listGrid.transform);

        var itemsList = new List<InvGameItem>();
        foreach (InvGameItem item in AccountState.CurrentHero.HeroInventory.Items)
        {
            // Items meant for a different hero type are never listed.
            if (item.baseItem.type != AccountState.CurrentHero.Type)
            {
                continue;
            }

            if ((item.baseItem.slot == Epic.DataCommon.Types.SlotType.Armor && craftItemType == ItemType.Armor) ||
                (item.baseItem.slot == Epic.DataCommon.Types.SlotType.Weapon && craftItemType == ItemType.Weapon))
            {
                // While the tutorial is active on the armor tab, only the first equipped armor
                // piece is added, and the break ends the scan there.
                if (CraftTutorialScript.IsActive && craftItemType == ItemType.Armor)
                {
                    if (item.Equiped)
                    {
                        itemsList.Add(item);
                        break;
                    }
                }
                else
                {
                    itemsList.Add(item);
                }
            }
        }

        // An ascending sort followed by Reverse gives descending order: equipped items first, then
        // higher craft level, crystals, gold and base item id.
        itemsList.Sort(CompareItems);
        itemsList.Reverse();

        noItemsLabel.gameObject.SetActive(itemsList.Count == 0);

        foreach (InvGameItem item in itemsList)
        {
            GameObject itemObj = NGUITools.AddChild(listGrid.gameObject, itemPrefab);
            CraftItem craftItem = itemObj.GetComponentInChildren<CraftItem>();
            craftItem.SetItem(item, true);
        }

        listGrid.Reposition();

        if (CraftTutorialScript.IsActive)
        {
            CraftTutorialScript.Instance.OnCraftTabOpen(craftItemType);
        }
    }

    /// <summary>
    /// Each key decides the order only when all earlier keys tie. For example, two unequipped items
    /// at craft levels 3 and 5 compare as -2, so after the reverse the level 5 item is listed
    /// first.
    /// </summary>
    private static int CompareItems(InvGameItem item1, InvGameItem item2)
    {
        var result = (item1.Equiped ? 1 : 0) - (item2.Equiped ? 1 : 0);
        if (result != 0)
        {
            return result;
        }

        result = item1.CraftLevel - item2.CraftLevel;
        if (result != 0)
        {
            return result;
        }

        result = item1.baseItem.crystals - item2.baseItem.crystals;
        if (result != 0)
        {
            return result;
        }

        result = item1.baseItem.gold - item2.baseItem.gold;
        if (result != 0)
        {
            return result;
        }

        return item1.baseItemID - item2.baseItemID;
    }
}
