/*
 * Fills the event info block with start and finish times, objective text and required level, then
 * repositions its grid.
 */
using UnityEngine;

public class EventDetailsInfoBlock : MonoBehaviour
{
    public UIGrid grid;
    public UILabel startTitleLabel;
    public UILabel startLabel;
    public UILabel leftTitleLabel;
    public UILabel leftLabel;
    public UILabel objectiveLabel;
    public UILabel levelLabel;

    public void SetData(GameEventResponseData eventData)
    {
        bool eventStarted = false;
        startTitleLabel.text = Language.Get("Screens:Events.Details.InfoBlock." + (eventStarted ? "StartsIn" : "Started"));
        startLabel.text = TimeHelper.GetTimeFormatted(eventData.Created, TimeIntervals.Hour, true, " ");
        
        if (!eventStarted)
            leftLabel.text = TimeHelper.GetTimeFormatted(eventData.Finished, TimeIntervals.Hour, false, " ");

        leftTitleLabel.gameObject.SetActive(!eventStarted);
        leftLabel.gameObject.SetActive(!eventStarted);

        objectiveLabel.text = eventData.GameEventType.GetObjective();
        // The required level shown here comes from the event-type helper and not from
        // eventData.RequiredLevel.
        levelLabel.text = Epic.DataCommon.Helpers.GameEventHelpers.HelperLibrary.GetInstance(eventData.GameEventType).RequiredLevel.ToString();

        grid.Reposition();
    }
}
