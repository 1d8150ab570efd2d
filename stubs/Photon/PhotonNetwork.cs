// Stand-in for PUN (Photon Unity Networking): PhotonNetwork, its static face, and PhotonHandler, the hidden
// behaviour that runs the networking peer on the engine's frame loop. Written from the game's callers. The
// server's address comes from the named settings (ServerSettings.cs); the game server is the stand-in in
// stubs/GameServer, registered for that address by the host.
using ExitGames.Client.Photon;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;

/// <summary>The connection's state, as PhotonNetwork.connectionStateDetailed reports it.</summary>
public enum PeerState
{
    PeerCreated,
    Connecting,
    Authenticating,
    ConnectedToMaster,
    Joining,
    Joined,
    Leaving,
    Disconnecting,
    Disconnected
}

/// <summary>How a random join picks its room. The game passes its own mode 3, the recommended castle floor.</summary>
public enum MatchmakingMode : byte
{
    FillRoom
}

/// <summary>The kind of custom authentication (the game's AuthenticationValues.AuthType).</summary>
public enum CustomAuthenticationType : byte
{
    Custom
}

public static class PhotonNetwork
{
    public static readonly NetworkingPeer networkingPeer = new NetworkingPeer();

    /// <summary>The custom authentication sent on connecting (the game's class, ActorProperties.cs).</summary>
    public static AuthenticationValues AuthValues;

    /// <summary>PUN joins the lobby after connecting when this is on; the game turns it off, and there is no lobby here.</summary>
    public static bool autoJoinLobby = true;

    /// <summary>While off, replies and events wait in the peer's queue; sending goes on.</summary>
    public static bool isMessageQueueRunning = true;

    /// <summary>Playing alone: counted as connected and as the master, and everything networked is this player's.</summary>
    public static bool offlineMode;

    static PhotonHandler handler;

    public static bool connected
    {
        get { return offlineMode || networkingPeer.ConnectionState == PeerStateValue.Connected; }
    }

    public static PeerState connectionStateDetailed
    {
        get { return networkingPeer.State; }
    }

    public static Room room
    {
        get { return networkingPeer.CurrentGame; }
    }

    public static PhotonPlayer player
    {
        get { return networkingPeer.mLocalActor; }
    }

    public static string playerName
    {
        get { return player.name; }
        set { player.name = value; }
    }

    /// <summary>The master is the player of the room who joined it first.</summary>
    public static bool isMasterClient
    {
        get { return offlineMode || (room != null && room.masterClientId == player.ID); }
    }

    /// <summary>The players in all rooms of the server, as it last reported them.</summary>
    public static int countOfPlayersInRooms
    {
        get { return networkingPeer.countOfPlayersInRooms; }
    }

    /// <summary>Connects to the server that the named settings give; OnConnectedToMaster follows the authentication.</summary>
    public static void ConnectUsingSettingsNamed(string settingsName, string gameVersion)
    {
        ServerSettings settings = ServerSettings.Load(settingsName);
        if (settings == null)
        {
            Debug.LogError("Can't connect: the server settings " + settingsName + " are not found.");
            return;
        }
        if (handler == null)
        {
            GameObject go = new GameObject("PhotonMono");
            Object.DontDestroyOnLoad(go);
            handler = go.AddComponent<PhotonHandler>();
        }
        networkingPeer.AppVersion = gameVersion;
        networkingPeer.Connect(settings.ServerAddress);
    }

    public static void Disconnect()
    {
        networkingPeer.Disconnect();
    }

    /// <summary>A null name lets the server name the room.</summary>
    public static void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers)
    {
        CreateRoom(roomName, isVisible, isOpen, maxPlayers, null, null);
    }

    /// <summary>There is no lobby, so nothing is listed in it.</summary>
    public static void CreateRoom(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties, string[] propsToListInLobby)
    {
        networkingPeer.OpCreateGame(roomName, isVisible, isOpen, maxPlayers, customRoomProperties);
    }

    public static void JoinRoom(string roomName)
    {
        networkingPeer.OpJoinRoom(roomName);
    }

    public static void JoinRandomRoom(Hashtable expectedCustomRoomProperties, int expectedMaxPlayers, MatchmakingMode matchmakingMode)
    {
        networkingPeer.OpJoinRandomRoom(expectedCustomRoomProperties, expectedMaxPlayers, matchmakingMode);
    }

    /// <summary>OnLeftRoom follows, then OnConnectedToMaster.</summary>
    public static void LeaveRoom()
    {
        networkingPeer.OpLeave();
    }

    /// <summary>Makes the Resources prefab (with its PhotonView) here and on the room's other players, now and for later joiners.</summary>
    public static GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation, int group)
    {
        return networkingPeer.Instantiate(prefabName, position, rotation);
    }
}

/// <summary>PUN's hidden behaviour: delivers what the server sent, and sends the observed views ten times a second.</summary>
public class PhotonHandler : MonoBehaviour
{
    const float SerializeInterval = 0.1f;

    float nextSerialize;

    void Update()
    {
        PhotonNetwork.networkingPeer.Service();
        if (Time.time >= nextSerialize)
        {
            nextSerialize = Time.time + SerializeInterval;
            PhotonNetwork.networkingPeer.SerializeViews();
        }
    }
}

/// <summary>PUN's extension methods that the game calls.</summary>
public static class Extensions
{
    /// <summary>The table's entries, "{ (key)value ... }".</summary>
    public static string ToStringFull(this System.Collections.IDictionary origin)
    {
        System.Text.StringBuilder text = new System.Text.StringBuilder("{");
        foreach (System.Collections.DictionaryEntry entry in origin)
        {
            text.AppendFormat(" ({0}){1}", entry.Key, entry.Value);
        }
        return text.Append(" }").ToString();
    }
}
