// Stand-in for PUN (Photon Unity Networking): the room that the client is in, and its players. Written from
// the game's callers; the networking peer fills them from the server's replies and events.
using System.Collections.Generic;
using Hashtable = System.Collections.Hashtable;

public class Room
{
    internal readonly Dictionary<int, PhotonPlayer> players = new Dictionary<int, PhotonPlayer>();

    internal Room(string roomName, int maxPlayers, Hashtable properties)
    {
        name = roomName;
        this.maxPlayers = maxPlayers;
        customProperties = properties;
    }

    public string name { get; private set; }

    public int maxPlayers { get; private set; }

    public int playerCount
    {
        get { return players.Count; }
    }

    /// <summary>The room's properties as this client knows them: a change reaches the others through SetCustomProperties.</summary>
    public Hashtable customProperties { get; private set; }

    /// <summary>The actor number of the player who joined first.</summary>
    internal int masterClientId
    {
        get
        {
            int master = int.MaxValue;
            foreach (int id in players.Keys)
            {
                master = id < master ? id : master;
            }
            return master;
        }
    }

    /// <summary>Sets the properties here at once and sends them to the server, which tells the other players.</summary>
    public void SetCustomProperties(Hashtable propertiesToSet)
    {
        PhotonNetwork.networkingPeer.OpSetCustomPropertiesOfRoom(propertiesToSet);
    }
}

public class PhotonPlayer
{
    internal PhotonPlayer(int actorNumber, string playerName)
    {
        ID = actorNumber;
        name = playerName;
    }

    /// <summary>The actor number in the room; -1 while not in one.</summary>
    public int ID { get; internal set; }

    /// <summary>The name that the player takes into the rooms it joins.</summary>
    public string name { get; set; }
}
