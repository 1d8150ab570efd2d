/*
 * Runs a second client beside the game's own: its own PhotonPeer connects to the address in the
 * global settings. It authenticates as a guest under the given name and then sets that name,
 * calling Service after each step so the operations go out at once. Responses and status changes
 * are ignored; only the server's events are collected, in arrival order.
 */
using System.Collections.Generic;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;

namespace Game.Tests.Network
{
    /// <summary>Another player's game: his peer, and the events the server sends him.</summary>
    public sealed class OtherPlayer : IPhotonPeerListener
    {
        public readonly PhotonPeer peer;
        public readonly List<EventData> events = new List<EventData>();
        public long Id;

        public OtherPlayer(string name)
        {
            peer = new PhotonPeer(this);
            peer.Connect(ServerSettings.Load("PhotonServerSettings-Global").ServerAddress);
            // Service is called right after Connect so the connection is processed before the
            // first operation is queued.
            peer.Service();
            Dictionary<byte, object> authentication = new Dictionary<byte, object>();
            authentication[ParameterCode.AddParameters] = new AuthData(LoginInfoKind.Guest, name, name, null).ToString();
            Send(OperationCode.Authenticate, authentication);
            Send(OperationCode.ChangeName, new Common.Operations.RequestAndResponse.ChangeNameRequest(name).ToDictionary());
        }

        public void Send(byte code, Dictionary<byte, object> parameters)
        {
            // The final true sends the operation reliably, and the Service call after it pushes
            // the operation out and handles anything already received.
            peer.OpCustom(code, parameters, true);
            peer.Service();
        }

        public void DebugReturn(DebugLevel level, string message)
        {
        }

        public void OnOperationResponse(OperationResponse operationResponse)
        {
        }

        public void OnStatusChanged(StatusCode statusCode)
        {
        }

        public void OnEvent(EventData photonEvent)
        {
            events.Add(photonEvent);
        }
    }
}
