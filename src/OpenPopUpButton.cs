/*
 * Opens the popup chosen in popupType through PopUpController when clicked.
 */
using UnityEngine;

public class OpenPopUpButton : MonoBehaviour
{
    public Popups popupType;

    public void OnClick()
    {
        PopUpController.OpenPopUp(popupType);
    }
}
