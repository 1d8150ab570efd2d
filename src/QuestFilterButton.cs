/*
 * When toggled on, waits for the next fixed update in a coroutine and then asks the linked quest
 * list to filter by SlotType.None.
 */
using System.Collections;
using Epic.DataCommon.Types;
using UnityEngine;

public class QuestFilterButton : MonoBehaviour
{
    public QuestList container;

    private void OnActivate(bool isChecked)
    {
        if (isChecked)
        {
            StartCoroutine(DoFilter());
        }
    }

    private IEnumerator DoFilter()
    {    
        yield return new WaitForFixedUpdate();
        this.container.Filter(SlotType.None);
    }
}
