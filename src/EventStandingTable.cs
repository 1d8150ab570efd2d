/*
 * Fills the standings table with one row per rating entry and inserts a separator wherever
 * positions are not consecutive. When there are no entries, it shows an empty-rating comment
 * instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventStandingTable : MonoBehaviour
{
    public UILabel commentLabel;
    public UITable listContents;
    public GameObject itemPrefab;
    public GameObject separatorPrefab;

    public void SetData(GameEventResponseData eventData, List<GameEventInfoResponseData> eventUserDatas, bool eventEnded)
    {
        bool ratingIsEmpty = eventUserDatas.Count == 0;
        commentLabel.gameObject.SetActive(ratingIsEmpty);
        if (ratingIsEmpty)
            commentLabel.text = Language.Get("Events.Details.Standing.Empty." + (eventEnded ? "final" : "current"), "Screens");

        int index = 0;
        int previousPlace = 0;
        foreach (GameEventInfoResponseData userData in eventUserDatas)
        {
            // Each name is the zero-padded index plus "a" for a separator or "b" for a row, so
            // sorting by name keeps each separator just before its row; for example, index 7 gives
            // "007a" and "007b".
            string indexSpaced = string.Format("{0:D3}", index++);
            // A separator appears wherever a position is not the previous one plus 1. For example,
            // positions 1, 2, 3, 10 get a separator before 10, and a list that does not start at
            // position 1 starts with a separator.
            if (previousPlace + 1 != userData.Position)
                NGUITools.AddChild(listContents.gameObject, separatorPrefab).name = indexSpaced + "a";
            previousPlace = userData.Position;
            GameObject itemObj = NGUITools.AddChild(listContents.gameObject, itemPrefab);
            itemObj.name = indexSpaced + "b";
            EventStandingItem itemBlock = itemObj.GetComponentInChildren<EventStandingItem>();
            itemBlock.SetData(eventData, userData);
        }

        listContents.Reposition();
    }
}
