/// <summary>
/// Told by Connection when the client has connected, joined its room and has its user info.
/// </summary>
public interface IConnectionListener
{
    void OnConnected();
}
