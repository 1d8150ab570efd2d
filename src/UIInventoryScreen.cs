/*
 * Inventory screen that refreshes the current hero on close if the inventory changed. When opened,
 * it can pre-select a slot filter checkbox. It shows a popup when pocket items exceed the limit.
 */
using System.Collections;
using System.Collections.Generic;
using Epic.DataCommon.Types;
using UnityEngine;

public class UIInventoryScreen : UIScreen {

    public UICheckbox[] checkboxes;

    public override void CloseScreen()
    {
        if (UIInventory.Instance.needsUpdate)
        {
            UIInventory.Instance.UpdateCurrentHero();
        }
        base.CloseScreen();
    }

    public override void Open(params object[] param)
    {
        if (param != null && param.Length > 0)
        {
            SlotType slot = (SlotType)param[0];
            CheckboxesEnable(slot);

            // The checkbox is set now and set again after the end of the frame and the next fixed
            // update, so any change made in between is overwritten.
            StartCoroutine(DoFilter(slot));
        }

        if (Inventory.PocketItemsCount > Inventory.maxInvItems)
        {
            FullInventory inventory = PopUpController.OpenPopUp(Popups.InventoryFull, false, "Alert", false)
                .GetComponent<FullInventory>();

            // The label shows the limit and the overflow: a limit of 50 with 53 items shows 50 and
            // 3.
            inventory.itemsConunLabel.text = Language.GetFormattedFromSheet("Inventory.Full.SellItems", "Screens", Inventory.maxInvItems, Inventory.PocketItemsCount - Inventory.maxInvItems);         
        }
    }

    private IEnumerator DoFilter(SlotType slot)
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForFixedUpdate();
        CheckboxesEnable(slot);
    }

    private void CheckboxesEnable(SlotType slot)
    {
        // Each SlotType value maps to the checkbox one index below it, so value 1 selects
        // checkboxes[0].
        checkboxes[(int)slot-1].isChecked = true;
    }
}
