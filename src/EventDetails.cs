/*
 * Shows the details of one game event, which is passed as the first Open parameter. Open hides the
 * content, shows a loading alert and requests the event's rating list, and SetValues then fills
 * the info, prizes and standings blocks from the reply. When the event has ended and the current
 * user is in the ratings, a reward button requests the reward. Both success and an
 * already-received reply mark the event as rewarded in EventsListController, but only success
 * shows the rewards popup. Whether the close button and Escape are available depends on whether a
 * parent popup is set to return to.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventDetails : UIScreen
{
    public GameObject scrollableContainer;
    public UITable listContents;
    public EventDetailsInfoBlock infoBlock;
    public UILabel infoLabel;
    public GameObject rewardButton;
    public EventDetailsPrizesBlock prizesBlock;
    public UILabel standingTitleLabel;
    public EventStandingTable standingTable;
    public UILabel titleLabel;
    public UIButton closeButton;
    public Popups parentPopup;

    private GameEventResponseData eventData;
    private GameEventInfoResponseData currentUserEventData;

    protected virtual void OnEnable()
    {
        UpdateEscapePermission();
    }

    /// <summary>
    /// Escape is allowed only while the close button is active, so keyboard closing matches button
    /// closing.
    /// </summary>
    protected void UpdateEscapePermission()
    {
        InputManager.PopupAllowEscape = closeButton.gameObject.activeSelf;
    }

    /// <summary>
    /// Removes this screen from the static network events so that no callback reaches it after it
    /// is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        CustomNetwork.onGameEventInfoListHandler -= GameEventInfoListHandler;
        CustomNetwork.onGameEventRewardHandler -= OnRewardResponse;
    }

    public override void Open(object[] param)
    {
        eventData = (GameEventResponseData)param[0];

        title = Language.Get("General:General.Details");
        titleLabel.text = eventData.Title;

        closeButton.gameObject.SetActive(parentPopup != Popups.None);
        UpdateEscapePermission();

        // Passing null hides the scrollable content until the rating list arrives.
        SetValues(null);

        AlertManager.ShowLoadingAlert(null);
        CustomNetwork.onGameEventInfoListHandler += GameEventInfoListHandler;
        CustomNetwork.RequestGameEventInfoList(eventData.Id);
    }

    /// <summary>
    /// This subscription is removed only in OnDestroy.
    /// </summary>
    private void GameEventInfoListHandler(ExitGames.Client.Photon.OperationResponse response)
    {
        AlertManager.HideAlert();
        List<GameEventInfoResponseData> list = GameEventInfoResponseData.DeserializeMany(response.Parameters[195]);
        foreach (GameEventInfoResponseData data in list)
            Log.i(data.ToString());
        SetValues(list);
    }

    private void SetValues(List<GameEventInfoResponseData> eventUserDatas)
    {
        // Cleared first so that an entry left from an earlier call cannot be used by GetReward.
        currentUserEventData = null;

        bool hasEvents = eventUserDatas != null;
        scrollableContainer.SetActive(hasEvents);
        if (!hasEvents)
            return;

        bool eventEnded = eventData.IsEnded;

        bool currentUserIsInRatings = false;
        // The user's own entry is searched only when the event has ended and the level requirement
        // is met. Otherwise currentUserEventData stays null and the reward button stays hidden.
        if (eventEnded && eventData.IsCurrentUserMetLevelRequirements())
        {
            foreach (GameEventInfoResponseData userData in eventUserDatas)
                if (userData.UserId == AccountState.Id)
                {
                    currentUserEventData = userData;
                    currentUserIsInRatings = true;
                    break;
                }
        }

        bool rewardReceived = currentUserIsInRatings && EventsListController.IsRewardReceived(eventData.Id);

        // Info text: for an ended event it is RewardReceived, RewardNotReceived or
        // NotParticipated. For a running event it shows the required level when the user does not
        // meet it, and otherwise the label is hidden.
        if (eventEnded)
        {
            infoLabel.gameObject.SetActive(true);
            string keyPostfix = "";
            if (currentUserIsInRatings)
                keyPostfix = rewardReceived ? "RewardReceived" : "RewardNotReceived";
            else
                keyPostfix = "NotParticipated";
            infoLabel.text = Language.Get("Events.Details.Comment." + keyPostfix, "Screens");
        }
        else if (!eventData.IsCurrentUserMetLevelRequirements())
        {
            infoLabel.gameObject.SetActive(true);
            infoLabel.text = Language.GetFormatted("Screens:Events.Details.Comment.Level", eventData.RequiredLevel);
        }
        else
            infoLabel.gameObject.SetActive(false);

        infoBlock.gameObject.SetActive(!eventEnded);
        if (!eventEnded)
            infoBlock.SetData(eventData);

        rewardButton.SetActive(currentUserIsInRatings && !rewardReceived);
        
        prizesBlock.SetData(eventData);

        standingTitleLabel.text = Language.Get("Events.Details.Standing.Title." + (eventEnded ? "final" : "current"), "Screens");
        standingTable.SetData(eventData, eventUserDatas, eventEnded);

        // Repositions the outer table after every child block has been filled.
        listContents.Reposition();
    }

    private void GetReward()
    {
        AlertManager.ShowLoadingAlert(null);
        // Removing the handler before adding it keeps exactly one subscription, even when the
        // button is pressed several times.
        CustomNetwork.onGameEventRewardHandler -= OnRewardResponse;
        CustomNetwork.onGameEventRewardHandler += OnRewardResponse;
        CustomNetwork.RequestGameEventReward(currentUserEventData.GameEventId);
    }

    private void OnRewardResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Log.i("Reward responce code: " + response.ReturnCode + ", params: " + ((Dictionary<byte,object>)response.Parameters).ToStringFull());
        AlertManager.HideAlert();
        // Return code 32737 shows the already-received alert. Dismissing that alert marks the
        // reward as received without showing the popup. Any other non-zero code goes to the
        // generic connection error message.
        if (response.ReturnCode != 0)
        {
            if (response.ReturnCode == 32737)
            {
                string baseKey = "Screens:Events.Reward.AlreadyReceived";
                AlertManager.ShowAlert(Language.Get(baseKey + ".Title"), Language.Get(baseKey + ".Text"), OnAlreadyReceivedAlert);
            }
            else
                ConnectSession.ShowConnectErrorMessage(response.ReturnCode);
            return;
        }
        OnRewardConfirmation(true);
    }

    private void OnAlreadyReceivedAlert()
    {
        OnRewardConfirmation(false);
    }

    /// <summary>
    /// Updates the stored flag, the info text and the button directly, without reloading the rating
    /// list.
    /// </summary>
    private void OnRewardConfirmation(bool showRewards)
    {
        EventsListController.SetRewardReceived(eventData.Id, true);
        infoLabel.text = Language.Get("Events.Details.Comment.RewardReceived", "Screens");
        rewardButton.SetActive(false);
        if (showRewards)
            ShowRewardsPopup();
    }

    /// <summary>
    /// The reward is recomputed on the client from position and event value through the event-type
    /// helper. The board reward is appended as one extra item after the fund items.
    /// </summary>
    private void ShowRewardsPopup()
    {
        int position = currentUserEventData.Position;
        int eventValue = currentUserEventData.EventValue;
        Epic.DataCommon.Types.GameEventType eventType = eventData.GameEventType;

        Epic.DataCommon.Types.Funds reward;
        int boardReward;
        Epic.DataCommon.Helpers.GameEventHelpers.HelperLibrary.GetInstance(eventType).Reward(position, eventValue, out reward, out boardReward);
        Statistics.AddFundsReceiveEvent(RewardSource.Events, (byte)eventData.GameEventType, reward);

        List<InvGameItem> rewards = (List<InvGameItem>)InvGameItem.CreateItems(reward);
        rewards.Add(InvGameItem.Create(-6000, boardReward));

        AlertManager.ShowItemsAlert(rewards as IEnumerable<InvGameItem>,
            AlertManager.HideAlert,
            Language.Get("Events.Reward.Title", "Screens"),
            Language.Get("Events.Reward.Rewards", "Screens"),
            EnumExtensions.GetRewardDescription(eventType, position, eventValue),
            OnClickSound.SoundType.Click);
    }

    /// <summary>
    /// After closing, the parent popup is reopened when one is set.
    /// </summary>
    private void OnCloseClick()
    {
        PopUpController.ClosePopUp(false);
        if (parentPopup != Popups.None)
            PopUpController.OpenPopUp(parentPopup, false, "GUI", true);
    }
}
