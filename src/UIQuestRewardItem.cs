using UnityEngine;

/// <summary>
/// A reward in the items alert: an item as the fight result shows one, its icon with its count, or
/// with its craft level for a weapon or armour.
/// </summary>
public class UIQuestRewardItem : ResultItem
{
    public void Set(InvGameItem item)
    {
        if (ItemUISetter.SetSpriteImage(item, image))
        {
            labelBlock.SetActive(true);
            amount.text = item.Count.ToString();
            return;
        }

        image.atlas = item.baseItem.iconAtlas;
        image.spriteName = item.baseItem.iconName;
        if (item.Craftable)
        {
            SetCraftLevels(item.CraftMaxLevel);
        }
    }
}
