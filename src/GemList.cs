/*
 * Gem catalogue screen listing every gem base item of one element with owned counts. It has a view
 * mode, with element tabs and sell buttons, and a select mode for crafting. Awake caches the
 * database's gem entries and Open picks the mode and element. UpdateList rebuilds the rows when
 * the filter changes, the screen is restored or a gem is sold. During the craft tutorial only the
 * tutorial gem is listed.
 */
using System.Collections.Generic;
using Epic.DataCommon;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using UnityEngine;

public class GemList : UIScreen 
{
    public UILabel sectionTitleLabel;
    public UIGrid listContents;
    public UIDraggablePanel dragPanel;
    public GameObject itemPrefab;
    public UILabel noItemsLabel;
    public GameObject tabsRoot;

    public GemFilterButton[] filterButtons;
    
    private List<InvBaseItem> dbItems;
    private Element elementTypeFilter;
    private bool isViewMode;
    
    protected virtual void OnEnable()
    {
        DelegateNotificationCenter.DefaultCenter.AddObserver(this.SoldItem, "SoldItem");
    }
    
    void OnDisable()
    {
        DelegateNotificationCenter.DefaultCenter.RemoveObserver("SoldItem", this.SoldItem);
    }
    
    protected virtual void Awake()
    {
        dbItems = new List<InvBaseItem>(InvDatabase.Instance.items.Count);
        for (int i = 0; i < InvDatabase.Instance.items.Count; i++)
        {
            InvBaseItem baseItem = InvDatabase.Instance.items[i];
            if (baseItem.slot == SlotType.Gem)
            {
                dbItems.Add(baseItem);
            }
        }
    }

    public override void Open(object[] param)
    {
        // param[0] must be a boxed byte holding a HeroType, whose element becomes the filter, with
        // Earth by default; param[1] picks view mode and defaults to true.
        elementTypeFilter = (param != null && param.Length > 0) ? ((HeroType)(byte)param[0]).GetElement() : Element.Earth;
        isViewMode = (param != null && param.Length > 1) ? (bool)param[1] : true;
        tabsRoot.SetActive(isViewMode);
        sectionTitleLabel.gameObject.SetActive(!isViewMode);
        if (!isViewMode)
        {
            // In select mode the list is built right here; in view mode the tab matching the
            // current hero's element is checked instead.
            UpdateList();
        }
        else
        {
            foreach (GemFilterButton button in filterButtons)
            {
                button.SetChecked(button.type == AccountState.CurrentHero.Type.GetElement());
            }
        }
    }

    public override void ScreenRestored()
    {
        base.ScreenRestored();
        UpdateList();
    }
    
    protected virtual void SoldItem(NotificationCenter.Notification notification)
    {
        // Passes false so a sale keeps the scroll position.
        UpdateList(false);
    }
    
    public void Filter(Element type)
    {
        elementTypeFilter = type;
        UpdateList();
    }
    
    private void UpdateList(bool resetPosition = true)
    {
        AnimationHelper.ClearChildren(listContents.transform);
        if (resetPosition)
        {
            dragPanel.ResetPosition();
        }
        
        List<InvBaseItem> itemsToShow = new List<InvBaseItem>();
        foreach (InvBaseItem item in dbItems)
        {
			// While the craft tutorial runs, only the tutorial gem is listed, whatever the element
			// filter.
			if (CraftTutorialScript.IsActive)
			{
				if ((BaseItemType)item.id16 == BaseItemType.GemTutorial)
				{
					itemsToShow.Add(item);
				}
			}
			else
			{
				// Gems of other elements are skipped.
				if (elementTypeFilter != item.type.GetElement()) 
				{
					continue;
				}
				itemsToShow.Add(item);
			}
        }

        itemsToShow.Sort(CompareGems);
        int itemNumber = 0;
        foreach (InvBaseItem item in itemsToShow)
        {
            GameObject obj = NGUITools.AddChild(listContents.gameObject, itemPrefab);
            obj.GetComponentInChildren<GemListItem>().SetData(item, isViewMode);
            // Zero-padded names such as "007" match the sorted order.
            obj.name = string.Format("{0:D3}", itemNumber);
            ++itemNumber;
        }
        listContents.Reposition();
        if (resetPosition)
        {
            dragPanel.ResetPosition();
        }
        // The empty notice shows only when no row was added.
        noItemsLabel.gameObject.SetActive(itemNumber == 0);
		
		// Tells the tutorial once the gem rows exist.
		if (CraftTutorialScript.IsActive)
			CraftTutorialScript.Instance.OnGemScreenOpen();
		
    }
    

    private static int CompareGems(InvBaseItem item1, InvBaseItem item2)
    {
        // Orders by item type ascending, then puts the owned gem first when only one of the two is
        // owned, then higher gold buy price first. Example: counts 3 and 0 give -3, so the owned
        // gem leads; counts 2 and 5 are both nonzero, so price decides.
        int slotTypeComparisonResult = (int)item1.type - (int)item2.type;
        if (slotTypeComparisonResult != 0)
        {
            return slotTypeComparisonResult;
        }

        int item1hasInStock = AccountState.CurrentHero.HeroInventory.GetNumberOfItemsByBaseId(item1.id16);
        int item2hasInStock = AccountState.CurrentHero.HeroInventory.GetNumberOfItemsByBaseId(item2.id16);
        if ((item1hasInStock == 0) != (item2hasInStock == 0))
        {
            return -1 * (item1hasInStock - item2hasInStock);
        }

        return -1 * (item1.BuyPrice.ToGoldOnly() - item2.BuyPrice.ToGoldOnly());
    }
}
