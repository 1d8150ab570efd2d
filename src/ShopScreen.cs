/*
 * Opening with an int parameter checks that tab's checkbox, and restoring the screen reloads the
 * current shop tab.
 */
using UnityEngine;
using System.Collections;

public class ShopScreen : UIScreen
{
    public Shop shopContent;
    public UICheckbox[] checkboxes;

    public override void Open(object[] param)
    {
        if (param != null && param.Length > 0)
        {
            int index = (int)param[0];
            checkboxes[index].isChecked = true;
        }
    }

    public override void ScreenRestored()
    {
        shopContent.ReloadCurrent();
    }

    /// <summary>
    /// Waits for the end of the frame and the next fixed update before checking the tab, and does
    /// nothing when there are no checkboxes.
    /// </summary>
    IEnumerator DoFilter(int tabIndex)
    {
        if(checkboxes.Length > 0)
        {
            yield return new WaitForEndOfFrame();
            yield return new WaitForFixedUpdate();
            checkboxes[tabIndex].isChecked = true;
        }
    }
}
