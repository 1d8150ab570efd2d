using System.Collections.Generic;
using Epic.Data.Common.QuestModel;
using Epic.DataCommon.Types;
using UnityEngine;

/// <summary>
/// The quest screen's list: a row for each of the player's quests, its label holding the quest's name
/// and objective; a tap on it shows the quest (QuestListItem).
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
        // The quest the map follows first, then by status (BaseQuest's order); a quest that no NPC
        // gives (the daily bonus) is not listed, as NPCSignController skips it.
        List<BaseQuest> quests = new List<BaseQuest>(AccountState.Quests);
        quests.RemoveAll(quest => quest.Npc == NpcType.None);
        quests.Sort();
        foreach (BaseQuest quest in quests)
        {
            GameObject row = NGUITools.AddChild(grid.gameObject, questItemPrefab);
            row.GetComponentInChildren<UILabel>().text = quest.Name + "\n" + quest.Objective;
            row.GetComponent<QuestListItem>().quest = quest;
        }
        grid.Reposition();
    }
}
