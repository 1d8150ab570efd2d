/*
 * Element tab of the gem list. When its checkbox turns on, the list is filtered to the tab's
 * element after the next fixed update.
 */
using UnityEngine;
using System.Collections;
using Epic.DataCommon.Types;

public class GemFilterButton : MonoBehaviour
{

    public GemList gemList;
    public Element type;
    public UICheckbox checkbox;

    public void SetChecked(bool value)
    {
        if (checkbox == null)
            checkbox = gameObject.GetComponent<UICheckbox>();
        checkbox.startsChecked = value;
        checkbox.isChecked = value;
    }

    void OnActivate(bool isChecked)
    {
        // Unchecking does nothing; only the newly checked tab filters.
        if (isChecked)
            StartCoroutine(DoFilter());
    }
    IEnumerator DoFilter()
    {
        yield return new WaitForFixedUpdate();
        gemList.Filter(type);
    }
}
