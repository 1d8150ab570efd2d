/*
 * Holds item slots with their item list; MarkDirty flags the one slot showing a given item, and
 * removed slots have their item cleared.
 */
using System.Collections.Generic;

public abstract class SlotContainer : GenericSlotContainer<UIItemSlot>
{
    [UnityEngine.HideInInspector]
    public List<InvGameItem> items;

    public void MarkDirty(InvGameItem item)
    {
        if (item == null)
        {
            return;
        }
        
        // Only the first matching slot is flagged; each slot is cast to UIInventorySlot.
        foreach (UIInventorySlot slot in slots)
        {
            if (slot.SlotItem == item)
            {
                slot.MarkDirty();
                break;
            }
        }
    }

    protected override void RemoveSlot(UIItemSlot slot)
    {
        base.RemoveSlot(slot);

        slot.Replace(null);
    }
}
