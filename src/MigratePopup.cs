/*
 * Closes the current popup first, then runs the optional onEvent callback.
 */
using System;
using UnityEngine;

public class MigratePopup : MonoBehaviour
{
    public Action onEvent;

    public void OnClick()
    {
        PopUpController.ClosePopUp(false);
        if (onEvent != null)
            onEvent();
    }
}
