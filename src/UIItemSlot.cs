using UnityEngine;

/// <summary>
/// A slot that shows one item (the slot's ObservedItem): its icon, its name in its quality's colour
/// and its craft level. A click hands the item to Replace, which each kind of slot does its own way
/// (equip it, buy it...).
/// </summary>
public abstract class UIItemSlot : MonoBehaviour
{
    public UISprite icon;
    public UILabel nameLbl;
    public UILabel craftLevelLbl;

    private bool dirty;

    protected abstract InvGameItem ObservedItem { get; }

    /// <summary>
    /// Takes the item into the slot and returns the item it gives back, or null.
    /// </summary>
    public abstract InvGameItem Replace(InvGameItem item);

    protected virtual bool CanShowCraftLevel()
    {
        return true;
    }

    public virtual void OnClick()
    {
        if (ObservedItem != null)
        {
            Replace(ObservedItem);
        }
    }

    /// <summary>
    /// The slot shows its item again on the next frame.
    /// </summary>
    public void MarkDirty()
    {
        dirty = true;
    }

    void Update()
    {
        if (dirty)
        {
            dirty = false;
            UpdateItem();
        }
    }

    public virtual void UpdateItem()
    {
        InvGameItem item = ObservedItem;
        if (item == null)
        {
            icon.enabled = false;
            nameLbl.text = string.Empty;
            craftLevelLbl.gameObject.SetActive(false);
            return;
        }

        icon.enabled = true;
        icon.atlas = item.baseItem.iconAtlas;
        icon.spriteName = item.baseItem.iconName;
        icon.MakePixelPerfect();
        nameLbl.text = item.name;
        item.SetItemLabelColorByQualityType(nameLbl);

        bool showCraftLevel = item.Craftable && item.CraftLevel > 0 && CanShowCraftLevel();
        craftLevelLbl.gameObject.SetActive(showCraftLevel);
        if (showCraftLevel)
        {
            craftLevelLbl.text = item.CraftLevel.ToString();
        }
    }
}
