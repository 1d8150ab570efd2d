/// <summary>
/// A news item of the server's; the default one welcomes a new player until there is other news.
/// </summary>
public class NewsMessage : BaseMessage
{
    public NewsMessage(string text, int timestamp, bool isDefault)
    {
        type = GameMessageType.News;
        this.text = text;
        this.timestamp = timestamp;
        IsDefault = isDefault;
        subject = Language.Get(isDefault ? "Social:Messages.WelcomeNews.Title" : "Social:Messages.News.Title");
    }

    public bool IsDefault { get; private set; }
}
