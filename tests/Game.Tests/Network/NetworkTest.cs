using System;
using UnityEngine;

namespace Game.Tests.Network
{
    /// <summary>
    /// A test against the game-server stand-in, at the address of the settings the game connects with.
    /// </summary>
    public abstract class NetworkTest : GameTest
    {
        protected GameServer.Server server = GameServer.Server.Start("PhotonServerSettings-Global");

        /// <summary>
        /// Runs frames until the condition holds; false when it still doesn't after that much game time.
        /// </summary>
        protected static bool RunUntil(Func<bool> condition, float seconds = 10)
        {
            for (float time = 0; time < seconds; time += EngineHost.frameTime)
            {
                if (condition())
                {
                    return true;
                }
                EngineHost.RunFrame();
            }
            return condition();
        }

        public override void Dispose()
        {
            server.Stop();
        }
    }
}
