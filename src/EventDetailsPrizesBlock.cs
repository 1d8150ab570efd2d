/*
 * Adds one prize row for each bound in GameEventHelper.Intervals, plus one more row for places
 * beyond the last bound. It then sets a comment text keyed by event type.
 */
using UnityEngine;

public class EventDetailsPrizesBlock : MonoBehaviour
{
    public UIGrid listContents;
    public GameObject itemPrefab;
    public UILabel commentLabel;

    public void SetData(GameEventResponseData eventData)
    {
        // Runs Length + 1 times. For example, 3 bounds give 4 rows, and index 3 is the open-ended
        // row that EventPrizeItem handles.
        for (var i = 0; i < Epic.DataCommon.Helpers.GameEventHelpers.GameEventHelper.Intervals.Length + 1; ++i)
        {
            GameObject itemObj = NGUITools.AddChild(listContents.gameObject, itemPrefab);
            EventPrizeItem itemBlock = itemObj.GetComponentInChildren<EventPrizeItem>();
            itemBlock.SetData(eventData.GameEventType, i);
        }
        listContents.Reposition();

        commentLabel.text = Language.Get("Screens:Events.Details.PrizeBlock.Comment." + eventData.GameEventType);
    }
}
