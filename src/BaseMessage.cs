using System.Collections.Generic;

/// <summary>
/// A message in the player's mailbox: a personal message, a game event's news or the server's news.
/// Its time is in the game's seconds (Util.Now).
/// </summary>
public abstract class BaseMessage
{
    /// <summary>
    /// What separates the fields of a message kept as text.
    /// </summary>
    public static readonly string[] separators = { "_@_" };

    public GameMessageType type;
    public int timestamp;
    public string text;
    public string subject;

    public bool EventOrNews
    {
        get { return type == GameMessageType.Events || type == GameMessageType.News; }
    }

    /// <summary>
    /// The newest message first.
    /// </summary>
    public static int TimestampComparer(BaseMessage first, BaseMessage second)
    {
        return second.timestamp.CompareTo(first.timestamp);
    }

    public string TimeAgoText()
    {
        return TimeHelper.GetTimeFormatted(timestamp, TimeIntervals.Week);
    }
}
