using ExitGames.Client.Photon;

/// <summary>
/// Takes the server's reply to one of the game's operations; CustomNetwork keeps one of these for each
/// operation (its on...Handler fields), and the networking peer calls it when the reply arrives.
/// </summary>
public delegate void OperationHandler(OperationResponse response);
