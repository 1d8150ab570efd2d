using Epic.Data.Common.QuestModel;
using UnityEngine;

/// <summary>
/// A row of the quest screen's list: a tap shows its quest on the screen.
/// </summary>
public class QuestListItem : MonoBehaviour
{
    [HideInInspector]
    public BaseQuest quest;

    private void OnClick()
    {
        NGUITools.FindInParents<QuestScreen>(gameObject).Show(quest);
    }
}
