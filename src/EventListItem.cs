/*
 * One row of the events list. It shows the title, a time label that Update refreshes periodically,
 * and a button that reads Rewards or Details and opens the details screen. When the data is not
 * cached, SetData also copies the server's reward-received flag into the locally stored set.
 */
using System;
using UnityEngine;

public class EventListItem : MonoBehaviour
{
    public UILabel titleLabel;
    public UILabel timeLabel;
    public UISprite buttonBG;
    public UILabel buttonLabel;

    private GameEventResponseData eventData;
    private bool eventStarted;
    private bool eventEnded;
    /// <summary>
    /// Time of the last label refresh, compared against in Update.
    /// </summary>
    private DateTime lastLabelUpdate;
    /// <summary>
    /// The row's position in the list, used to stagger label refreshes.
    /// </summary>
    private int index;

    public void SetData(GameEventResponseData eventData, int index, bool isCached)
    {
        this.eventData = eventData;
        eventStarted = true;
        eventEnded = eventData.IsEnded;
        this.index = index;

        titleLabel.text = eventData.Title;

        UpdateTimeLabel();

        bool relatedDataExists = eventData.Data != null && eventData.Data.CurrentIsRewarded.HasValue;
        bool currentUserIsInRatings = relatedDataExists;
        // Fresh server data overwrites the stored flag; cached data leaves the stored value as it
        // is.
        if (relatedDataExists && !isCached)
            EventsListController.SetRewardReceived(eventData.Id, (bool)eventData.Data.CurrentIsRewarded);
        bool rewardReceived = EventsListController.IsRewardReceived(eventData.Id);

        // The Rewards button appears only when the event has ended, the level requirement is met,
        // the user has rating data and the reward is not yet recorded as received.
        bool raward = eventEnded && eventData.IsCurrentUserMetLevelRequirements() && currentUserIsInRatings && !rewardReceived;
        if (raward)
        {
            buttonBG.spriteName = "blue_btn";
            buttonLabel.text = Language.Get("General.Rewards");
        }
        else
        {
            buttonBG.spriteName = "red_btn";
            buttonLabel.text = Language.Get("General.Details");
        }
    }

    private void UpdateTimeLabel()
    {
        int time = 0;
        if (!eventStarted)
        {
            time = eventData.Created;
            if (time < Epic.DataCommon.Helpers.Util.Now)
                time = Epic.DataCommon.Helpers.Util.Now;
        }
        else
        {
            // While the event has not ended, a finish time already in the past is raised to
            // Util.Now before formatting.
            time = eventData.Finished;
            if (!eventEnded && time < Epic.DataCommon.Helpers.Util.Now)
                time = Epic.DataCommon.Helpers.Util.Now;
        }
        // The time is wrapped in an NGUI color tag pair, "[RRGGBB]" ... "[-]".
        string timeColored = "[FBBC47]" + TimeHelper.GetTimeFormatted(time, TimeIntervals.Hour, false, " ") + "[-]";

        if (!eventStarted)
            timeLabel.text = Language.GetFormatted("Screens:Events.List.StartsIn", timeColored);
        else
        {
            if (eventEnded)
                timeLabel.text = "[FB4D38]" + Language.GetFormatted("Screens:Events.List.Finished", timeColored) + "[-]";
            else
                timeLabel.text = Language.GetFormatted("Screens:Events.List.TimeLeft", timeColored);
        }

        lastLabelUpdate = DateTime.UtcNow;
    }

    private void Update()
    {
        if (eventData == null)
            return;

        const float VISIBLE_LENGTH = 10;
        const float GAP_MULTIPLIER = 0.1f;
        // Each row refreshes after 10 seconds plus 0.1 seconds per index; for example, row 20
        // waits 12 seconds. This spreads the rows' refreshes over different frames.
        if (new TimeSpan(DateTime.UtcNow.Ticks - lastLabelUpdate.Ticks).TotalSeconds > VISIBLE_LENGTH + GAP_MULTIPLIER * index)
        {
            UpdateTimeLabel();
        }
    }

    private void OnButtonClick()
    {
        ScreenController.LoadScreen(NPC.ScreenNames.EventDetails, eventData);
    }
}
