using ExitGames.Client.Photon;

/// <summary>
/// Takes an event that the server sends on its own, such as a personal message from another player
/// (CustomNetwork.onUserMessageEventHandler).
/// </summary>
public delegate void EventHandler(EventData eventData);
