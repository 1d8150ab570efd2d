/*
 * Passes a click on to the assigned ShopSlot, or else to the onClick callback.
 */
using UnityEngine;

public class ButtonForward : MonoBehaviour {

    public ShopSlot target;
    public System.Action onClick;

    void OnClick()
    {
        // A set target takes precedence, so onClick is then never invoked.
        if(target != null)
        {
            target.OnClick();
        }
        else
        {
            if (onClick != null)
                onClick();
        }
    }
}
