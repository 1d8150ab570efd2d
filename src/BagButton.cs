using System.Collections.Generic;
using Epic.DataCommon.Types;
using UnityEngine;

/// <summary>
/// The HUD's bag: the scrolls the hero carries (his scroll slots), one BagItem each, to be used in a
/// mission. A click opens or closes the bag.
/// </summary>
public class BagButton : MonoBehaviour
{
    public UIGrid itemsGrid;
    public GameObject bagItemPrefab;
    public UILabel countLabel;

    void OnClick()
    {
        if (UIManager.TheMainUI.bagBlock.activeSelf)
        {
            UIManager.Instance.CloseBag();
        }
        else
        {
            OpenBag();
        }
    }

    public void OpenBag()
    {
        UpdateButton();
        UIManager.TheMainUI.bagBlock.SetActive(true);
    }

    /// <summary>
    /// The bag shows the scrolls the hero still has.
    /// </summary>
    public void UpdateButton()
    {
        AnimationHelper.ClearChildren(itemsGrid.transform);
        List<InvGameItem> scrolls = AccountState.CurrentHero.HeroInventory.GetEquipedItems(SlotType.Scroll);
        foreach (InvGameItem scroll in scrolls)
        {
            BagItem bagItem = NGUITools.AddChild(itemsGrid.gameObject, bagItemPrefab).GetComponent<BagItem>();
            bagItem.scroll = scroll;
            bagItem.bagButton = this;
            bagItem.image.atlas = scroll.baseItem.iconAtlas;
            bagItem.image.spriteName = scroll.baseItem.iconName;
        }
        itemsGrid.Reposition();
        countLabel.text = scrolls.Count.ToString();
    }
}
