/*
 * Highlights one tutorial target area at a time on the home screen. Awake maps each AreaType to
 * its scene object and hides them all. ShowArea then activates the requested area after hiding
 * whichever one was shown before, and Hide turns the current one off. currentShownArea is the only
 * state these calls share, so at most one area shown through them is visible.
 */
using UnityEngine;
using System.Collections.Generic;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;

public class HomeTutorialGUI : MonoBehaviour
{
    public enum AreaType
    {
        NPCButton,
        InventoryFirstItem,
        ShopSecondItem,
        ShopThirdItem,
        ShopPotionsTab,
        ShopScrollsTab,
        InventoryScrollsTab,
        CloseScreen
    }

    public GameObject npcButtonArea;
    public GameObject inventoryFirstItemArea;
    public GameObject shopSecondItemArea;
    public GameObject shopThirdItemArea;
    public GameObject shopPotionsTabArea;
    public GameObject shopScrollsTabArea;
    public GameObject inventoryScrollsTabArea;
    public GameObject closeScreenArea;

    GameObject currentShownArea;

    /// <summary>
    /// Filled once in Awake; the public ShowArea looks types up here, so it relies on Awake having
    /// run.
    /// </summary>
    Dictionary<AreaType, GameObject> areasCollection = new Dictionary<AreaType, GameObject>();

    private void Awake()
    {
        areasCollection[AreaType.NPCButton] = npcButtonArea;
        areasCollection[AreaType.InventoryFirstItem] = inventoryFirstItemArea;
        areasCollection[AreaType.ShopSecondItem] = shopSecondItemArea;
        areasCollection[AreaType.ShopThirdItem] = shopThirdItemArea;
        areasCollection[AreaType.ShopPotionsTab] = shopPotionsTabArea;
        areasCollection[AreaType.ShopScrollsTab] = shopScrollsTabArea;
        areasCollection[AreaType.InventoryScrollsTab] = inventoryScrollsTabArea;
        areasCollection[AreaType.CloseScreen] = closeScreenArea;

        foreach (var area in areasCollection.Values)
        {
            area.SetActive(false);
        }
    }

    public void ShowArea(AreaType type)
    {
        ShowArea(areasCollection[type]);
    }

    public void Hide()
    {
        if (currentShownArea != null)
        {
            currentShownArea.SetActive(false);
            // Clearing the reference makes a second Hide do nothing.
            currentShownArea = null;
        }
    }

    private void ShowArea(GameObject go)
    {
        // Showing the area that is already shown deactivates and then reactivates it, so it stays
        // visible.
        if (currentShownArea != null)
        {
            currentShownArea.SetActive(false);
        }

        currentShownArea = go;
        currentShownArea.SetActive(true);
    }
}
