/*
 * Calls UIManager.Instance.HideScreen when NGUI sends this object an OnClick message.
 */
using UnityEngine;

public class ShopCloseButton : MonoBehaviour
{
    void OnClick()
    {
        UIManager.Instance.HideScreen();
    }
}
