/*
 * Closes the current popup on click, passing false to ClosePopUp.
 */
using UnityEngine;

public class ClosePopup : MonoBehaviour
{
    public void OnClick()
    {
        PopUpController.ClosePopUp(false);
    }
}
