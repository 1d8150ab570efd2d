using System;
using System.Collections.Generic;
using System.Reflection;
using Epic.DataCommon.Types;
using Obravel.ClientServerAPI.Utils.Parser;
using UnityEngine;

namespace Game.Tests.Network
{
    /// <summary>
    /// A test against the game-server stand-in, at the address of the settings the game connects with.
    /// </summary>
    public abstract class NetworkTest : GameTest
    {
        protected GameServer.Server server = GameServer.Server.Start("PhotonServerSettings-Global");

        /// <summary>The accounts that the game-server stand-in keeps, by id.</summary>
        protected Dictionary<long, GameServer.Account> Accounts
        {
            get
            {
                return (Dictionary<long, GameServer.Account>)typeof(GameServer.Server).GetField("accounts",
                    BindingFlags.Instance | BindingFlags.NonPublic).GetValue(server);
            }
        }

        /// <summary>
        /// A quest that the server holds for the player, its record as the server sends it (its state: 0 as it
        /// starts, -2 accepted, -1 completed).
        /// </summary>
        protected Dictionary<byte, object> ServerQuest<T>(long id, QuestType type, NpcType npc, int state, object[] data)
            where T : Epic.Data.Common.QuestModel.BaseQuest, new()
        {
            Dictionary<byte, object> record = new Dictionary<byte, object>();
            record[(byte)PX.QuestID] = id;
            record[(byte)PX.Type] = (byte)type;
            record[(byte)PX.QuestList] = state;
            record[(byte)PX.Text] = 0;
            record[(byte)PX.QuestRewardLevel] = 0;
            record[(byte)PX.Data] = ByteParser.ToByteArray((List<DataType>)typeof(T).GetMethod("GetDataDescription",
                BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new T(), null), data);
            record[(byte)PX.NPCType] = (byte)npc;
            Accounts[AccountState.Id].Quests.Add(record);
            return record;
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

        public override void Dispose()
        {
            server.Stop();
        }
    }
}
