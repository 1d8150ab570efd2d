/*
 * Drives a one-item purchase popup around a single ShopSlot. SetItem loads the item and routes
 * both the slot's buy event and the equip button into the same onClick callback. SetHaveScroll
 * switches between the price and buy widgets and the equip widget according to ownership. Closing
 * runs onClose before the popup is closed.
 */
using UnityEngine;
using System;
using Epic.DataCommon.Types;
using Epic.DataCommon;

public class BuyOneItemPopup : MonoBehaviour
{
    [SerializeField]
    private ShopSlot _slot;
    public ShopSlot Slot { get { return _slot; } }
    [SerializeField]
    private GameObject _price;
    [SerializeField]
    private GameObject _equip;
    [SerializeField]
    private GameObject _buy;
    [SerializeField]
    private ButtonForward _buttonForward;

    public Action onClose;
    public Action onClick;

    /// <summary>
    /// When the item is owned, the forward button calls OnClick itself and has no target. Otherwise
    /// it forwards to the slot and has no handler of its own.
    /// </summary>
    public void SetHaveScroll(bool have)
    {
        _price.SetActive(!have);
        _equip.SetActive(have);
        _buy.SetActive(!have);

        if (have)
        {
            _buttonForward.target = null;
            _buttonForward.onClick = OnClick;
        }
        else
        {
            _buttonForward.target = _slot;
            _buttonForward.onClick = null;
        }
    }

    public void SetItem(int id, Action onBuy)
    {
        _slot.SlotItem = new InvGameItem(InvDatabase.Instance.GetItem(id));
        SetHaveScroll(_slot.ownedBckg.gameObject.activeSelf);
        onClick = onBuy;
        _slot.onBuyItem = OnBuy;
    }

    public void OnBuy(InvGameItem item)
    {
        OnClick();
    }

    public void ClosePopup()
    {
        if (onClose != null) onClose();

        PopUpController.ClosePopUp(false);
    }

    public void OnClick()
    {
        onClick();
    }
}
