using System.Collections.Generic;
using System.Reflection;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using Game.Tests.Modes;
using Obravel.ClientServerAPI.Utils.Parser;
using UnityEngine;
using Xunit;

namespace Game.Tests.Social
{
    /// <summary>
    /// A test of the social screens: the program played as a new player ("Arthur"), whom the test brings into
    /// the home town (Play); the game-server stand-in's accounts at hand, and other players who sign in on
    /// peers of their own.
    /// </summary>
    public abstract class SocialTest : ModesTest
    {
        private readonly List<OtherPlayer> others = new List<OtherPlayer>();

        protected Dictionary<long, GameServer.Account> Accounts
        {
            get
            {
                return (Dictionary<long, GameServer.Account>)typeof(GameServer.Server).GetField("accounts",
                    BindingFlags.Instance | BindingFlags.NonPublic).GetValue(server);
            }
        }

        protected GameServer.Account Account(long id)
        {
            return Accounts[id];
        }

        /// <summary>Another player, signed in as a guest with that party name.</summary>
        protected OtherPlayer Other(string name)
        {
            OtherPlayer other = new OtherPlayer(name);
            others.Add(other);
            other.Id = new List<GameServer.Account>(Accounts.Values).Find(account => account.PartyName == name).Id;
            return other;
        }

        /// <summary>
        /// A quest that the server holds for the player (its state: 0 as it starts, -2 accepted, -1 completed),
        /// and the quest list asked for, as the user info brings it.
        /// </summary>
        protected void Quest<T>(long id, QuestType type, NpcType npc, int state, params object[] data) where T : Epic.Data.Common.QuestModel.BaseQuest, new()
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
            Account(AccountState.Id).Quests.Add(record);
            CustomNetwork.RequestQuestList();
            EngineHost.RunFrames(3);
        }

        /// <summary>A tap on the button of that name (its UIButtonMessage), as UICamera sends one.</summary>
        protected static void Press(string button)
        {
            GameObject found = GameObject.Find(button);
            Assert.NotNull(found);
            EngineHost.tapHandler(found);
            EngineHost.RunFor(1);
        }

        /// <summary>The texts of the labels under the object, in order.</summary>
        protected static List<string> Texts(Component parent)
        {
            return new List<UILabel>(parent.GetComponentsInChildren<UILabel>()).ConvertAll(label => label.text);
        }

        protected static T[] FindAll<T>() where T : Object
        {
            return (T[])Object.FindObjectsOfType(typeof(T));
        }

        /// <summary>Opens the leader's own profile by his avatar, as the player does.</summary>
        protected static UIProfile OwnProfile()
        {
            Find<HeroUIStats>().SendMessage("ShowProfile");
            EngineHost.RunFor(1);
            return Find<UIProfile>();
        }

        public override void Dispose()
        {
            others.ForEach(other => other.peer.Disconnect());
            base.Dispose();
        }

        /// <summary>Another player's game: his peer, and the events the server sends him.</summary>
        protected sealed class OtherPlayer : IPhotonPeerListener
        {
            public readonly PhotonPeer peer;
            public readonly List<EventData> events = new List<EventData>();
            public long Id;

            public OtherPlayer(string name)
            {
                peer = new PhotonPeer(this);
                peer.Connect(ServerSettings.Load("PhotonServerSettings-Global").ServerAddress);
                peer.Service();
                Dictionary<byte, object> authentication = new Dictionary<byte, object>();
                authentication[ParameterCode.AddParameters] = new AuthData(LoginInfoKind.Guest, name, name, null).ToString();
                Send(OperationCode.Authenticate, authentication);
                Send(OperationCode.ChangeName, new Common.Operations.RequestAndResponse.ChangeNameRequest(name).ToDictionary());
            }

            public void Send(byte code, Dictionary<byte, object> parameters)
            {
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
}
