// Stand-in for PUN (Photon Unity Networking): the core of NetworkingPeer, PUN's peer. Written from the game's
// callers. Its own part is the connection's state machine (connect, custom authentication, master, rooms,
// leave, disconnect), the room with its players and properties, RPCs, serialized and instantiated networked
// objects, and PUN's callbacks, sent by name to the scene's behaviours as PUN sends them.
// The game adds its own part to this partial class beside CustomNetwork.cs: its Op* requests (sent with
// OpCustom) and the routing of their replies and events. The core hands that part every reply and event that
// is not its own, through OnCustomOperationResponse and OnCustomEvent below.
// The codes of the core's own requests are the game's OperationCode constants (ActorProperties.cs); the
// authentication carries the game's ParameterCode keys; RoomParameterCode and RoomEventCode are the rest.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;
using Hashtable = System.Collections.Hashtable;

/// <summary>Parameter keys of the room requests, replies and events that PUN's core and the server exchange.</summary>
public static class RoomParameterCode
{
    public const byte RoomName = 255;
    public const byte ActorNr = 254;
    /// <summary>Actor number to player name, for everyone in the room.</summary>
    public const byte Players = 252;
    public const byte Properties = 251;
    public const byte PlayerName = 250;
    public const byte MaxPlayers = 249;
    public const byte IsOpen = 248;
    public const byte IsVisible = 247;
    public const byte MatchmakingMode = 246;
    public const byte EventCode = 245;
    public const byte Data = 244;
    /// <summary>A raised event that the room keeps for the players who join later.</summary>
    public const byte Cache = 243;
    public const byte PlayersInRooms = 242;
}

/// <summary>Codes of the events of PUN's core; they stay above the game's operation codes, which its own events use.</summary>
public static class RoomEventCode
{
    public const byte Join = 255;
    public const byte Leave = 254;
    public const byte PropertiesChanged = 253;
    public const byte AppStats = 252;
    public const byte Rpc = 251;
    public const byte Serialize = 250;
    public const byte Instantiation = 249;
}

public partial class NetworkingPeer : PhotonPeer, IPhotonPeerListener
{
    public PeerState State = PeerState.PeerCreated;

    /// <summary>The game version, sent with the authentication.</summary>
    public string AppVersion;

    public Room CurrentGame;

    public readonly PhotonPlayer mLocalActor = new PhotonPlayer(-1, "");

    public int countOfPlayersInRooms;

    int lastViewId;

    public NetworkingPeer() : base(null)
    {
        Listener = this;
    }

    /// <summary>The game's part: a reply to one of the game's own operations (its Op* requests).</summary>
    partial void OnCustomOperationResponse(OperationResponse operationResponse);

    /// <summary>The game's part: an event of the game's own (a personal message, ...).</summary>
    partial void OnCustomEvent(EventData photonEvent);

    public override bool Connect(string serverAddress)
    {
        if (!base.Connect(serverAddress))
        {
            return false;
        }
        State = PeerState.Connecting;
        return true;
    }

    public override void Disconnect()
    {
        if (ConnectionState == PeerStateValue.Connected || ConnectionState == PeerStateValue.Connecting)
        {
            State = PeerState.Disconnecting;
        }
        base.Disconnect();
    }

    /// <summary>Nothing is delivered while PhotonNetwork.isMessageQueueRunning is off.</summary>
    public override bool DispatchIncomingCommands()
    {
        return PhotonNetwork.isMessageQueueRunning && base.DispatchIncomingCommands();
    }

    #region Room requests

    public bool OpCreateGame(string roomName, bool isVisible, bool isOpen, int maxPlayers, Hashtable customRoomProperties)
    {
        Dictionary<byte, object> parameters = JoinParameters(roomName);
        parameters[RoomParameterCode.IsVisible] = isVisible;
        parameters[RoomParameterCode.IsOpen] = isOpen;
        parameters[RoomParameterCode.MaxPlayers] = maxPlayers;
        parameters[RoomParameterCode.Properties] = customRoomProperties ?? new Hashtable();
        return SendJoin("CreateRoom", OperationCode.CreateGame, parameters);
    }

    public bool OpJoinRoom(string roomName)
    {
        return SendJoin("JoinRoom", OperationCode.JoinGame, JoinParameters(roomName));
    }

    public bool OpJoinRandomRoom(Hashtable expectedCustomRoomProperties, int expectedMaxPlayers, MatchmakingMode matchmakingMode)
    {
        Dictionary<byte, object> parameters = JoinParameters(null);
        parameters[RoomParameterCode.Properties] = expectedCustomRoomProperties ?? new Hashtable();
        parameters[RoomParameterCode.MaxPlayers] = expectedMaxPlayers;
        parameters[RoomParameterCode.MatchmakingMode] = (byte)matchmakingMode;
        return SendJoin("JoinRandomRoom", OperationCode.JoinRandomGame, parameters);
    }

    public bool OpLeave()
    {
        if (CurrentGame == null)
        {
            Debug.LogWarning("LeaveRoom: not in a room.");
            return false;
        }
        State = PeerState.Leaving;
        return OpCustom(OperationCode.Leave, null, true);
    }

    public bool OpSetCustomPropertiesOfRoom(Hashtable propertiesToSet)
    {
        if (CurrentGame == null)
        {
            Debug.LogWarning("SetCustomProperties: not in a room.");
            return false;
        }
        Merge(CurrentGame.customProperties, propertiesToSet);
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[RoomParameterCode.Properties] = propertiesToSet;
        return OpCustom(OperationCode.SetProperties, parameters, true);
    }

    /// <summary>The server hands the event to the room's other players; a cached one also to those who join later.</summary>
    public bool OpRaiseEvent(byte eventCode, object content, bool cache)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        parameters[RoomParameterCode.EventCode] = eventCode;
        parameters[RoomParameterCode.Data] = content;
        parameters[RoomParameterCode.Cache] = cache;
        return OpCustom(OperationCode.RaiseEvent, parameters, true);
    }

    Dictionary<byte, object> JoinParameters(string roomName)
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        if (roomName != null)
        {
            parameters[RoomParameterCode.RoomName] = roomName;
        }
        parameters[RoomParameterCode.PlayerName] = mLocalActor.name;
        return parameters;
    }

    bool SendJoin(string what, byte operationCode, Dictionary<byte, object> parameters)
    {
        if (State != PeerState.ConnectedToMaster)
        {
            Debug.LogError(what + " is not possible in state " + State + ": the client must be on the master server.");
            return false;
        }
        if (!OpCustom(operationCode, parameters, true))
        {
            return false;
        }
        State = PeerState.Joining;
        return true;
    }

    /// <summary>The game hands the room's own table back changed; it is merged already.</summary>
    static void Merge(Hashtable target, Hashtable changes)
    {
        foreach (DictionaryEntry entry in ReferenceEquals(target, changes) ? new Hashtable() : changes)
        {
            target[entry.Key] = entry.Value;
        }
    }

    #endregion

    #region What the server sends

    public void DebugReturn(DebugLevel level, string message)
    {
        if (level == DebugLevel.ERROR)
        {
            Debug.LogError(message);
        }
        else if (level == DebugLevel.WARNING)
        {
            Debug.LogWarning(message);
        }
        else
        {
            Debug.Log(message);
        }
    }

    public void OnStatusChanged(StatusCode statusCode)
    {
        switch (statusCode)
        {
            case StatusCode.Connect:
                State = PeerState.Authenticating;
                Dictionary<byte, object> parameters = new Dictionary<byte, object>();
                parameters[ParameterCode.ApplicationVersion] = AppVersion;
                if (PhotonNetwork.AuthValues != null)
                {
                    parameters[ParameterCode.AddParameters] = PhotonNetwork.AuthValues.AuthParameters;
                }
                OpCustom(OperationCode.Authenticate, parameters, true, 0, true);
                break;
            case StatusCode.ExceptionOnConnect:
                SendMonoMessage("OnFailedToConnectToPhoton", statusCode);
                break;
            case StatusCode.Disconnect:
                // PUN cleans up the room on a disconnect, destroying its networked objects. This
                // stub only drops the room and keeps those objects.
                CurrentGame = null;
                State = PeerState.Disconnected;
                SendMonoMessage("OnDisconnectedFromPhoton");
                break;
        }
    }

    public void OnOperationResponse(OperationResponse operationResponse)
    {
        switch (operationResponse.OperationCode)
        {
            case OperationCode.Authenticate:
                if (operationResponse.ReturnCode != 0)
                {
                    Debug.LogWarning("Authentication failed: " + operationResponse.ToStringFull());
                    SendMonoMessage("OnCustomAuthenticationFailed", operationResponse);
                    Disconnect();
                    break;
                }
                if (PhotonNetwork.AuthValues != null)
                {
                    PhotonNetwork.AuthValues.Secret = (string)operationResponse[ParameterCode.Secret];
                }
                State = PeerState.ConnectedToMaster;
                // The game's part gets the reply too, for what the game's server adds to it (AuthenticateResponse).
                OnCustomOperationResponse(operationResponse);
                SendMonoMessage("OnConnectedToMaster");
                break;
            case OperationCode.CreateGame:
            case OperationCode.JoinGame:
            case OperationCode.JoinRandomGame:
                OnJoinResponse(operationResponse);
                break;
            case OperationCode.Leave:
                // PUN's leave clean-up also destroys the networked objects made in the room. This
                // stub leaves them in the scene.
                CurrentGame = null;
                mLocalActor.ID = -1;
                State = PeerState.ConnectedToMaster;
                SendMonoMessage("OnLeftRoom");
                SendMonoMessage("OnConnectedToMaster");
                break;
            case OperationCode.SetProperties:
            case OperationCode.RaiseEvent:
                Debug.LogWarning(operationResponse.ToStringFull());
                break;
            default:
                OnCustomOperationResponse(operationResponse);
                break;
        }
    }

    void OnJoinResponse(OperationResponse response)
    {
        if (response.ReturnCode != 0)
        {
            State = PeerState.ConnectedToMaster;
            if (response.OperationCode == OperationCode.CreateGame)
            {
                SendMonoMessage("OnPhotonCreateRoomFailed");
            }
            else if (response.OperationCode == OperationCode.JoinGame)
            {
                SendMonoMessage("OnPhotonJoinRoomFailed", response.ReturnCode);
            }
            else
            {
                SendMonoMessage("OnPhotonRandomJoinFailed", response);
            }
            return;
        }
        CurrentGame = new Room((string)response[RoomParameterCode.RoomName], (int)response[RoomParameterCode.MaxPlayers], (Hashtable)response[RoomParameterCode.Properties]);
        mLocalActor.ID = (int)response[RoomParameterCode.ActorNr];
        foreach (DictionaryEntry player in (Hashtable)response[RoomParameterCode.Players])
        {
            AddPlayer((int)player.Key, (string)player.Value);
        }
        State = PeerState.Joined;
        if (response.OperationCode == OperationCode.CreateGame)
        {
            SendMonoMessage("OnCreatedRoom");
        }
        SendMonoMessage("OnJoinedRoom");
    }

    void AddPlayer(int actorNumber, string playerName)
    {
        CurrentGame.players[actorNumber] = actorNumber == mLocalActor.ID ? mLocalActor : new PhotonPlayer(actorNumber, playerName);
    }

    public void OnEvent(EventData photonEvent)
    {
        object[] data = photonEvent[RoomParameterCode.Data] as object[];
        switch (photonEvent.Code)
        {
            case RoomEventCode.Join:
                if (CurrentGame != null)
                {
                    AddPlayer((int)photonEvent[RoomParameterCode.ActorNr], (string)photonEvent[RoomParameterCode.PlayerName]);
                }
                break;
            case RoomEventCode.Leave:
                if (CurrentGame != null)
                {
                    // PUN, with its default automatic clean-up, destroys the networked objects of
                    // a player who leaves. This stub only removes the player from the list and
                    // keeps those objects.
                    CurrentGame.players.Remove((int)photonEvent[RoomParameterCode.ActorNr]);
                }
                break;
            case RoomEventCode.PropertiesChanged:
                if (CurrentGame != null)
                {
                    Merge(CurrentGame.customProperties, (Hashtable)photonEvent[RoomParameterCode.Properties]);
                    SendMonoMessage("OnPhotonCustomRoomPropertiesChanged");
                }
                break;
            case RoomEventCode.AppStats:
                countOfPlayersInRooms = (int)photonEvent[RoomParameterCode.PlayersInRooms];
                break;
            case RoomEventCode.Rpc:
                PhotonView view = PhotonView.Find((int)data[0]);
                // PUN also lets an RPC method take a PhotonMessageInfo as its last parameter. This
                // stub passes only the sent arguments and needs the counts to match exactly, so a
                // method with that extra parameter is never called here.
                if (view == null || !CallOn(view.gameObject.GetComponents<UnityEngine.MonoBehaviour>(), (string)data[1], (object[])data[2], true))
                {
                    Debug.LogError("RPC " + data[1] + " found no [RPC] method to take it on view " + data[0] + ".");
                }
                break;
            case RoomEventCode.Serialize:
                PhotonView observer = PhotonView.Find((int)data[0]);
                if (observer != null && observer.observed != null)
                {
                    // PUN fills the message info with the sender and the send time. This stub
                    // passes a PhotonMessageInfo built with no arguments.
                    CallOn(new Component[] { observer.observed }, "OnPhotonSerializeView", new object[] { new PhotonStream(false, (object[])data[1]), new PhotonMessageInfo() }, false);
                }
                break;
            case RoomEventCode.Instantiation:
                MakeNetworked((string)data[0], (Vector3)data[1], (Quaternion)data[2], (int)data[3], (int)photonEvent[RoomParameterCode.ActorNr]);
                break;
            default:
                OnCustomEvent(photonEvent);
                break;
        }
    }

    /// <summary>Sends PUN's callback to every active object with a behaviour, as PUN does.</summary>
    static void SendMonoMessage(string methodName, object value = null)
    {
        HashSet<GameObject> sent = new HashSet<GameObject>();
        foreach (UnityEngine.MonoBehaviour behaviour in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.MonoBehaviour)))
        {
            if (sent.Add(behaviour.gameObject))
            {
                behaviour.gameObject.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    #endregion

    #region Networked objects

    internal void RPC(PhotonView view, string methodName, object[] parameters)
    {
        if (!PhotonNetwork.offlineMode)
        {
            OpRaiseEvent(RoomEventCode.Rpc, new object[] { view.viewID, methodName, parameters }, false);
        }
    }

    /// <summary>Sends what each observed view of this player's writes, when another player is there to read it.</summary>
    internal void SerializeViews()
    {
        if (CurrentGame == null || CurrentGame.playerCount < 2)
        {
            return;
        }
        foreach (PhotonView view in UnityEngine.Object.FindObjectsOfType(typeof(PhotonView)))
        {
            if (view.observed != null && view.isMine)
            {
                PhotonStream stream = new PhotonStream(true, null);
                CallOn(new Component[] { view.observed }, "OnPhotonSerializeView", new object[] { stream, new PhotonMessageInfo() }, false);
                if (stream.ToArray().Length > 0)
                {
                    OpRaiseEvent(RoomEventCode.Serialize, new object[] { view.viewID, stream.ToArray() }, false);
                }
            }
        }
    }

    internal GameObject Instantiate(string prefabName, Vector3 position, Quaternion rotation)
    {
        if (CurrentGame == null && !PhotonNetwork.offlineMode)
        {
            Debug.LogError("PhotonNetwork.Instantiate of " + prefabName + " needs a room.");
            return null;
        }
        int viewID = Math.Max(mLocalActor.ID, 0) * 1000 + ++lastViewId;
        GameObject go = MakeNetworked(prefabName, position, rotation, viewID, mLocalActor.ID);
        if (go != null && !PhotonNetwork.offlineMode)
        {
            OpRaiseEvent(RoomEventCode.Instantiation, new object[] { prefabName, position, rotation, viewID }, true);
        }
        return go;
    }

    static GameObject MakeNetworked(string prefabName, Vector3 position, Quaternion rotation, int viewID, int ownerId)
    {
        GameObject prefab = Resources.Load(prefabName, typeof(GameObject)) as GameObject;
        if (prefab == null || prefab.GetComponent<PhotonView>() == null)
        {
            Debug.LogError("PhotonNetwork.Instantiate: no prefab with a PhotonView in Resources at " + prefabName + ".");
            return null;
        }
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, position, rotation);
        PhotonView view = go.GetComponent<PhotonView>();
        view.viewID = viewID;
        view.ownerId = ownerId;
        go.SendMessage("OnPhotonInstantiate", new PhotonMessageInfo(), SendMessageOptions.DontRequireReceiver);
        return go;
    }

    /// <summary>Calls the method of that name whose parameters take the arguments, once on each component that has one.</summary>
    static bool CallOn(Component[] components, string methodName, object[] args, bool rpcOnly)
    {
        bool called = false;
        foreach (Component component in components)
        {
            for (Type type = component.GetType(); type != typeof(UnityEngine.MonoBehaviour) && type != null; type = type.BaseType)
            {
                MethodInfo method = Array.Find(type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                    m => m.Name == methodName && (!rpcOnly || m.IsDefined(typeof(RPC), true)) && Takes(m.GetParameters(), args));
                if (method != null)
                {
                    method.Invoke(component, args);
                    called = true;
                    break;
                }
            }
        }
        return called;
    }

    static bool Takes(ParameterInfo[] parameters, object[] args)
    {
        if (parameters.Length != args.Length)
        {
            return false;
        }
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == null ? parameters[i].ParameterType.IsValueType : !parameters[i].ParameterType.IsInstanceOfType(args[i]))
            {
                return false;
            }
        }
        return true;
    }

    #endregion
}
