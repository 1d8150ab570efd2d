using UnityEngine;
using Xunit;

namespace Game.Tests.Network
{
    /// <summary>The client's own connection driver against the game-server stand-in.</summary>
    public class ConnectionTests : NetworkTest
    {
        /// <summary>
        /// Counts OnConnected calls so the first test can wait on the driver's own callback.
        /// </summary>
        private class Listener : IConnectionListener
        {
            public int connected;

            public void OnConnected()
            {
                connected++;
            }
        }

        [Fact]
        public void RefusedWhileNoServerAnswersThenConnectsJoinsItsRoomAndGetsTheUserInfo()
        {
            server.Stop();
            new GameObject("Connection").AddComponent<Connection>();
            Listener listener = new Listener();
            Connection.SetListener(listener);

            EngineHost.RunFor(2);
            Assert.False(PhotonNetwork.connected);
            Assert.Null(AccountState.CurrentHero);

            server = GameServer.Server.Start("PhotonServerSettings-Global");
            Connection.ConnectToRoom();

            Assert.True(RunUntil(() => listener.connected > 0));
            Assert.NotNull(PhotonNetwork.room);
            Assert.Equal(PeerState.Joined, PhotonNetwork.connectionStateDetailed);
            Assert.Equal(AccountState.Id, AccountState.CurrentHero.AccountId);
        }

        [Fact]
        public void LeavingOutsideARoomStillAnswersAndRequiringTheConnectionAgainJoinsARoom()
        {
            new GameObject("Connection").AddComponent<Connection>();
            Assert.True(RunUntil(() => PhotonNetwork.room != null));
            int left = 0;
            Connection.LeaveRooom(() => left++);
            Assert.True(RunUntil(() => left == 1));

            Connection.LeaveRooom(() => left += 10);
            // No frames run before this check, so outside a room the callback runs at once: 1 + 10
            // = 11.
            Assert.Equal(11, left);

            Connection.IsConnectionRequired = false;
            Connection.IsConnectionRequired = true;
            Assert.True(RunUntil(() => PhotonNetwork.room != null));
        }
    }
}
