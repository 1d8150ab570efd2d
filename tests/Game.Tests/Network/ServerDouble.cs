using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

namespace Game.Tests.Network
{
    /// <summary>
    /// A test's double in front of the game-server stand-in, at its address: it records each request, and
    /// answers the ones that the test refuses with that error code instead of handing them on.
    /// </summary>
    public class ServerDouble : IPhotonServer
    {
        private readonly GameServer.Server server;

        public readonly List<OperationRequest> requests = new List<OperationRequest>();

        /// <summary>The error code to answer a request with; 0 hands it on to the server.</summary>
        public Func<OperationRequest, short> refuse = request => 0;

        public ServerDouble(GameServer.Server server)
        {
            this.server = server;
            PhotonPeer.RegisterServer(ServerSettings.Load("PhotonServerSettings-Global").ServerAddress, this);
        }

        public void OnConnect(PhotonPeer client)
        {
            server.OnConnect(client);
        }

        public void OnOperationRequest(PhotonPeer client, OperationRequest request)
        {
            requests.Add(request);
            short errorCode = refuse(request);
            if (errorCode == 0)
            {
                server.OnOperationRequest(client, request);
                return;
            }
            OperationResponse response = new OperationResponse();
            response.OperationCode = request.OperationCode;
            response.ReturnCode = errorCode;
            response.Parameters = new Dictionary<byte, object>();
            client.Deliver(response);
        }

        public void OnDisconnect(PhotonPeer client)
        {
            server.OnDisconnect(client);
        }
    }
}
