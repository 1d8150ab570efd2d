using System;
using System.Collections.Generic;
using Epic.DataCommon.Helpers;
using ExitGames.Client.Photon;

/// <summary>
/// The player's mailbox: the personal messages of this session, kept for each contact (those that
/// other players send arrive as events and count as new), and the news and game events, which the
/// server sends on asking (CustomNetwork.RequestGameEventList). Until the server has news, a default
/// item welcomes the player.
/// </summary>
public class MessageService
{
    /// <summary>
    /// The key of the news texts in the game event list's reply (GameEventListResponse.News).
    /// </summary>
    private const byte NewsKey = 124;

    private static readonly MessageService instance = new MessageService();

    /// <summary>
    /// Told when the news and the game events have come.
    /// </summary>
    public Action newsAndEventsDelegate;

    private readonly Dictionary<long, List<ChatMessage>> contacts = new Dictionary<long, List<ChatMessage>>();
    private readonly List<NewsMessage> news = new List<NewsMessage>();

    private MessageService()
    {
        Events = new List<GameEventResponseData>();
        CustomNetwork.onUserMessageEventHandler += OnMessageReceived;
        CustomNetwork.onGameEventListHandler += OnGameEventList;
    }

    public static MessageService Instance
    {
        get { return instance; }
    }

    public List<GameEventResponseData> Events { get; private set; }

    public bool IsEventsLoaded { get; private set; }

    /// <summary>
    /// Asks the server for the news and the game events, when they are not loaded yet or always; true
    /// when the ones loaded before can be shown meanwhile.
    /// </summary>
    public bool LoadNewsAndEvents(bool always = false)
    {
        if (always || !IsEventsLoaded)
        {
            CustomNetwork.RequestGameEventList(false);
        }
        return IsEventsLoaded;
    }

    public void AddMessage(ChatMessage message, long contactId)
    {
        List<ChatMessage> messages;
        if (!contacts.TryGetValue(contactId, out messages))
        {
            contacts[contactId] = messages = new List<ChatMessage>();
        }
        messages.Add(message);
    }

    public List<ChatMessage> GetContactMessages(long contactId)
    {
        List<ChatMessage> messages;
        return contacts.TryGetValue(contactId, out messages) ? messages : new List<ChatMessage>();
    }

    /// <summary>
    /// Of the personal messages, the last one with each contact; the news; the start of each game
    /// event, and the finish of each that ended.
    /// </summary>
    public List<BaseMessage> GetLastMessages(GameMessageType type)
    {
        List<BaseMessage> messages = new List<BaseMessage>();
        switch (type)
        {
            case GameMessageType.Personal:
                foreach (List<ChatMessage> contactMessages in contacts.Values)
                {
                    messages.Add(contactMessages[contactMessages.Count - 1]);
                }
                break;
            case GameMessageType.News:
                if (news.Count == 0)
                {
                    if (AccountState.Progress.WelcomeNewCreateTime == 0)
                    {
                        AccountState.Progress.WelcomeNewCreateTime = Util.Now;
                    }
                    messages.Add(new NewsMessage(Language.Get("Social:Messages.WelcomeNews.Text"), AccountState.Progress.WelcomeNewCreateTime, true));
                }
                messages.AddRange(news.ConvertAll(item => (BaseMessage)item));
                break;
            case GameMessageType.Events:
                foreach (GameEventResponseData gameEvent in Events)
                {
                    messages.Add(new EventMessage(gameEvent, true));
                    if (gameEvent.IsEnded)
                    {
                        messages.Add(new EventMessage(gameEvent, false));
                    }
                }
                break;
        }
        return messages;
    }

    private void OnMessageReceived(EventData eventData)
    {
        ChatMessage message = ChatMessage.CreateIncomingWithEventData(eventData);
        AddMessage(message, message.authorId);
        AccountState.LocalSettings.IncNewMessages(GameMessageType.Personal, 1);
        MessageButton.needUpdate = true;
    }

    private void OnGameEventList(OperationResponse response)
    {
        if (response.ReturnCode != 0)
        {
            return;
        }
        news.Clear();
        foreach (string text in CustomNetwork.Get(response, NewsKey, new string[0]))
        {
            news.Add(new NewsMessage(text, Util.Now, false));
        }
        Events = GameEventResponseData.DeserializeMany(response.Parameters[(byte)CustomParameterCode.ItemList]);
        IsEventsLoaded = true;
        if (newsAndEventsDelegate != null)
        {
            newsAndEventsDelegate();
        }
    }
}
