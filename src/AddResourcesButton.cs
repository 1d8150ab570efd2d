/*
 * Opens the resource shop screen when its object gets clicked.
 */
using UnityEngine;

public class AddResourcesButton : MonoBehaviour
{
    void OnClick()
    {
        ScreenController.LoadScreen(NPC.ScreenNames.ResourceShop);
    }
}
