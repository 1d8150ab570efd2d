using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Game.Tests.Network
{
    /// <summary>
    /// A test against the game-server stand-in, at the address of the settings the game connects with. The
    /// statics it touches are reset before and after: the peer's connection, the signed-in account, the
    /// credentials and the stored keys; and the objects kept across scenes are dropped.
    /// </summary>
    public abstract class NetworkTest : IDisposable
    {
        protected GameServer.Server server = GameServer.Server.Start("PhotonServerSettings-Global");
        private readonly List<GameObject> roots = new List<GameObject>();

        protected NetworkTest()
        {
            Reset();
        }

        protected GameObject Root(string name)
        {
            GameObject go = new GameObject(name);
            roots.Add(go);
            return go;
        }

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

        public virtual void Dispose()
        {
            roots.ForEach(UnityEngine.Object.DestroyImmediate);
            Reset();
            server.Stop();
        }

        private static void Reset()
        {
            PhotonNetwork.Disconnect();
            EngineHost.RunFrames(2);
            // The objects a launch keeps across scenes (the intro's scene loader with its alerts), so that
            // each test launches anew.
            foreach (Type kept in new[] { typeof(KeepLoadedObject), typeof(UIRootAlert) })
            {
                foreach (UnityEngine.Object component in UnityEngine.Object.FindObjectsOfType(kept))
                {
                    UnityEngine.Object.DestroyImmediate(((Component)component).gameObject);
                }
            }
            typeof(KeepLoadedObject).GetField("instances", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            PhotonNetwork.AuthValues = null;
            CustomNetwork.requestId = 0;
            CustomNetwork.onUserInfoHandler = null;
            AccountState.OnLogout();
            // A shared scene (castle, raid) leaves the game in network mode until the next scene says otherwise.
            AccountState.isNetwork = false;
            AccountState.serverQuests.Clear();
            CredentialsManager.Initialize();
            CredentialsManager.Instance.ResetState();
            Keys.DeleteAll();
            // What every launch sets (AccountState's static constructor).
            AccountState.Server = ServerSettings.ServerAddressOption.Global;
            // The game's storage, which the game makes once a run (the data and engine tests drop theirs).
            Epic.DataCommon.Storage.persistence = new StoragePersistence();
            typeof(Connection).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }
}
