// Stand-in for the Photon client library (ExitGames.Client.Photon): the peer, its listener and its status
// codes. Written from the game's callers. The transport is in-process: Connect looks up the server that the
// host registered for the address (the game-server stand-in in stubs/GameServer), each operation is handed
// to it at once, and its replies and events wait in the peer's queue until Service() delivers them to the
// listener. Values are copied on the way, as the wire would, so neither side shares a table with the other.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public enum StatusCode
    {
        Connect,
        Disconnect,
        ExceptionOnConnect
    }

    public enum PeerStateValue
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting
    }

    public enum DebugLevel
    {
        ERROR,
        WARNING,
        INFO
    }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);

        void OnOperationResponse(OperationResponse operationResponse);

        void OnStatusChanged(StatusCode statusCode);

        void OnEvent(EventData photonEvent);
    }

    /// <summary>
    /// The stand-in's transport: a server in this process, registered for an address with
    /// PhotonPeer.RegisterServer. It answers through the client's Deliver.
    /// </summary>
    public interface IPhotonServer
    {
        void OnConnect(PhotonPeer client);

        void OnOperationRequest(PhotonPeer client, OperationRequest request);

        void OnDisconnect(PhotonPeer client);
    }

    public class PhotonPeer
    {
        static readonly Dictionary<string, IPhotonServer> servers = new Dictionary<string, IPhotonServer>();

        readonly Queue<object> incoming = new Queue<object>();
        IPhotonServer server;

        public PhotonPeer(IPhotonPeerListener listener)
        {
            Listener = listener;
        }

        public IPhotonPeerListener Listener { get; protected set; }

        public PeerStateValue ConnectionState { get; private set; }

        public string ServerAddress { get; private set; }

        /// <summary>The host's part: the server that answers the peers connecting to this address.</summary>
        public static void RegisterServer(string address, IPhotonServer server)
        {
            servers[address] = server;
        }

        public static void UnregisterServer(string address)
        {
            servers.Remove(address);
        }

        /// <summary>False when the peer is not disconnected. With no server at the address, the connect fails on the next Service().</summary>
        public virtual bool Connect(string serverAddress)
        {
            if (ConnectionState != PeerStateValue.Disconnected)
            {
                Listener.DebugReturn(DebugLevel.WARNING, "Connect() can't be called in state " + ConnectionState);
                return false;
            }
            ServerAddress = serverAddress;
            ConnectionState = PeerStateValue.Connecting;
            servers.TryGetValue(serverAddress, out server);
            if (server == null)
            {
                incoming.Enqueue(StatusCode.ExceptionOnConnect);
                incoming.Enqueue(StatusCode.Disconnect);
            }
            else
            {
                incoming.Enqueue(StatusCode.Connect);
                server.OnConnect(this);
            }
            return true;
        }

        /// <summary>Leaves the server at once; what it sent and was not delivered yet is dropped.</summary>
        public virtual void Disconnect()
        {
            if (ConnectionState == PeerStateValue.Disconnected || ConnectionState == PeerStateValue.Disconnecting)
            {
                return;
            }
            ConnectionState = PeerStateValue.Disconnecting;
            incoming.Clear();
            if (server != null)
            {
                server.OnDisconnect(this);
                server = null;
            }
            incoming.Enqueue(StatusCode.Disconnect);
        }

        /// <summary>
        /// Hands the operation to the server; false when not connected. Reliability, channel and encryption
        /// mean nothing in one process.
        /// </summary>
        public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable, byte channelId = 0, bool encrypt = false)
        {
            if (ConnectionState != PeerStateValue.Connected || server == null)
            {
                Listener.DebugReturn(DebugLevel.ERROR, "Operation " + customOpCode + " can't be sent in state " + ConnectionState);
                return false;
            }
            OperationRequest request = new OperationRequest();
            request.OperationCode = customOpCode;
            request.Parameters = (Dictionary<byte, object>)Copy(customOpParameters ?? new Dictionary<byte, object>());
            server.OnOperationRequest(this, request);
            return true;
        }

        /// <summary>The server's side of the transport: queues a reply for the next Service().</summary>
        public void Deliver(OperationResponse response)
        {
            OperationResponse copy = new OperationResponse();
            copy.OperationCode = response.OperationCode;
            copy.ReturnCode = response.ReturnCode;
            copy.DebugMessage = response.DebugMessage;
            copy.Parameters = (Dictionary<byte, object>)Copy(response.Parameters ?? new Dictionary<byte, object>());
            incoming.Enqueue(copy);
        }

        /// <summary>The server's side of the transport: queues an event for the next Service().</summary>
        public void Deliver(EventData photonEvent)
        {
            EventData copy = new EventData();
            copy.Code = photonEvent.Code;
            copy.Parameters = (Dictionary<byte, object>)Copy(photonEvent.Parameters ?? new Dictionary<byte, object>());
            incoming.Enqueue(copy);
        }

        /// <summary>
        /// Delivers what had arrived when it was called, one message at a time while DispatchIncomingCommands
        /// agrees; what the listener's answers bring waits for the next call, as a round trip would.
        /// </summary>
        public void Service()
        {
            for (int count = incoming.Count; count > 0 && DispatchIncomingCommands(); count--)
            {
            }
        }

        /// <summary>Delivers one message; false when there was none.</summary>
        public virtual bool DispatchIncomingCommands()
        {
            if (incoming.Count == 0)
            {
                return false;
            }
            object message = incoming.Dequeue();
            if (message is OperationResponse)
            {
                Listener.OnOperationResponse((OperationResponse)message);
            }
            else if (message is EventData)
            {
                Listener.OnEvent((EventData)message);
            }
            else
            {
                StatusCode status = (StatusCode)message;
                ConnectionState = status == StatusCode.Connect ? PeerStateValue.Connected
                    : status == StatusCode.Disconnect ? PeerStateValue.Disconnected : ConnectionState;
                if (status == StatusCode.ExceptionOnConnect)
                {
                    Listener.DebugReturn(DebugLevel.ERROR, "No server answers at " + ServerAddress);
                }
                Listener.OnStatusChanged(status);
            }
            return true;
        }

        /// <summary>A copy of the tables, lists and arrays in a value, as the other side of a wire gets them.</summary>
        static object Copy(object value)
        {
            Array array = value as Array;
            if (array != null)
            {
                Array arrayCopy = (Array)array.Clone();
                if (!array.GetType().GetElementType().IsValueType)
                {
                    for (int i = 0; i < array.Length; i++)
                    {
                        arrayCopy.SetValue(Copy(array.GetValue(i)), i);
                    }
                }
                return arrayCopy;
            }
            IDictionary table = value as IDictionary;
            if (table != null)
            {
                IDictionary tableCopy = (IDictionary)Activator.CreateInstance(value.GetType());
                foreach (DictionaryEntry entry in table)
                {
                    tableCopy[entry.Key] = Copy(entry.Value);
                }
                return tableCopy;
            }
            IList list = value as IList;
            if (list != null)
            {
                IList listCopy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    listCopy.Add(Copy(item));
                }
                return listCopy;
            }
            return value;
        }
    }
}
