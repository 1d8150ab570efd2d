/*
 * Pools slot objects under a UIGrid. GetSlot reuses the slot at a row index when it already
 * exists, or instantiates the prefab for a new one. ClearSlots deactivates every slot without
 * destroying it. activeSlots tracks how many are shown, and derived classes supply the slots list
 * and the Filter logic.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GenericSlotContainer<T> : MonoBehaviour where T : MonoBehaviour
{
    public UIGrid backpack;
    public UIDraggablePanel dPanel;
    public UICheckbox initialCheckbox;
    public GameObject prefab;
    protected List<T> slots;
    protected int activeSlots;

    /// <summary>
    /// slots is never created here, so a derived class must assign it before the first call. Names
    /// are zero-padded, so row 7 becomes "007" and name order follows row order up to row 999.
    /// </summary>
    protected T GetSlot(int row)
    {
        activeSlots++;
        T slot = default(T);

        if (slots.Count > row)
        {
            slot = slots[row];
            ReAddSlot(slot);
        }
        else
        {
            slot = NGUITools.AddChild(backpack.gameObject, prefab).GetComponentInChildren<T>();
            slots.Add(slot);
        }
        SlotGameObject(slot).name = string.Format("{0:D3}", row);

        return slot;
    }

    protected void ClearSlots()
    {
        foreach (T slot in slots)
        {
            RemoveSlot(slot);
        }
    }

    /// <summary>
    /// Assumes T sits on a direct child of the slot's root object, matching the
    /// GetComponentInChildren lookup in GetSlot.
    /// </summary>
    protected virtual GameObject SlotGameObject(T slot)
    {
        return slot.transform.parent.gameObject;
    }

    protected virtual void ReAddSlot(T slot)
    {
        SlotGameObject(slot).SetActive(true);
    }

    /// <summary>
    /// Only decrements activeSlots for slots that are still active, so clearing twice does not
    /// drive the count down twice.
    /// </summary>
    protected virtual void RemoveSlot(T slot)
    {
        if (SlotGameObject(slot).activeSelf)
        {
            activeSlots--;
            SlotGameObject(slot).SetActive(false);
        }
    }
    
    public abstract void Filter(System.Enum type);
}
