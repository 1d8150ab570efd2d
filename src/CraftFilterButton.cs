using UnityEngine;

/// <summary>
/// A tab of the weaponsmith's list (CraftSelectScreen): checked, it lists its kind of items, the weapons or
/// the armours.
/// </summary>
public class CraftFilterButton : MonoBehaviour
{
    public CraftSelectScreen screen;
    public CraftSelectScreen.ItemType type;

    /// <summary>
    /// OnActivate also fires on uncheck; only the tab that became checked applies its kind.
    /// </summary>
    void OnActivate(bool isChecked)
    {
        if (isChecked)
        {
            screen.SetItemsType(type);
        }
    }
}
