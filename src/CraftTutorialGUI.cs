/*
 * Keeps at most one tutorial highlight area visible at a time. Awake maps each enum value to its
 * inspector-assigned object and hides them all. ShowArea swaps the visible area, and Hide clears
 * it; both track the visible area in one shared field.
 */
using UnityEngine;
using System.Collections.Generic;

public class CraftTutorialGUI : MonoBehaviour
{
    public GameObject npcButtonArea;
    public GameObject craftArmorTabArea;
    public GameObject craftFirstItemArea;
    public GameObject craftGemSelectButtonArea;
    public GameObject craftUpgradeButtonArea;
    public GameObject gemFirstItemArea;
    public GameObject closeScreenArea;
    /// <summary>
    /// Null when nothing is shown, so Hide and the private ShowArea know whether anything needs
    /// deactivating.
    /// </summary>
    GameObject currentShownArea;

    Dictionary<AreaType, GameObject> areasCollection = new Dictionary<AreaType, GameObject>();

    public enum AreaType
    {
        NPCButton,
        CraftArmorTab,
        CraftFirstItem,
        CraftGemSelectButton,
        CraftUpgradeButton,
        GemFirstItem,
        CloseScreen
    }

    void Awake()
    {
        areasCollection[AreaType.NPCButton] = npcButtonArea;
        areasCollection[AreaType.CraftArmorTab] = craftArmorTabArea;
        areasCollection[AreaType.CraftFirstItem] = craftFirstItemArea;
        areasCollection[AreaType.CraftGemSelectButton] = craftGemSelectButtonArea;
        areasCollection[AreaType.CraftUpgradeButton] = craftUpgradeButtonArea;
        areasCollection[AreaType.GemFirstItem] = gemFirstItemArea;
        areasCollection[AreaType.CloseScreen] = closeScreenArea;

        foreach (GameObject go in areasCollection.Values)
        {
            // Every area field must be assigned, or this call fails on the null entry.
            go.SetActive(false);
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
            currentShownArea = null;
        }
    }

    void ShowArea(GameObject go)
    {
        if (currentShownArea != null)
        {
            currentShownArea.SetActive(false);
        }

        // Showing the area that is already visible just deactivates and then reactivates it.
        currentShownArea = go;
        currentShownArea.SetActive(true);
    }
}
