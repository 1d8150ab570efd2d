/*
 * When its checkbox becomes checked, tells the party screen to show this button's tab.
 */
using UnityEngine;

public class TavernRadioButton : MonoBehaviour
{
    #region methods

    private void OnActivate(bool isChecked)
    {
        if (isChecked)
        {
            screen.Filter(type);
        }
    }

    #endregion

    #region members

    public Mercenaries type; //like direct sorting type
    public PartyScreen screen;

    #endregion
}
