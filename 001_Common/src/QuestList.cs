using Epic.Data.Common.QuestModel;
using Epic.DataCommon.Types;
using UnityEngine;

/// <summary>
/// The quest screen's list: a row for each of the player's quests (the server's, then the local ones),
/// its label holding the quest's name and objective.
/// </summary>
public class QuestList : MonoBehaviour
{
    public UIGrid grid;
    public GameObject questItemPrefab;

    /// <summary>
    /// Quests are not of a kind of item: every filter (QuestFilterButton sends None) lists them all.
    /// </summary>
    public void Filter(SlotType type)
    {
        foreach (Transform row in grid.transform)
        {
            Destroy(row.gameObject);
        }
        foreach (BaseQuest quest in AccountState.Quests)
        {
            GameObject row = NGUITools.AddChild(grid.gameObject, questItemPrefab);
            row.GetComponentInChildren<UILabel>().text = quest.Name + "\n" + quest.Objective;
        }
        grid.Reposition();
    }
}
