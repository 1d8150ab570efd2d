/// <summary>
/// The mailbox's categories: personal messages, game events and news; None is no category open.
/// </summary>
public enum GameMessageType
{
    None,
    Personal,
    Events,
    News
}
