// Stand-in for the game's server (stubs/GameServer). The server is not rebuilt; this plain stand-in lets the
// client run: it takes the custom authentication that PUN sends (the game's AuthData), keeps one in-memory
// account per sign-in and the rooms (create, join, leave, properties, players, events), and answers each of
// the game's operations (Operations.cs) from the request's own values and the account, with the parameter
// codes the client reads. It plays no game: it grants no loot, quests or events of its own, and it verifies
// no purchase. The host registers it for the address that a named PUN setting gives (Server.Start).
using System;
using System.Collections;
using System.Collections.Generic;
using Epic.DataCommon;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using Common.Operations.RequestAndResponse;
using Obravel.ClientServerAPI.Operations;
using Hashtable = System.Collections.Hashtable;

namespace GameServer
{
    public partial class Server : IPhotonServer
    {
        /// <summary>The game's own matchmaking mode: join a castle floor the server recommends.</summary>
        const byte RecommendedFloorMatching = 3;
        /// <summary>The key of the floor that a failed recommended join offers (Connection reads it).</summary>
        const byte OfferedFloorKey = 255;
        /// <summary>The castle's rooms are named after their floor (RoomName).</summary>
        const string CastleRoomPrefix = "CastleFloor";

        class Session
        {
            public Account Account;
            public string Secret;
            public string PlayerName;
            public ServerRoom Room;
            public int ActorNr;
        }

        class ServerRoom
        {
            public string Name;
            public int MaxPlayers;
            public bool IsOpen;
            public bool IsVisible;
            public Hashtable Properties;
            public int LastActorNr;
            public readonly Dictionary<int, PhotonPeer> Players = new Dictionary<int, PhotonPeer>();
            /// <summary>The raised events kept for the players who join later.</summary>
            public readonly List<EventData> Cache = new List<EventData>();
        }

        readonly Dictionary<PhotonPeer, Session> sessions = new Dictionary<PhotonPeer, Session>();
        readonly Dictionary<long, Account> accounts = new Dictionary<long, Account>();
        readonly Dictionary<string, ServerRoom> rooms = new Dictionary<string, ServerRoom>();
        string address;
        long lastId;

        /// <summary>Starts a server at the address that the named PUN settings give; the clients that use them reach it.</summary>
        public static Server Start(string settingsName)
        {
            Server server = new Server();
            server.address = ServerSettings.Load(settingsName).ServerAddress;
            PhotonPeer.RegisterServer(server.address, server);
            return server;
        }

        public void Stop()
        {
            PhotonPeer.UnregisterServer(address);
        }

        public void OnConnect(PhotonPeer client)
        {
            sessions[client] = new Session();
        }

        public void OnDisconnect(PhotonPeer client)
        {
            LeaveRoom(sessions[client]);
            sessions.Remove(client);
        }

        public void OnOperationRequest(PhotonPeer client, OperationRequest request)
        {
            Session session = sessions[client];
            OperationResponse response = new OperationResponse();
            response.OperationCode = request.OperationCode;
            response.Parameters = new Dictionary<byte, object>();
            try
            {
                if (session.Account == null && request.OperationCode != OperationCode.Authenticate)
                {
                    response.ReturnCode = (short)ErrorCode.OperationNotAllowedInCurrentState;
                    response.DebugMessage = "Not authenticated.";
                }
                else if (!Answer(client, session, request, response))
                {
                    return;
                }
            }
            catch (Exception e)
            {
                response.ReturnCode = (short)ErrorCode.InternalServerError;
                response.DebugMessage = e.Message;
            }
            response.Parameters = (Dictionary<byte, object>)Wire(response.Parameters);
            client.Deliver(response);
        }

        /// <summary>Fills the reply; false when nothing more goes out: a raised event or set properties have no reply, a join sent its own.</summary>
        bool Answer(PhotonPeer client, Session session, OperationRequest request, OperationResponse response)
        {
            Dictionary<byte, object> parameters = request.Parameters;
            switch (request.OperationCode)
            {
                case OperationCode.Authenticate:
                    Authenticate(session, Read<AuthenticateRequest>(parameters), response);
                    return true;
                case OperationCode.CreateGame:
                case OperationCode.JoinGame:
                case OperationCode.JoinRandomGame:
                    return !JoinRoom(client, session, request, response);
                case OperationCode.Leave:
                    if (!InRoom(session, response))
                    {
                        return true;
                    }
                    LeaveRoom(session);
                    return true;
                case OperationCode.SetProperties:
                    if (!InRoom(session, response))
                    {
                        return true;
                    }
                    Hashtable changes = (Hashtable)parameters[RoomParameterCode.Properties];
                    foreach (DictionaryEntry change in changes)
                    {
                        session.Room.Properties[change.Key] = change.Value;
                    }
                    SendToOthers(session, RoomEventCode.PropertiesChanged, RoomParameterCode.Properties, changes, false);
                    return false;
                case OperationCode.RaiseEvent:
                    if (!InRoom(session, response))
                    {
                        return true;
                    }
                    SendToOthers(session, (byte)parameters[RoomParameterCode.EventCode], RoomParameterCode.Data, parameters[RoomParameterCode.Data], (bool)parameters[RoomParameterCode.Cache]);
                    return false;
                default:
                    AnswerGameOperation(session, request, response);
                    return true;
            }
        }

        /// <summary>The request's own values, read with the game's shared request class.</summary>
        static T Read<T>(Dictionary<byte, object> parameters) where T : new()
        {
            T request = new T();
            ServerOperationMapper.SetObjectFromDictionary(parameters, request);
            return request;
        }

        /// <summary>
        /// Lists go out as ArrayLists, as the client's readers cast them, and tables of records with them.
        /// </summary>
        static object Wire(object value)
        {
            Dictionary<byte, object> table = value as Dictionary<byte, object>;
            if (table != null)
            {
                Dictionary<byte, object> copy = new Dictionary<byte, object>();
                foreach (KeyValuePair<byte, object> entry in table)
                {
                    copy[entry.Key] = Wire(entry.Value);
                }
                return copy;
            }
            IList list = value as IList;
            if (list != null && !(value is Array))
            {
                ArrayList copy = new ArrayList();
                foreach (object item in list)
                {
                    copy.Add(Wire(item));
                }
                return copy;
            }
            return value;
        }

        #region Authentication

        /// <summary>
        /// The custom authentication: the AuthData that the client sends names the sign-in; the account of that
        /// sign-in is found or made. The reply's secret opens the user info.
        /// </summary>
        void Authenticate(Session session, AuthenticateRequest request, OperationResponse response)
        {
            AuthData authData = request.ClientAuthenticationParams == null ? null : new AuthData(request.ClientAuthenticationParams);
            if (authData == null || string.IsNullOrEmpty(authData.LoginId) || authData.LoginId == AuthData.Empty)
            {
                response.ReturnCode = (short)ErrorCode.CustomAuthenticationFailed;
                response.DebugMessage = "No sign-in in the authentication.";
                return;
            }
            Account account = AccountOf(authData);
            UserAuthStateType state = UserAuthStateType.Normal;
            if (account == null)
            {
                account = NewAccount(authData);
                state = UserAuthStateType.NewUser;
            }
            else if (account.DeviceId != authData.DeviceId)
            {
                state = UserAuthStateType.NewDevice;
            }
            account.DeviceId = authData.DeviceId;
            session.Account = account;
            session.Secret = Guid.NewGuid().ToString("N");
            AuthenticateResponse reply = new AuthenticateResponse();
            reply.Secret = session.Secret;
            reply.AuthState = (byte)state;
            Put(response, reply);
        }

        /// <summary>The account that the sign-in is joined to (Account.Logins), or null.</summary>
        Account AccountOf(AuthData authData)
        {
            string loginId;
            return new List<Account>(accounts.Values).Find(account => account.Logins.TryGetValue((byte)authData.Kind, out loginId) && loginId == authData.LoginId);
        }

        /// <summary>
        /// A new account has the game's starting funds and potions (made from a social sign-in, with the bonus for one)
        /// and has finished no level; it holds the three heroes that a player chooses the leader from, each with the
        /// other two in its party and wearing its starting weapon and armour (ItemHelper), and the starting items that
        /// no hero wears.
        /// </summary>
        Account NewAccount(AuthData authData)
        {
            Account account = new Account();
            account.Id = ++lastId;
            account.Gold = GameParams.DefaultGold;
            account.Crystal = GameParams.DefaultCrystal;
            account.HealthPotions = GameParams.DefaultHealthPotions;
            account.ManaPotions = GameParams.DefaultManaPotions;
            account.LevelProgress = GameParams.DefaultLevelProgress;
            account.Reputation = GameParams.DefaultReputation;
            account.Logins[(byte)authData.Kind] = authData.LoginId;
            if (authData.Kind != LoginInfoKind.Guest)
            {
                GiveSocialBonus(account);
            }
            foreach (HeroType type in new[] { HeroType.AxeMan, HeroType.SwordsMan, HeroType.Archer })
            {
                account.Heroes.Add(NewHero(type));
            }
            foreach (BaseItemType item in ItemHelper.DefaultUserItems)
            {
                account.Items.Add(Account.ItemRecord(++lastId, (int)item, 0, 1));
            }
            foreach (AccountHero hero in account.Heroes)
            {
                hero.Party = account.Heroes.FindAll(other => other != hero).ConvertAll(other => other.Id).ToArray();
            }
            account.HeroId = account.Heroes[0].Id;
            accounts[account.Id] = account;
            return account;
        }

        /// <summary>A hero of the account, wearing its starting weapon and armour (ItemHelper).</summary>
        AccountHero NewHero(HeroType type)
        {
            AccountHero hero = new AccountHero();
            hero.Id = ++lastId;
            hero.Type = type;
            Dictionary<EquippedSlotType, BaseItemType> items;
            if (ItemHelper.DefaultHeroItemsDictionary.TryGetValue(type, out items))
            {
                foreach (KeyValuePair<EquippedSlotType, BaseItemType> item in items)
                {
                    hero.Inventory.Add(Account.ItemRecord(++lastId, (int)item.Value, (byte)item.Key, ItemHelper.DefaultItemCraftLevelOrCount(true)));
                }
            }
            return hero;
        }

        #endregion

        #region Rooms

        bool InRoom(Session session, OperationResponse response)
        {
            if (session.Room == null)
            {
                response.ReturnCode = (short)ErrorCode.OperationNotAllowedInCurrentState;
                response.DebugMessage = "Not in a room.";
            }
            return session.Room != null;
        }

        /// <summary>True when the player is in the room: the reply went out, and after it the events the room keeps.</summary>
        bool JoinRoom(PhotonPeer client, Session session, OperationRequest request, OperationResponse response)
        {
            Dictionary<byte, object> parameters = request.Parameters;
            object name;
            parameters.TryGetValue(RoomParameterCode.RoomName, out name);
            ServerRoom room = null;
            if (session.Room != null)
            {
                response.ReturnCode = (short)ErrorCode.OperationNotAllowedInCurrentState;
                response.DebugMessage = "Already in room " + session.Room.Name + ".";
                return false;
            }
            if (request.OperationCode == OperationCode.CreateGame)
            {
                if (name != null && rooms.ContainsKey((string)name))
                {
                    response.ReturnCode = (short)ErrorCode.GameIdAlreadyExists;
                    return false;
                }
                room = new ServerRoom();
                room.Name = (string)name ?? Guid.NewGuid().ToString();
                room.MaxPlayers = (int)parameters[RoomParameterCode.MaxPlayers];
                room.IsOpen = (bool)parameters[RoomParameterCode.IsOpen];
                room.IsVisible = (bool)parameters[RoomParameterCode.IsVisible];
                room.Properties = (Hashtable)parameters[RoomParameterCode.Properties];
                rooms[room.Name] = room;
            }
            else if (request.OperationCode == OperationCode.JoinGame)
            {
                if (!rooms.TryGetValue((string)name, out room))
                {
                    response.ReturnCode = (short)ErrorCode.GameDoesNotExist;
                    return false;
                }
                if (!room.IsOpen || room.Players.Count >= room.MaxPlayers)
                {
                    response.ReturnCode = (short)(room.IsOpen ? ErrorCode.GameFull : ErrorCode.GameClosed);
                    return false;
                }
            }
            else
            {
                bool recommended = (byte)parameters[RoomParameterCode.MatchmakingMode] == RecommendedFloorMatching;
                room = FindRandomRoom((Hashtable)parameters[RoomParameterCode.Properties], (int)parameters[RoomParameterCode.MaxPlayers], recommended);
                if (room == null)
                {
                    response.ReturnCode = (short)(recommended ? ErrorCode.NoRecommendedCastleMatchFound : ErrorCode.NoRandomMatchFound);
                    if (recommended)
                    {
                        response.Parameters[OfferedFloorKey] = (int)RecommendedFloor();
                    }
                    return false;
                }
            }
            session.Room = room;
            session.ActorNr = ++room.LastActorNr;
            session.PlayerName = (string)parameters[RoomParameterCode.PlayerName];
            room.Players[session.ActorNr] = client;
            Hashtable players = new Hashtable();
            foreach (KeyValuePair<int, PhotonPeer> player in room.Players)
            {
                players[player.Key] = sessions[player.Value].PlayerName;
            }
            response.Parameters[RoomParameterCode.RoomName] = room.Name;
            response.Parameters[RoomParameterCode.ActorNr] = session.ActorNr;
            response.Parameters[RoomParameterCode.MaxPlayers] = room.MaxPlayers;
            response.Parameters[RoomParameterCode.Properties] = room.Properties;
            response.Parameters[RoomParameterCode.Players] = players;
            Dictionary<byte, object> joined = new Dictionary<byte, object>();
            joined[RoomParameterCode.ActorNr] = session.ActorNr;
            joined[RoomParameterCode.PlayerName] = session.PlayerName;
            SendToOthers(session, RoomEventCode.Join, joined);
            client.Deliver(response);
            foreach (EventData cached in room.Cache)
            {
                client.Deliver(cached);
            }
            SendPlayersInRooms();
            return true;
        }

        /// <summary>An open, visible room with space whose properties hold the expected ones; for the recommended floor, a castle floor's.</summary>
        ServerRoom FindRandomRoom(Hashtable expected, int maxPlayers, bool castleOnly)
        {
            short floor;
            foreach (ServerRoom room in rooms.Values)
            {
                bool matches = room.IsOpen && room.IsVisible && room.Players.Count < room.MaxPlayers && (maxPlayers == 0 || maxPlayers == room.MaxPlayers)
                    && (!castleOnly || CastleFloor(room, out floor));
                foreach (DictionaryEntry property in expected)
                {
                    matches &= Equals(room.Properties[property.Key], property.Value);
                }
                if (matches)
                {
                    return room;
                }
            }
            return null;
        }

        /// <summary>The room forgets the player, and itself when it is empty.</summary>
        void LeaveRoom(Session session)
        {
            ServerRoom room = session.Room;
            if (room == null)
            {
                return;
            }
            Dictionary<byte, object> left = new Dictionary<byte, object>();
            left[RoomParameterCode.ActorNr] = session.ActorNr;
            SendToOthers(session, RoomEventCode.Leave, left);
            room.Players.Remove(session.ActorNr);
            session.Room = null;
            if (room.Players.Count == 0)
            {
                rooms.Remove(room.Name);
            }
            SendPlayersInRooms();
        }

        static bool CastleFloor(ServerRoom room, out short floor)
        {
            floor = 0;
            return room.Name.StartsWith(CastleRoomPrefix) && short.TryParse(room.Name.Substring(CastleRoomPrefix.Length), out floor);
        }

        /// <summary>The floor with the most players in an open castle room with space; the first floor when there is none.</summary>
        short RecommendedFloor()
        {
            short best = 1;
            int most = 0;
            short floor;
            foreach (ServerRoom room in rooms.Values)
            {
                if (CastleFloor(room, out floor) && room.IsOpen && room.Players.Count < room.MaxPlayers && room.Players.Count > most)
                {
                    best = floor;
                    most = room.Players.Count;
                }
            }
            return best;
        }

        void SendToOthers(Session session, byte code, byte key, object value, bool cache)
        {
            Dictionary<byte, object> parameters = new Dictionary<byte, object>();
            parameters[RoomParameterCode.ActorNr] = session.ActorNr;
            parameters[key] = value;
            EventData photonEvent = SendToOthers(session, code, parameters);
            if (cache)
            {
                session.Room.Cache.Add(photonEvent);
            }
        }

        EventData SendToOthers(Session session, byte code, Dictionary<byte, object> parameters)
        {
            EventData photonEvent = new EventData();
            photonEvent.Code = code;
            photonEvent.Parameters = parameters;
            foreach (KeyValuePair<int, PhotonPeer> player in session.Room.Players)
            {
                if (player.Key != session.ActorNr)
                {
                    player.Value.Deliver(photonEvent);
                }
            }
            return photonEvent;
        }

        void SendPlayersInRooms()
        {
            EventData stats = new EventData();
            stats.Code = RoomEventCode.AppStats;
            stats.Parameters = new Dictionary<byte, object>();
            int count = 0;
            foreach (ServerRoom room in rooms.Values)
            {
                count += room.Players.Count;
            }
            stats.Parameters[RoomParameterCode.PlayersInRooms] = count;
            foreach (PhotonPeer client in sessions.Keys)
            {
                client.Deliver(stats);
            }
        }

        #endregion
    }
}
