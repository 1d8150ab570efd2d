// Stand-in for the game's server (stubs/GameServer): the answers to the game's own operations, one for each
// code that the client sends (OperationCode in ActorProperties.cs, and CustomOperationCode of the typed
// operations). Each reads the request with the game's shared request class and builds its reply with the
// shared response class, plus the keys that the client's older readers take instead (noted where they are).
// What the server would decide from tables of its own (loot, quests, events, the data tables of a storage
// sync) it does not make up: those lists are empty. It pays a quest's reward by the game's own quest rules,
// and runs the game events that it is given, their rewards by the game's event rules. It charges and pays by
// the game's shared rules over the item database of the running game (InvDatabase): a hero's unlock
// (HeroHelper), a bought item or what a chest holds (ItemHelper, GearChestHelper, CraftHelper), a sold item
// (ItemHelper), a craft (CraftHelper), a skill (AbilityHelper), and a pack paid in funds instead of the store
// (ResourcesHelper); a purchase in the store it does not verify.
using System;
using System.Collections.Generic;
using Common.Operations.RequestAndResponse;
using Epic.Data.Common.QuestModel;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using Obravel.ClientServerAPI.Operations.RequestAndResponse;
using Parser = Obravel.ClientServerAPI.Utils.Parser;

namespace GameServer
{
    public partial class Server
    {
        /// <summary>The keys that AccountState.UpdateReceivedHeroes reads the heroes and the common items from.</summary>
        const byte HeroesKey = 200;
        const byte CommonItemsKey = 199;
        /// <summary>The key of the one item that a purchase gives (WingsSlot reads it).</summary>
        const byte BoughtItemKey = 198;
        /// <summary>The key that ChooseLevelUI, EventDetails and StarterPackPopup read their lists from.</summary>
        const byte ListKey = 195;
        /// <summary>The keys that AccountProgress reads the client data and its stored version (the hash it sent) from.</summary>
        const byte ClientDataKey = 128;
        const byte ClientDataVersionKey = 117;
        /// <summary>A personal message's event: the author's name and id, the text, and the time in ticks (ChatMessage).</summary>
        const byte AuthorNameKey = 215;
        const byte AuthorIdKey = 225;
        const byte TextKey = 177;
        const byte TimeKey = 176;
        const int MaxMessageLength = 1024;
        /// <summary>The server holds no data tables, so the storage it syncs is empty, at version 0.</summary>
        const int StorageVersion = 0;

        /// <summary>The game events that the server runs (GameEvent): none, unless they are added.</summary>
        public readonly List<GameEvent> GameEvents = new List<GameEvent>();

        /// <summary>Whether the accounts are offered the day's bonus (OfferDailyBonus), as the host sets it.</summary>
        public bool DailyBonus;

        void AnswerGameOperation(Session session, OperationRequest request, OperationResponse response)
        {
            Account account = session.Account;
            Dictionary<byte, object> p = request.Parameters;
            Dictionary<byte, object> item;
            switch ((CustomOperationCode)request.OperationCode)
            {
                case CustomOperationCode.UserInfo:
                    UserInfoRequest userInfo = Read<UserInfoRequest>(p);
                    if (userInfo.Secret != session.Secret)
                    {
                        Fail(response, ErrorCode.AppAuthSecretExpired, "The secret is not this session's.");
                        break;
                    }
                    account.Language = userInfo.Language;
                    OfferDailyBonus(account);
                    Put(response, new UserInfoResponse(account.UserRecord(), account.Quests, account.SocialRecords(), StorageVersion,
                        account.FinishLevelCode, account.HeroRecords(), account.Items, false));
                    PutHeroes(response, account);
                    break;
                case CustomOperationCode.ChangeName:
                    string name = Read<ChangeNameRequest>(p).NewName;
                    if (string.IsNullOrEmpty(name))
                    {
                        Fail(response, ErrorCode.UserNameNotCorrect, "No name.");
                    }
                    else if (new List<Account>(accounts.Values).Exists(other => other != account && other.PartyName == name))
                    {
                        Fail(response, ErrorCode.UserNameNotUnique, name + " is taken.");
                    }
                    else
                    {
                        account.PartyName = name;
                    }
                    break;
                case CustomOperationCode.ChangeLanguage:
                    account.Language = Read<ChangeLanguageRequest>(p).Language;
                    break;
                case CustomOperationCode.ChangeHero:
                    long heroId = Read<ChangeHeroRequest>(p).HeroId;
                    if (!account.Heroes.Exists(hero => hero.Id == heroId))
                    {
                        Fail(response, (short)CustomErrorCode.ChangeHeroFailed, "No hero " + heroId + ".");
                        break;
                    }
                    account.HeroId = heroId;
                    Put(response, new ChangeHeroResponse(account.HeroRecords(), account.Items));
                    PutHeroes(response, account);
                    break;
                case CustomOperationCode.UnlockHero:
                    HeroType heroType = (HeroType)Read<UnlockHeroRequest>(p).HeroType;
                    if (account.Heroes.Exists(hero => hero.Type == heroType))
                    {
                        Fail(response, (short)CustomErrorCode.UnlockHeroFailed, heroType + " is unlocked already.");
                        break;
                    }
                    // The hero's price (HeroHelper), which the mage waives once every starting hero has reached level 20.
                    Funds price = HeroHelper.GetHeroPriceUnlock(heroType);
                    if (heroType == HeroType.Mage && account.Heroes.TrueForAll(hero => !HeroHelper.DefaultTypes.Contains(hero.Type) || ExpHelper.Calc(hero.Exp).level >= 20))
                    {
                        price = new Funds(0, 0, 0);
                    }
                    if (!Charge(account, price))
                    {
                        Fail(response, (short)CustomErrorCode.UnlockHeroFailed, "Not enough funds to unlock " + heroType + ".");
                        break;
                    }
                    Unlock(account, heroType);
                    Put(response, new UnlockHeroResponse(account.HeroRecords(), account.Items));
                    PutHeroes(response, account);
                    PutFunds(response, account);
                    break;
                case CustomOperationCode.BuyItem:
                    BuyItem(account, Read<BuyItemRequest>(p).TypeId, response);
                    break;
                case CustomOperationCode.SellItem:
                    long soldId = Read<SellItemRequest>(p).ItemId;
                    List<Dictionary<byte, object>> owner = account.FindItem(soldId, out item);
                    if (owner == null)
                    {
                        Fail(response, (short)CustomErrorCode.SellItemFailed, "No item " + soldId + ".");
                        break;
                    }
                    // The price that the client shows (InvGameItem.SellPrice).
                    Pay(account, GameItem(item).SellPrice);
                    owner.Remove(item);
                    SellItemResponse sold = new SellItemResponse();
                    sold.ItemId = soldId;
                    Put(response, sold);
                    PutFunds(response, account);
                    break;
                case CustomOperationCode.ExtendItem:
                    ExtendItem(account, Read<ExtendItemRequest>(p), response);
                    break;
                case CustomOperationCode.UpdateInventory:
                    UpdateInventoryRequest inventory = Read<UpdateInventoryRequest>(p);
                    AccountHero holder = account.Heroes.Find(hero => hero.Type == (HeroType)inventory.HeroType);
                    if (holder == null)
                    {
                        Fail(response, (short)CustomErrorCode.UpdateInventoryFailed, "No hero " + (HeroType)inventory.HeroType + ".");
                        break;
                    }
                    // The client sends only what the hero wears: what he wore before goes back to the common items, and
                    // each of the account's items that he wears now comes to him from where it was, in its new slot.
                    holder.Inventory.ForEach(taken => taken[(byte)PX.Slot] = (byte)EquippedSlotType.None);
                    account.Items.AddRange(holder.Inventory);
                    holder.Inventory.Clear();
                    foreach (ExitGames.Client.Photon.Hashtable table in inventory.Inventory)
                    {
                        Dictionary<byte, object> sent = Record(table);
                        List<Dictionary<byte, object>> wornOwner = account.FindItem(Convert.ToInt64(sent[(byte)PX.ItemId]), out item);
                        if (wornOwner != null)
                        {
                            wornOwner.Remove(item);
                            item[(byte)PX.Slot] = sent[(byte)PX.Slot];
                            holder.Inventory.Add(item);
                        }
                    }
                    break;
                case CustomOperationCode.UseItem:
                    long usedId = Read<UseItemRequest>(p).ItemId;
                    if (!RemoveItem(account, usedId))
                    {
                        Fail(response, (short)CustomErrorCode.UseItemFailed, "No item " + usedId + ".");
                    }
                    break;
                case CustomOperationCode.FinishLevel:
                    FinishLevelRequest level = Read<FinishLevelRequest>(p);
                    // The fight's revives are paid now, each at ReviveHelper's price; a finish whose revives can't be
                    // paid counts as not won: its reply is 1, NotEnoughResources, which the client accepts too.
                    Funds revives = new Funds(0, 0, 0);
                    for (int revive = 0; revive < level.ReviveCount; revive++)
                    {
                        revives += ReviveHelper.GetFunds(revive);
                    }
                    bool won = Charge(account, revives) && level.IsCompleted;
                    account.Gold += level.Gold;
                    account.Crystal += level.Crystal;
                    account.Ratings[(int)RatingType.GoldMiners] += level.Gold;
                    account.Ratings[(int)RatingType.CrystalMiners] += level.Crystal;
                    CountKills(account, level.MobsKill);
                    Array.ForEach(level.UsedItemIds, used => RemoveItem(account, used));
                    account.FinishLevelCode = level.FinishLevelCode;
                    if (won)
                    {
                        account.LevelProgress = Math.Max(account.LevelProgress, level.LevelId);
                        AddExp(account, FinishLevelHelper.GetExp(level.LevelId, ExpHelper.Calc(account.Leader.Exp).level));
                    }
                    Put(response, new FinishLevelResponse(null, 0, level.FinishLevelCode));
                    Finish(response, account, won);
                    break;
                case CustomOperationCode.FinishRaid:
                    FinishRaidRequest raid = Read<FinishRaidRequest>(p);
                    CountKills(account, raid.MobsKill);
                    if (raid.IsCompleted)
                    {
                        RaidType raidType = (RaidType)raid.RaidType;
                        account.Ratings[(int)(raidType == RaidType.Dragon ? RatingType.DragonKillers : RatingType.NazgulKillers)]++;
                        Pay(account, FinishRaidHelper.GetFunds(raidType, raid.RaidBossLevel));
                        account.Reputation += FinishRaidHelper.GetReputation(raidType, raid.RaidBossLevel);
                        AddExp(account, FinishRaidHelper.GetExperience(raidType, raid.RaidBossLevel));
                    }
                    Put(response, new FinishRaidResponse(null, 0, raid.FinishLevelCode));
                    Finish(response, account, raid.IsCompleted);
                    break;
                case CustomOperationCode.FinishTheDungeon:
                    FinishTheDungeonRequest dungeon = Read<FinishTheDungeonRequest>(p);
                    account.Gold += dungeon.Gold;
                    account.Ratings[(int)RatingType.GoldMiners] += dungeon.Gold;
                    CountKills(account, dungeon.MobsKill);
                    if (dungeon.IsCompleted)
                    {
                        SetDungeon(account, (DungeonType)dungeon.DungeonType, 1);
                    }
                    Put(response, new FinishTheDungeonResponse(null, 0, account.DungeonInfo));
                    Finish(response, account, dungeon.IsCompleted);
                    break;
                case CustomOperationCode.FinishTowerLevel:
                    FinishTowerLevelRequest tower = Read<FinishTowerLevelRequest>(p);
                    short floor;
                    int score;
                    FinishTowerLevelHelper.ParseTowerInfo(account.TowerInfo, out floor, out score);
                    if (tower.IsCompleted && tower.TowerLevel > floor)
                    {
                        // The run's floors, from the one above the highest cleared before, pay with the run's bonus; the
                        // run's score is kept, as the client keeps it.
                        Funds towerReward;
                        FinishTowerLevelHelper.GetReward((short)(floor + 1), tower.TowerLevel, out towerReward, out score, true);
                        Pay(account, towerReward);
                        account.TowerInfo = score * 1000 + tower.TowerLevel;
                        account.Ratings[(int)RatingType.Tower] = tower.TowerLevel;
                    }
                    Put(response, new FinishTowerLevelResponse(account.TowerInfo, 0));
                    Finish(response, account, tower.IsCompleted);
                    break;
                case CustomOperationCode.Revive:
                    byte reviveNumber = Read<ReviveRequest>(p).ReviveNumber;
                    if (!Charge(account, ReviveHelper.GetFunds(reviveNumber)))
                    {
                        Fail(response, (short)CustomErrorCode.ReviveFailed, "Not enough funds for revive " + reviveNumber + ".");
                        break;
                    }
                    PutFunds(response, account);
                    break;
                case CustomOperationCode.UpdateBaseItems:
                    Read<UpdateBaseItemsRequest>(p);
                    break;
                case CustomOperationCode.QuestList:
                    Put(response, new QuestListResponse(account.Quests));
                    break;
                case CustomOperationCode.CompleteQuest:
                case CustomOperationCode.CancelQuest:
                case CustomOperationCode.AcceptQuest:
                    AnswerQuest(account, (CustomOperationCode)request.OperationCode, p, response);
                    break;
                case CustomOperationCode.ChangeLocalQuest:
                    ChangeLocalQuestRequest localQuest = Read<ChangeLocalQuestRequest>(p);
                    for (int status = (int)LocalQuestStatus.Accept; status < (int)LocalQuestStatus.Refuse; status++)
                    {
                        long bit = 1L << (status * 21 + localQuest.Id);
                        account.LocalQuests = status == localQuest.Status ? account.LocalQuests | bit
                            : localQuest.LocalQuestStatus == LocalQuestStatus.Refuse ? account.LocalQuests & ~bit : account.LocalQuests;
                    }
                    Put(response, new ChangeLocalQuestResponse(account.LocalQuests, null));
                    if (localQuest.LocalQuestStatus == LocalQuestStatus.Reward)
                    {
                        PayReward(account, LocalQuest.GetReward((LocalQuests)localQuest.Id), response);
                    }
                    break;
                case CustomOperationCode.TalkNpc:
                    Read<TalkNpcRequest>(p);
                    Put(response, new TalkNpcResponse(new List<Dictionary<byte, object>>()));
                    break;
                case CustomOperationCode.BuyResources:
                    BuyResources(account, Read<BuyResourcesRequest>(p), response);
                    break;
                case CustomOperationCode.UpgradeSkill:
                    int skill = Read<UpgradeSkillRequest>(p).SkillNumber;
                    AccountHero leader = account.Leader;
                    AbilityType ability = (AbilityType)skill;
                    byte abilityLevel = (byte)(leader.Skills >> skill * 8 & 0xFF);
                    int leaderLevel = ExpHelper.Calc(leader.Exp).level;
                    // A locked ability opens from its hero level on (GetAbilityTypeForUnlockByLevel), an open one rises
                    // from the level that GetAllowedCharacterLevel names; either costs AbilityHelper.GetFunds.
                    bool levelReached = abilityLevel == AbilityHelper.LockAbilityValue ? AbilityHelper.GetAbilityTypeForUnlockByLevel(leaderLevel) >= ability
                        : leaderLevel >= AbilityHelper.GetAllowedCharacterLevel(ability, abilityLevel);
                    if (skill >= AbilityHelper.SkillCount || abilityLevel >= AbilityHelper.MaxAbilityLevel || !levelReached
                        || !Charge(account, AbilityHelper.GetFunds(abilityLevel, ability)))
                    {
                        Fail(response, (short)CustomErrorCode.UpgradeSkillFailed, "Skill " + skill + " can't be raised at level " + leaderLevel + ", or not enough funds.");
                        break;
                    }
                    leader.Skills += 1L << skill * 8;
                    PutFunds(response, account);
                    break;
                case CustomOperationCode.SendMessage:
                    SendMessage(session, Read<SendMessageRequest>(p), response);
                    break;
                case CustomOperationCode.RelationList:
                    List<Dictionary<byte, object>> relations = new List<Dictionary<byte, object>>();
                    foreach (KeyValuePair<long, byte> relation in account.Relations)
                    {
                        Account other = accounts[relation.Key];
                        RelationResponseData data = new RelationResponseData();
                        data.UserId = other.Id;
                        data.UserName = other.PartyName;
                        data.RelationType = relation.Value;
                        data.Online = IsOnline(other);
                        string socialId;
                        other.Logins.TryGetValue((byte)LoginInfoKind.Facebook, out socialId);
                        data.SocialId = socialId;
                        relations.Add(data.Serialize());
                    }
                    Put(response, new RelationListResponse(relations));
                    break;
                case CustomOperationCode.ChangeRelation:
                    ChangeRelationRequest change = Read<ChangeRelationRequest>(p);
                    if (!accounts.ContainsKey(change.UserId) || change.UserId == account.Id)
                    {
                        Fail(response, (short)CustomErrorCode.ChangeRelationFailed, "No user " + change.UserId + ".");
                    }
                    else if (change.RelationType == (byte)RelationType.None || change.RelationType == (byte)RelationType.Removed)
                    {
                        account.Relations.Remove(change.UserId);
                    }
                    else
                    {
                        account.Relations[change.UserId] = change.RelationType;
                    }
                    break;
                case CustomOperationCode.OnlineFriends:
                    Put(response, new FriendOnlineResponse(Friends(account).FindAll(IsOnline).ConvertAll(friend => friend.Id)));
                    break;
                case CustomOperationCode.RatingList:
                    RatingListRequest rating = Read<RatingListRequest>(p);
                    List<Dictionary<byte, object>> ratings = new List<Dictionary<byte, object>>();
                    List<Account> rated = Rated(rating.RatingType);
                    foreach (Account ratedAccount in rated.GetRange(Math.Min(rating.Skip, rated.Count), Math.Min(rating.Take, Math.Max(rated.Count - rating.Skip, 0))))
                    {
                        Dictionary<byte, object> record = new Dictionary<byte, object>();
                        record[(byte)PX.UserID] = ratedAccount.Id;
                        record[(byte)PX.PartyName] = ratedAccount.PartyName;
                        record[(byte)PX.Rating] = rating.RatingType;
                        record[(byte)PX.RatingValue] = RatingValue(ratedAccount, rating.RatingType);
                        ratings.Add(record);
                    }
                    Put(response, new RatingListResponse(ratings));
                    break;
                case CustomOperationCode.HeroProfile:
                    long userId = Read<HeroProfileRequest>(p).UserId;
                    Account profile;
                    if (!accounts.TryGetValue(userId, out profile))
                    {
                        Fail(response, (short)CustomErrorCode.HeroProfileFailed, "No user " + userId + ".");
                        break;
                    }
                    AccountHero shown = profile.Leader;
                    byte relationType;
                    account.Relations.TryGetValue(userId, out relationType);
                    int maxLevel = MaxLevel(profile);
                    Put(response, new Common.Operations.RequestAndResponse.HeroProfileResponse(profile.Id, shown.Id, shown.Exp, (byte)shown.Type,
                        profile.PartyName, shown.Skills, shown.Inventory, relationType, IsOnline(profile), profile.LevelProgress, maxLevel,
                        profile.Reputation, profile.Ratings[(int)RatingType.BossKillers], profile.Ratings[(int)RatingType.MobKillers],
                        Rated((byte)RatingType.Reputations).IndexOf(profile) + 1, Friends(profile).Count));
                    break;
                case CustomOperationCode.Cheat:
                    CheatRequest cheat = Read<CheatRequest>(p);
                    account.Leader.Exp += Math.Max(cheat.Experience, 0);
                    account.LevelProgress = Math.Max(account.LevelProgress, cheat.LevelProgress);
                    break;
                case CustomOperationCode.CastleLevelInfo:
                    List<Dictionary<byte, object>> levels = new List<Dictionary<byte, object>>();
                    foreach (ServerRoom room in rooms.Values)
                    {
                        short castleFloor;
                        if (CastleFloor(room, out castleFloor))
                        {
                            Dictionary<byte, object> record = new Dictionary<byte, object>();
                            record[(byte)CustomParameterCode.CastleLevel] = castleFloor;
                            record[(byte)CustomParameterCode.CastleCount] = (byte)room.Players.Count;
                            record[(byte)CustomParameterCode.FriendCount] = (byte)new List<PhotonPeer>(room.Players.Values).FindAll(player => Friends(account).Contains(sessions[player].Account)).Count;
                            levels.Add(record);
                        }
                    }
                    Put(response, new CastleLevelInfoResponse(levels));
                    response.Parameters[ListKey] = levels;
                    break;
                case CustomOperationCode.HeroesForParty:
                    Read<HeroesForPartyRequest>(p);
                    Put(response, new HeroesForPartyResponse(Friends(account).ConvertAll(other => other.HeroRecord(other.Leader)),
                        TopPlayers(account).ConvertAll(other => other.HeroRecord(other.Leader))));
                    break;
                case CustomOperationCode.BuyHeroForParty:
                    // The client sends the hero in the leader's party slot, then the one hired for it: one of the
                    // account's own, or the leader of one of the accounts that HeroesForParty offers.
                    BuyHeroForPartyRequest hire = Read<BuyHeroForPartyRequest>(p);
                    int slot = Array.IndexOf(account.Leader.Party, hire.HeroId);
                    List<Account> offered = Friends(account);
                    offered.AddRange(TopPlayers(account));
                    if (slot < 0 || !account.Heroes.Exists(hero => hero.Id == hire.NewHeroId) && !offered.Exists(other => other.HeroId == hire.NewHeroId)
                        || !Charge(account, hire.Funds))
                    {
                        Fail(response, (short)CustomErrorCode.BuyHeroForPartyFailed, "No hero " + hire.HeroId + " in the party or " + hire.NewHeroId + " to hire, or not enough funds.");
                        break;
                    }
                    account.Leader.Party[slot] = hire.NewHeroId;
                    PutFunds(response, account);
                    break;
                case CustomOperationCode.MagicBox:
                    // A box gives MagicBoxHelper's count of crystals for its type, while the account has boxes left.
                    BaseItemType boxType = (BaseItemType)Read<MagicBoxRequest>(p).TypeId;
                    if (!MagicBoxHelper.IsAvailableByCount(account.MagicBoxCount))
                    {
                        Fail(response, (short)CustomErrorCode.MagicBoxFailed, "No magic box left.");
                        break;
                    }
                    account.MagicBoxCount++;
                    Pay(account, new Funds(0, MagicBoxHelper.GetCount(boxType, (LevelProgressType)account.LevelProgress)));
                    PutFunds(response, account);
                    break;
                case CustomOperationCode.GameEventList:
                    Read<GameEventListRequest>(p);
                    GameEventListResponse events = new GameEventListResponse();
                    events.News = new string[0];
                    events.GameEvents = GameEvents.ConvertAll(gameEvent => new Dictionary<byte, object>
                    {
                        { (byte)PX.GameEventID, gameEvent.Id }, { (byte)PX.GameEventType, (byte)gameEvent.Type },
                        { (byte)PX.GameEventBirthday, gameEvent.Created }, { (byte)PX.GameEventExpire, gameEvent.Finished }
                    });
                    Put(response, events);
                    break;
                case CustomOperationCode.GameEventInfoList:
                    GameEvent shownEvent = GameEvents.Find(gameEvent => gameEvent.Id == Read<GameEventInfoListRequest>(p).GameEventId);
                    if (shownEvent == null)
                    {
                        Fail(response, (short)CustomErrorCode.GameEventInfoListFailed, "No such game event.");
                        break;
                    }
                    List<Dictionary<byte, object>> standings = Standings(shownEvent);
                    Put(response, new GameEventInfoListResponse(standings, shownEvent.Rewarded.Contains(account.Id)));
                    response.Parameters[ListKey] = standings;
                    break;
                case CustomOperationCode.GameEventReward:
                    GameEvent rewardedEvent = GameEvents.Find(gameEvent => gameEvent.Id == Read<GameEventRewardRequest>(p).GameEventId);
                    Dictionary<byte, object> standing = rewardedEvent == null || rewardedEvent.Rewarded.Contains(account.Id) || rewardedEvent.Finished >= Util.Now ? null
                        : Standings(rewardedEvent).Find(record => (long)record[(byte)PX.UserID] == account.Id);
                    if (standing == null)
                    {
                        Fail(response, (short)CustomErrorCode.GameEventRewardFailed, "No reward of this game event, or taken.");
                        break;
                    }
                    Funds eventFunds;
                    int reputation;
                    Epic.DataCommon.Helpers.GameEventHelpers.HelperLibrary.GetInstance(rewardedEvent.Type).Reward(
                        (int)standing[(byte)PX.GameEvent0Position], (int)standing[(byte)PX.GameEvent0Value], out eventFunds, out reputation);
                    rewardedEvent.Rewarded.Add(account.Id);
                    Pay(account, eventFunds);
                    account.Reputation += reputation;
                    PutFunds(response, account);
                    break;
                case CustomOperationCode.ConnectAuth:
                    ConnectRequest connect = Read<ConnectRequest>(p);
                    AuthData authData = new AuthData(connect.AuthParams);
                    Account holderOfLogin = AccountOf(authData);
                    if (holderOfLogin != null && holderOfLogin != account && !connect.Force)
                    {
                        Fail(response, ErrorCode.ConnectFailedInUse, "The sign-in belongs to another account.");
                        break;
                    }
                    if (holderOfLogin != null)
                    {
                        holderOfLogin.Logins.Remove((byte)authData.Kind);
                    }
                    account.Logins[(byte)authData.Kind] = authData.LoginId;
                    GiveSocialBonus(account);
                    PutFunds(response, account);
                    response.Parameters[ParameterCode.SocialConnects] = account.SocialRecords();
                    break;
                case CustomOperationCode.DisConnectAuth:
                    byte kind = Read<DisConnectRequest>(p).LoginInfoKind;
                    if (!account.Logins.ContainsKey(kind) || account.Logins.Count == 1)
                    {
                        Fail(response, ErrorCode.DisConnectFailed, "The sign-in is not joined, or is the only one.");
                        break;
                    }
                    account.Logins.Remove(kind);
                    response.Parameters[ParameterCode.SocialConnects] = account.SocialRecords();
                    break;
                case CustomOperationCode.EnterTheTower:
                    Read<EnterTheTowerRequest>(p);
                    short highestFloor;
                    int towerScore;
                    FinishTowerLevelHelper.ParseTowerInfo(account.TowerInfo, out highestFloor, out towerScore);
                    if (!Charge(account, FinishTowerLevelHelper.GetEnterFunds(highestFloor)))
                    {
                        Fail(response, (short)CustomErrorCode.EnterTheTowerFailed, "Not enough funds to enter the tower.");
                        break;
                    }
                    PutFunds(response, account);
                    break;
                case CustomOperationCode.UpdateClientData:
                    ClientDataRequest clientData = Read<ClientDataRequest>(p);
                    account.ClientData = clientData.ClientData;
                    account.ClientDataHash = clientData.Hash;
                    Put(response, new ClientDataResponse(null, account.ClientDataHash));
                    response.Parameters[ClientDataVersionKey] = account.ClientDataHash;
                    break;
                case CustomOperationCode.GetClientData:
                    Put(response, new ClientDataResponse(account.ClientData, account.ClientDataHash));
                    response.Parameters[ClientDataKey] = account.ClientData;
                    break;
                case CustomOperationCode.SocialShare:
                case CustomOperationCode.Fyber:
                    break;
                case CustomOperationCode.UpdateFBFrieds:
                    List<string> facebookIds = new List<string>(Read<UpdateSocialFriendsRequest>(p).Ids);
                    foreach (Account other in accounts.Values)
                    {
                        string facebookId;
                        if (other != account && other.Logins.TryGetValue((byte)LoginInfoKind.Facebook, out facebookId) && facebookIds.Contains(facebookId)
                            && !account.Relations.ContainsKey(other.Id))
                        {
                            account.Relations[other.Id] = (byte)RelationType.FbFriend;
                        }
                    }
                    break;
                case CustomOperationCode.Achievements:
                    Read<AchievementsRequest>(p);
                    AchievementsResponce achievements = new AchievementsResponce();
                    achievements.Achievements = new Dictionary<byte, object>();
                    Put(response, achievements);
                    break;
                case CustomOperationCode.UploadClientLog:
                    account.ClientLog = Read<UploadClientLogsRequest>(p).LogBytes;
                    break;
                case CustomOperationCode.SyncStorage:
                    Read<SyncStorageRequest>(p);
                    response.Parameters[(byte)PX.StorageVersion] = StorageVersion;
                    break;
                case CustomOperationCode.UnlockTheDungeon:
                    SetDungeon(account, (DungeonType)Read<UnlockTheDungeonRequest>(p).DungeonType, 0);
                    Put(response, new UnlockTheDungeonResponse(account.DungeonInfo));
                    break;
                case CustomOperationCode.Registrate:
                    RegistrateRequest registration = Read<RegistrateRequest>(p);
                    RegistrateResponse registered = new RegistrateResponse();
                    registered.Name = registration.Name;
                    registered.Token = registration.Token;
                    registered.Secret = session.Secret;
                    Put(response, registered);
                    break;
                case CustomOperationCode.GetRecommendedCastle:
                    Read<GetRecommendedCastleRequest>(p);
                    Put(response, new GetRecommendedCastleResponce(RecommendedFloor()));
                    break;
                case CustomOperationCode.FyberTransaction:
                    Put(response, new FyberTransactionResponce(Guid.NewGuid().ToString("N"), null));
                    break;
                default:
                    Fail(response, ErrorCode.InvalidOperationCode, "Unknown operation " + request.OperationCode + ".");
                    break;
            }
        }

        static void Fail(OperationResponse response, int code, string message)
        {
            response.ReturnCode = (short)code;
            response.DebugMessage = message;
        }

        /// <summary>The shared response's parameters; what it leaves unset stays out.</summary>
        static void Put(OperationResponse response, BaseResponse reply)
        {
            foreach (KeyValuePair<byte, object> parameter in reply.ToDictionary())
            {
                if (parameter.Value != null)
                {
                    response.Parameters[parameter.Key] = parameter.Value;
                }
            }
        }

        /// <summary>
        /// The account's heroes, with the other accounts' heroes hired into its parties (the client finds a party's
        /// heroes among the heroes it was sent), and the common items.
        /// </summary>
        void PutHeroes(OperationResponse response, Account account)
        {
            List<Dictionary<byte, object>> heroes = account.HeroRecords();
            foreach (Account other in accounts.Values)
            {
                foreach (AccountHero hired in other.Heroes)
                {
                    if (other != account && account.Heroes.Exists(hero => Array.IndexOf(hero.Party, hired.Id) >= 0))
                    {
                        heroes.Add(other.HeroRecord(hired));
                    }
                }
            }
            response.Parameters[HeroesKey] = heroes;
            response.Parameters[CommonItemsKey] = account.Items;
        }

        /// <summary>The funds, which CustomNetwork.PostProcess sets from a reply.</summary>
        static void PutFunds(OperationResponse response, Account account)
        {
            response.Parameters[(byte)CustomParameterCode.Gold] = account.Gold;
            response.Parameters[(byte)CustomParameterCode.Crystal] = account.Crystal;
            response.Parameters[(byte)CustomParameterCode.Teeth] = account.Teeth;
            response.Parameters[(byte)CustomParameterCode.Reputation] = account.Reputation;
        }

        /// <summary>Takes the price off the account's funds; false, with nothing taken, when it cannot pay.</summary>
        static bool Charge(Account account, Funds price)
        {
            if (price.Gold > account.Gold || price.Crystal > account.Crystal || price.Teeth > account.Teeth)
            {
                return false;
            }
            account.Gold -= price.Gold;
            account.Crystal -= price.Crystal;
            account.Teeth -= price.Teeth;
            return true;
        }

        /// <summary>Adds the funds to the account's.</summary>
        static void Pay(Account account, Funds funds)
        {
            account.Gold += funds.Gold;
            account.Crystal += funds.Crystal;
            account.Teeth += funds.Teeth;
        }

        /// <summary>A finished fight answers 0 for a win and 1 for a loss, which the client takes as accepted too, with the funds.</summary>
        static void Finish(OperationResponse response, Account account, bool won)
        {
            response.ReturnCode = (short)(won ? 0 : 1);
            PutFunds(response, account);
        }

        /// <summary>An item used or spent: a potion (the client sends a used one by ItemType's id) off its count, anything
        /// else from the items.</summary>
        static bool RemoveItem(Account account, long itemId)
        {
            if (itemId == (long)ItemType.HealthPotion || itemId == (long)ItemType.ManaPotion)
            {
                bool health = itemId == (long)ItemType.HealthPotion;
                if ((health ? account.HealthPotions : account.ManaPotions) == 0)
                {
                    return false;
                }
                account.HealthPotions -= health ? 1 : 0;
                account.ManaPotions -= health ? 0 : 1;
                return true;
            }
            Dictionary<byte, object> item;
            List<Dictionary<byte, object>> owner = account.FindItem(itemId, out item);
            return owner != null && owner.Remove(item);
        }

        /// <summary>An item table that the client sends, as a record.</summary>
        static Dictionary<byte, object> Record(ExitGames.Client.Photon.Hashtable table)
        {
            Dictionary<byte, object> record = new Dictionary<byte, object>();
            foreach (KeyValuePair<object, object> entry in table)
            {
                record[Convert.ToByte(entry.Key)] = entry.Value;
            }
            return record;
        }

        /// <summary>The item of a record, with its base item, prices and craft from the game's item database (InvDatabase).</summary>
        static InvGameItem GameItem(Dictionary<byte, object> record)
        {
            return new InvGameItem(ItemResponseData.Deserialize(record));
        }

        /// <summary>An item given to the account, as its record: potions to its counts, as the client keeps them too
        /// (AccountState.AddGeneratedItems), anything else to its common items.</summary>
        Dictionary<byte, object> Give(Account account, int typeId, int levelOrCount)
        {
            Dictionary<byte, object> given = Account.ItemRecord(++lastId, typeId, 0, levelOrCount);
            if (typeId == (int)BaseItemType.LifePotion)
            {
                account.HealthPotions += levelOrCount;
            }
            else if (typeId == (int)BaseItemType.ManaPotion)
            {
                account.ManaPotions += levelOrCount;
            }
            else
            {
                account.Items.Add(given);
            }
            return given;
        }

        /// <summary>Unlocks a hero, with the account's first two heroes in his party.</summary>
        void Unlock(Account account, HeroType type)
        {
            AccountHero unlocked = NewHero(type);
            unlocked.Party = account.Heroes.GetRange(0, Math.Min(2, account.Heroes.Count)).ConvertAll(hero => hero.Id).ToArray();
            account.Heroes.Add(unlocked);
        }

        /// <summary>
        /// A purchase in a shop, at the price that the shop shows and checks (InvBaseItem.BuyPrice over the item
        /// database's price): the item at its own default level or count (a weapon or armour at the default craft cap,
        /// ItemHelper; a stack of potions that many of its potion, which the client shows as the stack again,
        /// Inventory.ShowItemBoughtAlert), or what a chest holds (ChestItem).
        /// </summary>
        void BuyItem(Account account, int typeId, OperationResponse response)
        {
            InvBaseItem bought = InvDatabase.Instance != null ? InvDatabase.Instance.GetItem(typeId) : null;
            InvGameItem content = bought == null ? null
                : bought.slot == SlotType.GemChest || bought.slot == SlotType.GearChest ? ChestItem(bought, bought.type != HeroType.Any ? bought.type : account.Leader.Type)
                : InvBaseItem.IsPotion(typeId) ? new InvGameItem(typeId == (int)BaseItemType.ManaPotion || typeId >= (int)BaseItemType.ManaPotionX5
                    ? (int)BaseItemType.ManaPotion : (int)BaseItemType.LifePotion, bought.defaultItemOrCount)
                : new InvGameItem(typeId, Array.IndexOf(CraftHelper.CraftableSlots, bought.slot) >= 0 ? ItemHelper.DefaultItemCraftLevelOrCount(true) : bought.defaultItemOrCount);
            if (content == null || !Charge(account, bought.BuyPrice))
            {
                Fail(response, (short)CustomErrorCode.BuyItemFailed, "No item " + typeId + " for sale, or not enough funds.");
                return;
            }
            Dictionary<byte, object> given = Give(account, content.baseItemID, content.ItemLevelOrCount);
            Put(response, new BuyItemResponse(new List<Dictionary<byte, object>> { given }));
            response.Parameters[BoughtItemKey] = given;
            PutFunds(response, account);
        }

        /// <summary>
        /// What a chest holds by the game's chest rules, drawn from the item database for the hero (the chest's, else
        /// the leader's, as the shops offer); null when it holds nothing that the chest can give. A gem chest gives one of
        /// the hero's gems, drawn by their chances in a chest (CraftHelper.GemParams: a crystal chest's, bought with
        /// crystals, or a regular one's). A gear chest gives a weapon or armour at a craft cap drawn from the chest's
        /// (GearChestHelper): the legendary chest one of legendary quality, the others one that is not; the gold chest
        /// one worth at least MinItemSellPriceForGoldChest, but as often as GoldChestLikeCrystalChestProbability it gives
        /// as the crystal chest does.
        /// </summary>
        static InvGameItem ChestItem(InvBaseItem chest, HeroType hero)
        {
            List<InvBaseItem> items = InvDatabase.Instance.items;
            if (chest.slot == SlotType.GemChest)
            {
                bool crystal = chest.BuyPrice.Crystal > 0;
                Func<InvBaseItem, float> chance = item =>
                {
                    CraftHelper.GemParams gem = CraftHelper.GetGemParams((BaseItemType)item.id16);
                    return gem == null || gem.Type != hero ? 0 : crystal ? gem.ChestChanceCrystal : gem.ChestChanceRegular;
                };
                double roll = 0;
                items.ForEach(item => roll += chance(item));
                roll *= Util.RandomRange();
                foreach (InvBaseItem item in items)
                {
                    roll -= chance(item);
                    if (roll < 0)
                    {
                        return new InvGameItem(item.id16, item.defaultItemOrCount);
                    }
                }
                return null;
            }
            bool legendary = chest.id16 == (int)BaseItemType.GearChestLegendary;
            bool gold = chest.id16 == (int)BaseItemType.GearChestRegular && Util.RandomRange() >= GearChestHelper.GoldChestLikeCrystalChestProbability;
            int[] caps = legendary ? GearChestHelper.MaxCraftLevelsForLegendaryChest
                : gold ? GearChestHelper.MaxCraftLevelsForGoldChest : GearChestHelper.MaxCraftLevelsForCrystalChest;
            int level;
            CraftHelper.CraftParamsToItemLevel(0, 0, caps[Util.RandomRange(0, caps.Length)], out level);
            List<InvBaseItem> gear = items.FindAll(item => Array.IndexOf(CraftHelper.CraftableSlots, item.slot) >= 0 && (item.type == hero || item.type == HeroType.Any)
                && (item.quality == QualityType.Legendary) == legendary && (!gold || new InvGameItem(item.id16, level).SellPrice.Gold >= GearChestHelper.MinItemSellPriceForGoldChest));
            return gear.Count > 0 ? new InvGameItem(gear[Util.RandomRange(0, gear.Count)].id16, level) : null;
        }

        /// <summary>
        /// A craft by the game's rules (CraftHelper): the gem must fit the item (CanCraft) and the account pay the price
        /// (GetFunds, which the client shows as InvGameItem.GetUpgradePrice). The gem is spent and the price paid whether
        /// or not the roll (CraftLevel) raises the item; a failed roll answers 1, a craft that failed, as the client's
        /// Inventory.OnCraftItemHandler takes it.
        /// </summary>
        static void ExtendItem(Account account, ExtendItemRequest extend, OperationResponse response)
        {
            Dictionary<byte, object> item, gem;
            List<Dictionary<byte, object>> gemOwner = account.FindItem(extend.ExtendItemId, out gem);
            if (account.FindItem(extend.ItemId, out item) == null || gemOwner == null)
            {
                Fail(response, (short)CustomErrorCode.ExtendItemFailed, "No item " + extend.ItemId + " or gem " + extend.ExtendItemId + ".");
                return;
            }
            InvGameItem crafted = GameItem(item);
            BaseItemType gemType = (BaseItemType)GameItem(gem).baseItemID;
            if (!crafted.Craftable || CraftHelper.GetGemParams(gemType) == null || !CraftHelper.CanCraft(crafted.ItemLevelOrCount, gemType, crafted.baseItem.type)
                || !Charge(account, CraftHelper.GetFunds(gemType, crafted.baseItem.BuyPrice)))
            {
                Fail(response, (short)CustomErrorCode.ExtendItemFailed, "The gem does not fit the item, or not enough funds.");
                return;
            }
            gemOwner.Remove(gem);
            int level = crafted.ItemLevelOrCount;
            response.ReturnCode = (short)(CraftHelper.CraftLevel(gemType, ref level) ? 0 : 1);
            item[(byte)PX.Level] = level;
            PutFunds(response, account);
        }

        /// <summary>
        /// A pack bought without the store, for the price in funds that its promotion names (ResourcesHelper): it pays
        /// the pack's funds, gives its items, and the mage's pack unlocks the mage (StarterPackPopup). A purchase that
        /// the store took is not verified here, so it is refused, as is a pack that has no price in funds.
        /// </summary>
        void BuyResources(Account account, BuyResourcesRequest purchase, OperationResponse response)
        {
            ResourcesShopItemType pack = (ResourcesShopItemType)purchase.ResourcePackage;
            PromotionData promotion = pack.GetPromotion();
            if (!string.IsNullOrEmpty(purchase.BillingData) || promotion == null || !promotion.PriceInFunds.NotEmpty || !Charge(account, promotion.PriceInFunds))
            {
                Fail(response, ErrorCode.BuyResourcesFailed, "No store purchase is verified here; this pack has no price in funds, or the account cannot pay it.");
                return;
            }
            Pay(account, promotion.Funds);
            // The funds go in the list as their items (negative ids), which the client shows.
            List<Dictionary<byte, object>> items = new List<Dictionary<byte, object>>();
            foreach (KeyValuePair<BaseItemType, int> packed in promotion.ItemIds)
            {
                items.Add(packed.Key < 0 ? Account.ItemRecord(++lastId, (int)packed.Key, 0, packed.Value) : Give(account, (int)packed.Key, packed.Value));
            }
            if (pack == ResourcesShopItemType.MagePackage && !account.Heroes.Exists(hero => hero.Type == HeroType.Mage))
            {
                Unlock(account, HeroType.Mage);
            }
            Put(response, new BuyResourcesResponse(items, null, null));
            response.Parameters[ListKey] = items;
            PutHeroes(response, account);
            PutFunds(response, account);
        }

        static void CountKills(Account account, Dictionary<short, object> mobsKill)
        {
            foreach (object count in mobsKill.Values)
            {
                account.Ratings[(int)RatingType.MobKillers] += Convert.ToInt32(count);
            }
        }

        /// <summary>
        /// A fight's experience, as the client adds it (AccountState.UpdateExp): the leader's, up to level 35's, and
        /// the share of it (HeroHelper.ExpForParty) of each of the account's heroes in the leader's party.
        /// </summary>
        static void AddExp(Account account, int exp)
        {
            AccountHero leader = account.Leader;
            exp = Math.Min(exp, ExpHelper.GetExp(35) - leader.Exp);
            leader.Exp += exp;
            foreach (AccountHero member in account.Heroes.FindAll(hero => Array.IndexOf(leader.Party, hero.Id) >= 0))
            {
                member.Exp += HeroHelper.ExpForParty(exp);
            }
        }

        /// <summary>Raises the dungeon's level; with no levels, opens it at once. The layout is DungeonLevelHelper.GetDungeonInfo's.</summary>
        static void SetDungeon(Account account, DungeonType type, int levels)
        {
            DungeonProgress[] progress = DungeonLevelHelper.GetDungeonInfo(account.DungeonInfo);
            DungeonProgress dungeon = progress[DungeonLevelHelper.DungeonTypes.IndexOf(type)];
            dungeon.LevelNumber += levels;
            dungeon.NextStartTime = levels == 0 ? 0 : dungeon.NextStartTime;
            List<Parser.DataType> layout = new List<Parser.DataType>();
            List<object> values = new List<object>();
            foreach (DungeonProgress each in progress)
            {
                layout.Add(Parser.DataType.Int);
                layout.Add(Parser.DataType.Int);
                values.Add(each.LevelNumber);
                values.Add(each.NextStartTime);
            }
            account.DungeonInfo = Parser.ByteParser.ToByteArray(layout, values.ToArray());
        }

        /// <summary>
        /// The server makes no quests but the daily bonus, so only those an account holds can be accepted, cancelled
        /// (back to their start) or completed, which pays the reward.
        /// </summary>
        static void AnswerQuest(Account account, CustomOperationCode code, Dictionary<byte, object> p, OperationResponse response)
        {
            long questId = code == CustomOperationCode.AcceptQuest ? Read<AcceptQuestRequest>(p).QuestId
                : code == CustomOperationCode.CancelQuest ? Read<CancelQuestRequest>(p).QuestId : Read<CompleteQuestRequest>(p).QuestId;
            Dictionary<byte, object> quest = account.Quests.Find(record => (long)record[(byte)PX.QuestID] == questId);
            if (quest == null)
            {
                CustomErrorCode error = code == CustomOperationCode.AcceptQuest ? CustomErrorCode.AcceptQuestFailed
                    : code == CustomOperationCode.CancelQuest ? CustomErrorCode.CancelQuestFailed : CustomErrorCode.CompleteQuesFailed;
                Fail(response, (short)error, "No quest " + questId + ".");
                return;
            }
            if (code != CustomOperationCode.CompleteQuest)
            {
                quest[(byte)PX.QuestList] = code == CustomOperationCode.AcceptQuest ? BaseQuest.AvailableTimeAccepted : BaseQuest.AvailableTimeAvailable;
            }
            else
            {
                account.Quests.Remove(quest);
                CompleteQuestResponse completed = new CompleteQuestResponse();
                completed.Items = new List<Dictionary<byte, object>>();
                Put(response, completed);
                BaseQuest done = BaseQuest.Create(QuestResponseData.Deserialize(quest));
                DailyBonusQuestModel bonus = done as DailyBonusQuestModel;
                if (bonus != null)
                {
                    account.DailyBonusClaimedOn = Util.Now / SecondsADay;
                    account.DailyBonusDay = bonus.Day;
                }
                PayReward(account, done.GetReward(), response);
            }
        }

        const int SecondsADay = 24 * 3600;

        /// <summary>
        /// Once a day (when DailyBonus is set) the account is offered the day's bonus, a DailyBonus quest done and
        /// waiting to be claimed: its day follows the one claimed the day before (the last one repeats), else the bonus
        /// starts again at its first day.
        /// </summary>
        void OfferDailyBonus(Account account)
        {
            int today = Util.Now / SecondsADay;
            if (!DailyBonus || account.DailyBonusClaimedOn == today || account.Quests.Exists(quest => (byte)quest[(byte)PX.Type] == (byte)QuestType.DailyBonus))
            {
                return;
            }
            byte day = account.DailyBonusClaimedOn == today - 1 ? (byte)Math.Min(account.DailyBonusDay + 1, DailyBonusQuestModel.MaxDays - 1) : (byte)0;
            Dictionary<byte, object> bonus = new Dictionary<byte, object>();
            bonus[(byte)PX.QuestID] = (long)++lastId;
            bonus[(byte)PX.Type] = (byte)QuestType.DailyBonus;
            bonus[(byte)PX.QuestList] = BaseQuest.AvailableTimeCompleted;
            bonus[(byte)PX.Text] = 0;
            bonus[(byte)PX.QuestRewardLevel] = 0;
            bonus[(byte)PX.Data] = Parser.ByteParser.ToByteArray(Parser.ByteParser.Create(Parser.DataType.Byte, Parser.DataType.Int), new object[] { day, Util.Now });
            bonus[(byte)PX.NPCType] = (byte)0;
            account.Quests.Add(bonus);
        }

        /// <summary>A quest's reward in funds, by the game's own quest rules; the client adds its items itself.</summary>
        static void PayReward(Account account, List<QuestRewardItem> reward, OperationResponse response)
        {
            foreach (QuestRewardItem item in reward)
            {
                switch (item.type)
                {
                    case QuestRewardType.Gold:
                        account.Gold += item.data;
                        break;
                    case QuestRewardType.Crystal:
                        account.Crystal += item.data;
                        break;
                    case QuestRewardType.Teeth:
                        account.Teeth += item.data;
                        break;
                    case QuestRewardType.Reputation:
                        account.Reputation += item.data;
                        break;
                }
            }
            PutFunds(response, account);
        }

        /// <summary>The bonus for a social sign-in that makes the account or is joined to it (SocialHelper), given once.</summary>
        static void GiveSocialBonus(Account account)
        {
            if (!account.SocialBonusReceived)
            {
                Pay(account, SocialHelper.SocialConnectFunds());
                account.SocialBonusReceived = true;
            }
        }

        /// <summary>Hands the message to the receiver's sessions, unless the receiver blocks the sender.</summary>
        void SendMessage(Session session, SendMessageRequest message, OperationResponse response)
        {
            Account receiver;
            byte relation;
            if (!accounts.TryGetValue(message.Id, out receiver))
            {
                Fail(response, (short)CustomErrorCode.SendMessageFailed, "No user " + message.Id + ".");
                return;
            }
            if (receiver.Relations.TryGetValue(session.Account.Id, out relation) && relation == (byte)RelationType.Block || message.Message.Length > MaxMessageLength)
            {
                Fail(response, ErrorCode.SendMessageBlocked, "The receiver blocks the sender, or the message is too long.");
                return;
            }
            EventData received = new EventData();
            received.Code = (byte)CustomOperationCode.SendMessage;
            received.Parameters = new Dictionary<byte, object>();
            received.Parameters[AuthorNameKey] = session.Account.PartyName;
            received.Parameters[AuthorIdKey] = session.Account.Id;
            received.Parameters[TextKey] = message.Message;
            received.Parameters[TimeKey] = DateTime.UtcNow.Ticks;
            foreach (KeyValuePair<PhotonPeer, Session> other in sessions)
            {
                if (other.Value.Account == receiver)
                {
                    other.Key.Deliver(received);
                }
            }
        }

        /// <summary>The ten other accounts highest in reputation, whose leaders the tavern offers.</summary>
        List<Account> TopPlayers(Account account)
        {
            List<Account> top = Rated((byte)RatingType.Reputations).FindAll(other => other != account);
            return top.GetRange(0, Math.Min(10, top.Count));
        }

        bool IsOnline(Account account)
        {
            return new List<Session>(sessions.Values).Exists(session => session.Account == account);
        }

        List<Account> Friends(Account account)
        {
            List<Account> friends = new List<Account>();
            foreach (KeyValuePair<long, byte> relation in account.Relations)
            {
                if (relation.Value == (byte)RelationType.Friend || relation.Value == (byte)RelationType.FbFriend)
                {
                    friends.Add(accounts[relation.Key]);
                }
            }
            return friends;
        }

        /// <summary>
        /// A game event's standings: the accounts that count in the rating of its kind, the highest first,
        /// with their places and best hero's level.
        /// </summary>
        List<Dictionary<byte, object>> Standings(GameEvent gameEvent)
        {
            byte ratingType = (byte)Array.Find((RatingType[])Enum.GetValues(typeof(RatingType)), type => Common.Types.EnumTypes.GeGameEventType(type) == gameEvent.Type);
            List<Account> rated = Rated(ratingType).FindAll(player => RatingValue(player, ratingType) > 0);
            return rated.ConvertAll(player => new Dictionary<byte, object>
            {
                { (byte)PX.GameEventID, gameEvent.Id }, { (byte)PX.UserID, player.Id }, { (byte)PX.PartyName, player.PartyName },
                { (byte)PX.Level, MaxLevel(player) },
                { (byte)PX.GameEvent0Position, rated.IndexOf(player) + 1 }, { (byte)PX.GameEvent0Value, RatingValue(player, ratingType) }
            });
        }

        static int MaxLevel(Account account)
        {
            int maxLevel = 1;
            account.Heroes.ForEach(hero => maxLevel = Math.Max(maxLevel, ExpHelper.Calc(hero.Exp).level));
            return maxLevel;
        }

        /// <summary>Every account, the highest first in that rating.</summary>
        List<Account> Rated(byte ratingType)
        {
            List<Account> rated = new List<Account>(accounts.Values);
            rated.Sort((x, y) => RatingValue(y, ratingType).CompareTo(RatingValue(x, ratingType)));
            return rated;
        }

        static int RatingValue(Account account, byte ratingType)
        {
            return ratingType == (byte)RatingType.Reputations ? account.Reputation : account.Ratings[ratingType];
        }
    }
}
