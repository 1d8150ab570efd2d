/*
 * Shows the event list from MessageService. It also keeps a static set of event ids whose rewards
 * were received, stored per account through Keys as a comma-joined string. The set is loaded in
 * Awake and saved in OnDestroy, and other screens read and change it through IsRewardReceived and
 * SetRewardReceived. Each time an event list is handled, ids that are not in that list are dropped
 * from the set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class EventsListController : UIScreen
{
    /// <summary>
    /// The key is formatted with the account id, so each account keeps its own list.
    /// </summary>
    private const string REWARDED_EVENTS_KEY = "Events.{0}.RewardedEvents";
    private const string REWARDED_EVENTS_SEPARATOR = ",";

    public UIGrid listContents;
    public UIDraggablePanel dragPanel;
    public GameObject itemPrefab;

    private static HashSet<long> rewardedEvents = new HashSet<long>();
    /// <summary>
    /// Static, so the first list handled while this field is false is treated as not cached, and
    /// the rows copy reward flags from the server data.
    /// </summary>
    private static bool loadedEventsOnce = false;

    private void Awake()
    {
        LoadRewardedList();

        MessageService.Instance.newsAndEventsDelegate += NewsAndEventsUpdated;
    }

    private void OnDestroy()
    {
        MessageService.Instance.newsAndEventsDelegate -= NewsAndEventsUpdated;

        SaveRewardedList();
    }

    public override void Open(object[] param)
    {
        // The current events are shown here only when LoadNewsAndEvents returns true; otherwise
        // the list is built when newsAndEventsDelegate fires.
        if (MessageService.Instance.LoadNewsAndEvents(true))
            GameEventListHandler(MessageService.Instance.Events, true);
    }

    public override void ScreenRestored()
    {
        if (MessageService.Instance.IsEventsLoaded)
            UpdateList(MessageService.Instance.Events, true, false);
    }

    private void NewsAndEventsUpdated()
    {
        GameEventListHandler(MessageService.Instance.Events, false);
    }

    private void GameEventListHandler(List<GameEventResponseData> eventsList, bool isCached)
    {
        if (!loadedEventsOnce)
        {
            loadedEventsOnce = true;
            isCached = false;
        }
        UpdateList(eventsList, isCached, true);
        DeleteUnusedRewardedEvents(eventsList);
    }

    private void UpdateList(List<GameEventResponseData> eventsList, bool isCached, bool resetPosition)
    {
        AnimationHelper.ClearChildren(listContents.transform);
        if (resetPosition)
            dragPanel.ResetPosition();

        int index = 0;
        foreach (GameEventResponseData eventData in eventsList)
        {
            GameObject itemObj = NGUITools.AddChild(listContents.gameObject, itemPrefab);
            EventListItem itemBlock = itemObj.GetComponentInChildren<EventListItem>();
            itemBlock.SetData(eventData, index++, isCached);
        }

        listContents.Reposition();

        if (resetPosition)
            dragPanel.ResetPosition();
    }

    private static void LoadRewardedList()
    {
        rewardedEvents.Clear();
        string list = Keys.GetString(string.Format(REWARDED_EVENTS_KEY, AccountState.Id), string.Empty);
        // RemoveEmptyEntries makes an empty stored string give an empty set; long.Parse throws on
        // any entry that is not a number.
        string[] ids = list.Split(REWARDED_EVENTS_SEPARATOR.ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        foreach (string strValue in ids)
        {
            long longValue = long.Parse(strValue);
            rewardedEvents.Add(longValue);
        }
    }

    private static void SaveRewardedList()
    {
        List<string> idsList = new List<string>();
        foreach (long id in rewardedEvents)
            idsList.Add(id.ToString());
        Keys.SetString(string.Format(REWARDED_EVENTS_KEY, AccountState.Id), string.Join(REWARDED_EVENTS_SEPARATOR, idsList.ToArray()));
    }

    public static bool IsRewardReceived(long eventId)
    {
        return rewardedEvents.Contains(eventId);
    }

    public static void SetRewardReceived(long eventId, bool received)
    {
        // Does nothing when the flag already has the requested value.
        if (IsRewardReceived(eventId) == received)
            return;
        if (received)
            rewardedEvents.Add(eventId);
        else
            rewardedEvents.Remove(eventId);
    }

    /// <summary>
    /// Keeps only the ids that appear in the given list. For example, the set {5, 8} with list ids
    /// {8, 9} becomes {8}.
    /// </summary>
    private static void DeleteUnusedRewardedEvents(List<GameEventResponseData> eventsList)
    {
        HashSet<long> resultSet = new HashSet<long>();

        foreach (long id in rewardedEvents)
            foreach (GameEventResponseData data in eventsList)
                if (id == data.Id)
                {
                    resultSet.Add(id);
                    break;
                }

        rewardedEvents = resultSet;
    }
}
