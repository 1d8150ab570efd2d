/*
 * Drives the mail screen, which has a categories list, a per-category message list, a details pane
 * for news and events, and a sender panel for chatting with one contact. Awake and Start subscribe
 * to incoming messages, news/event refreshes, friend-info changes and send responses, and
 * OnDestroy removes all four handlers. A static instance lets CloseSelf and IsVisible act without
 * a reference. selectedId and selectedName, set by ChatWith, are the contact that sending,
 * blocking, the profile link and the history label act on. openedType and openedScreenType record
 * which list is showing, so refreshes rebuild the right view.
 */
using UnityEngine;
using System.Collections.Generic;
using Epic.DataCommon;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;

public class PersonalMessagesUI : Photon.MonoBehaviour
{
	/// <summary>
	/// Category whose list is open, or None on the categories screen; reset in ShowCategories and
	/// OnDestroy, and UpdateLastMessageLabel only touches rows when a message's type matches it.
	/// </summary>
	public static GameMessageType openedType = GameMessageType.None;

    /// <summary>
    /// OnDestroy clears this only if it still points at the object being destroyed, so destroying
    /// an older copy does not clear a newer one.
    /// </summary>
    private static PersonalMessagesUI instance;

    public UIInput messageInput;
    public GameObject messageSenderBlock;
    public GameObject messageHistoryBlock;
    public GameObject messageItemPrefab;
    public GameObject newsItemPrefab;
    public GameObject categoryItemPrefab;
    public UIDraggablePanel scrollView;
    public UIDraggablePanel contentScrollView;
    public UIDraggablePanel detailsScrollView;
    public GameObject itemsBlock;
    public GameObject detailsBlock;
    public EmoticonsLabel detailsText;
    public UILabel detailsTitle;
    public UILabel detailsTime;
    public GameObject backButton;
    public GameObject categoriesBackButton;
    public GameObject noMessagesBlock;
    public UILabel noMessagesLabel;
    public UILabel messagesTitle;
	public UISprite blockFriendSprite;
	public GameObject userButtons;


    /// <summary>
    /// Contact of the open conversation; it stays 0 until ChatWith sets it, and it drives history,
    /// blocking, profile and receiver id.
    /// </summary>
    private long selectedId;
	private string selectedName;

    private enum ScreenType { Categories, Messages, Details }
    private ScreenType openedScreenType;


    /// <summary>
    /// Chat rows only, keyed by contact id, so one row per contact; news and event rows are never
    /// stored here.
    /// </summary>
    private Dictionary<long, MessageItem> items = new Dictionary<long, MessageItem> ();
    /// <summary>
    /// Filled by AddCategory and emptied by ClearItems, so category rows are refreshed only while
    /// the categories screen is built.
    /// </summary>
    private Dictionary<GameMessageType, MessageCategoryItem> categories = new  Dictionary<GameMessageType, MessageCategoryItem>();


    public UILabel sendersLabel;

    MessagesParentScreen parentScreen;

    void Awake()
    {
        instance = this;

        // Starts with the history block visible and the sender block hidden, and the HUD shown.
        ShowSender (false);

        CustomNetwork.onUserMessageEventHandler += OnPersonalMessageReceived;

        MessageService.Instance.newsAndEventsDelegate += UpdateContent;
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
        openedType = GameMessageType.None;

        CustomNetwork.onUserMessageEventHandler -= OnPersonalMessageReceived;

        MessageService.Instance.newsAndEventsDelegate -= UpdateContent;

        FriendsManager.Instance.infoChangedDelegate -= UpdateInfo;

        CustomNetwork.onSendMessageHandler -= OnMessageSend;
    }

	void Start()
	{
		Hero.StopMovement ();

        // When loading does not return true, the list waits for UpdateContent; openedScreenType
        // still holds its default Categories, so that call builds the categories.
        if (MessageService.Instance.LoadNewsAndEvents (true))
            ShowCategories ();

		blockFriendSprite.spriteName = FriendsManager.Instance.GetRelation (selectedId) == Epic.DataCommon.Types.RelationType.Block ? "unlock" : "message_blockfriend_ico";

        FriendsManager.Instance.infoChangedDelegate += UpdateInfo;

        CustomNetwork.onSendMessageHandler += OnMessageSend;
	}

    /// <summary>
    /// Emptying both maps along with the child objects keeps later refreshes from reaching
    /// destroyed rows.
    /// </summary>
    void ClearItems()
    {
        categories.Clear();
        items.Clear();
        AnimationHelper.ClearChildren(itemsBlock.transform);
    }

    /// <summary>
    /// The Details screen has no case, so an open details pane is not replaced by a refresh.
    /// </summary>
    void UpdateContent()
    {
        switch (openedScreenType)
        {
            case ScreenType.Categories:
                ShowCategories();
                break;
            case ScreenType.Messages:
                ShowMessages(openedType);
                break;
        }
    }

    public void ShowCategories()
    {
        messagesTitle.text = Language.Get("Social:Messages.Mail");
        ClearItems();

        noMessagesBlock.SetActive(false);
        ShowDetailsBlock(false);
        // Must come after ShowDetailsBlock(false), which turns this button back on.
        categoriesBackButton.SetActive(false);


        // Positions 0, 1 and 2 place the rows at y 170, 70 and -30.
        AddCategory(GameMessageType.News, 0);
        AddCategory(GameMessageType.Personal, 1);
        AddCategory(GameMessageType.Events, 2);

        openedType = GameMessageType.None;
        openedScreenType = ScreenType.Categories;
        contentScrollView.ResetPosition();
    }

    public void AddCategory(GameMessageType type, int pos)
    {
        GameObject category = UIManager.AddUIObjectScaled(categoryItemPrefab, itemsBlock);
        category.transform.localPosition = new Vector3(0, 170 - pos * 100, 0);
        category.GetComponent<MessageCategoryItem>().Set(this, type);
        categories[type] = category.GetComponent<MessageCategoryItem>();
    }

    public void ShowMessages(GameMessageType type)
    {
        // Key comes from the enum name, e.g. Personal gives "Social:Messages.Personal".
        messagesTitle.text = Language.Get("Social:Messages." + type);
        openedType = type;
        openedScreenType = ScreenType.Messages;
        ClearItems();

        List<BaseMessage> messages = MessageService.Instance.GetLastMessages(type);

        // Sorted before placement, because the index in the loop decides each row's height.
        messages.Sort (BaseMessage.TimestampComparer);

        for (int i = 0; i < messages.Count; i++)
        {
            AddItem(messages[i], i);
        }
        // E.g. Events gives "Social:Messages.NoEvents" and None gives
        // "Social:Messages.NoMessages".
        noMessagesLabel.text = Language.Get("Social:Messages.No" + (type == GameMessageType.None ? "Messages" : type.ToString()));
        noMessagesBlock.SetActive(messages.Count < 1);
        ShowDetailsBlock(false);
        // Opening a category zeroes its new-message count and flags MessageButton to refresh.
        AccountState.LocalSettings.SetNewMessages(type, 0);
        MessageButton.needUpdate = true;
    }

    /// <summary>
    /// Row num is placed at y 170 - 100*num, so num 3 lands at -130. Chat rows are keyed by
    /// ContactId, and a later row for the same contact replaces the earlier entry.
    /// </summary>
    void AddItem(BaseMessage message, int num)
    {
        noMessagesBlock.SetActive(false);

        GameObject item = UIManager.AddUIObjectScaled(message.EventOrNews ? newsItemPrefab : messageItemPrefab, itemsBlock);
        item.transform.localPosition = new Vector3(0, 170 - 100 * num, 0);
        item.GetComponent<MessageItem>().Set(message, this);
        if (!message.EventOrNews)
        {
            MessageItem item2 = item.GetComponent<MessageItem>();
            items[((ChatMessage)message).ContactId] = item2;
            item2.messagesUI = this;
        }
    }

    void OnSubmit()
    {
        SendMessage();
    }

    void ShowSenderBlock()
    {
        ShowSender(true);
    }

    void CurrentContactProfile()
    {
        // When opened from a profile, no second profile is opened; the mail screen closes either
        // way.
        if (parentScreen != MessagesParentScreen.Profile)
        {
            UIManager.Instance.ShowProfile(new object[] { selectedId });
        }
        CloseMessages();
    }

	void UpdateInfo()
	{
		blockFriendSprite.spriteName = FriendsManager.Instance.GetRelation (selectedId) == Epic.DataCommon.Types.RelationType.Block ? "unlock" : "message_blockfriend_ico";
	}

    /// <summary>
    /// Toggles between Block and None; any other relation becomes Block.
    /// </summary>
    void BlockCurrent()
    {
		Epic.DataCommon.Types.RelationType relation = FriendsManager.Instance.GetRelation(selectedId);
		if (relation == Epic.DataCommon.Types.RelationType.Block)
			relation = Epic.DataCommon.Types.RelationType.None;
		else
			relation = Epic.DataCommon.Types.RelationType.Block;
		FriendsManager.Instance.ChangeRelation(selectedId, selectedName, relation);
    }

    /// <summary>
    /// Drops the draft. When opened from the messages list it returns to the history; from any
    /// other parent it closes the whole screen.
    /// </summary>
    void CloseSenderBlock()
    {
        messageInput.text = string.Empty;
        if (parentScreen == MessagesParentScreen.PersonalMessages)
            ShowSender(false);
        else
            CloseMessages();
    }

    public void CloseMessages()
    {
        // Brings back the popups hidden by ChatWith and the HUD hidden by ShowSender before
        // destroying, and OnDestroy then unsubscribes.
        PopUpController.ShowPopUp();
        UIManager.Instance.ShowHud();
        gameObject.SetActive(false);
        Destroy(gameObject);
    }

    void ShowSender(bool show)
    {
        if (show)
        {
            UIManager.Instance.HideHud();
            // The administrator contact gets no input field or user buttons, so its thread is
            // read-only.
            messageInput.gameObject.SetActive(selectedId != ChatMessage.administratorMessageId);
            userButtons.SetActive(selectedId != ChatMessage.administratorMessageId);
        }
        else
        {
            UIManager.Instance.ShowHud();
        }
        messageHistoryBlock.SetActive(!show);
        messageSenderBlock.SetActive(show);
        UpdateLabel();
        UpdateTimeLabels();
    }

    void SendMessage()
    {
        // Empty input is ignored; any other text goes through Autobanning.FilterMessage before it
        // is stored and sent.
        if (messageInput.text.Length <= 0)
            return;
        EffectsManager.instance.PlaySFX("ClickSFX");

        ChatMessage message = new ChatMessage();
        message.text = Autobanning.FilterMessage(messageInput.text);
        message.type = GameMessageType.Personal;
        message.author = Hero.instance.heroView.AccountName;
        message.authorId = Hero.instance.heroView.AccountId;
        message.receiver = selectedName;
        message.receiverId = selectedId;

        SendChatMessage(message);

        messageInput.text = string.Empty;
    }

    /// <summary>
    /// The message is stored and shown before the network send, so it appears in the history
    /// whatever the server answers; a failure only surfaces later in OnMessageSend.
    /// </summary>
    public void SendChatMessage(ChatMessage message)
    {
        NewMessage(message);
        CustomNetwork.SendMessage(message.receiverId, message.text);
    }

    void OnMessageSend(OperationResponse response)
    {
        // Return code 32716 shows the blocked alert and adds a local system message, forced so the
        // open history refreshes whatever contact id that message carries. Any other non-zero code
        // is only logged.
        if (response.ReturnCode == 32716)
        {
            AlertManager.ShowAlert(Language.Get("Social:Messages.UserBlocked.Title"), Language.GetFormatted("Social:Messages.UserBlocked.Message", new object[] { selectedName }));
            ChatMessage systemMessage = ChatMessage.CreateSystemMessage(Language.GetFormatted("Social:Messages.MessageBlocked", new object[] { selectedName }), string.Empty, GameMessageType.Personal);
            NewMessage(systemMessage, true);
        }
        else if (response.ReturnCode != 0)
        {
            Log.i("Message send error: " + response.DebugMessage + "; code = " + response.ReturnCode);
        }
    }

    void OnPersonalMessageReceived(EventData eventData)
    {
        // Only refreshes the UI; this handler does not add the message to MessageService.
        ChatMessage receivedMessage = ChatMessage.CreateIncomingWithEventData(eventData);
        UpdateLabels(receivedMessage);
    }

    void NewMessage(ChatMessage message, bool needForceUpdate = false)
    {
        // Stored under selectedId, the open conversation.
        MessageService.Instance.AddMessage(message, selectedId);
        UpdateLabels(message, needForceUpdate);
    }

    void UpdateLabels(ChatMessage message, bool forceUpdate = false)
    {
        MessageCategoryItem categoryItem;
        // The category row refreshes only if the categories screen is currently built.
        if (categories.TryGetValue(message.type, out categoryItem))
            categoryItem.UpdateItem();

        if (message.ContactId == selectedId || forceUpdate)
        {
            UpdateLabel();
            // The scroll view may be inactive while the sender block is hidden, so it is reset
            // only when active.
            if (scrollView != null && scrollView.gameObject.activeInHierarchy)
            {
                scrollView.ResetPosition();
            }
        }
        UpdateLastMessageLabel(message);
    }

    void UpdateLastMessageLabel(ChatMessage message)
    {
        // Local system messages never create or change rows.
        if (message.IsLocalSystemMessage)
            return;

        MessageItem localItem;
        // A contact with no row gets one at the bottom, but only while its category's list is open.
        if (!items.TryGetValue(message.ContactId, out localItem) && openedType == message.type)
        {
            // Appended at index items.Count, e.g. with two contact rows the new one goes to y -30.
            AddItem(message, items.Values.Count);
        }
        if (openedType == message.type)
        {
            // Refreshes the contact's row so it shows this latest message.
            items[message.ContactId].Set(message, this);
        }
    }

    public void UpdateTimeLabels()
    {
        foreach (MessageItem item in items.Values)
        {
            item.UpdateTimeLabel();
        }
    }

    public void UpdateLabel()
    {
        sendersLabel.text = string.Empty;
        List<ChatMessage> messages = MessageService.Instance.GetContactMessages(selectedId);

        for (int i = 0; i < messages.Count; i++)
        {
            // Lines are joined with "\n" and no trailing newline; local system messages pass false
            // to ColoredText.
            sendersLabel.text += messages[i].ColoredText(!messages[i].IsLocalSystemMessage) + (i == messages.Count - 1 ? string.Empty : "\n");
        }
    }

    public void ChatWith(long contactId, string contactName, MessagesParentScreen screen = MessagesParentScreen.PersonalMessages)
    {
        // Set before ShowSender, so the administrator check and the history use the new contact;
        // parentScreen later decides what closing the sender does.
        selectedId = contactId;
        selectedName = contactName;
        PopUpController.HidePopUp();
        ShowSender(true);
        parentScreen = screen;
    }

    public void ShowDetails(BaseMessage message)
    {
        ShowDetailsBlock(true);
        openedScreenType = ScreenType.Details;
        // Events read Text and Subject from EventMessage and News uses the base fields; any other
        // type leaves the previous title and text.
        if (message.type == GameMessageType.Events)
        {
            detailsText.text = ((EventMessage)message).Text;
            detailsTitle.text = ((EventMessage)message).Subject;
        }
        else if (message.type == GameMessageType.News)
        {
            detailsText.text = message.text;
            detailsTitle.text = message.subject;
            if (((NewsMessage)message).IsDefault)
            {
				// Opening the default news item records that the welcome news was shown.
				AccountState.Progress.WelcomeNewShowed = true;
            }
        }



        detailsTime.text = message.TimeAgoText();
        detailsScrollView.ResetPosition();
    }

    public void HideDetails()
    {
        ShowDetailsBlock(false);
        // Going back to the Messages state lets UpdateContent rebuild the list again.
        openedScreenType = ScreenType.Messages;
    }

    void ShowDetailsBlock(bool show)
    {
        // List and details are exclusive, with backButton shown alongside details and
        // categoriesBackButton alongside the list.
        itemsBlock.SetActive(!show);
        detailsBlock.SetActive(show);
        backButton.SetActive(show);
        categoriesBackButton.SetActive(!show);
    }

    public static bool CloseSelf()
    {
        // Returns false when no instance exists, and true once it has handled closing. With the
        // sender open only that panel closes, which may go back to the history.
        if (!IsVisible())
            return false;

        if (instance.messageSenderBlock.activeSelf) instance.CloseSenderBlock();
        else instance.CloseMessages();
		return true;
    }

    public static bool IsVisible()
    {
        return instance != null;
    }
}
