/*
 * Builds each outgoing request from plain game values, narrowing them to the byte, short and enum
 * widths that the request classes take. It then routes every operation reply by its code along one
 * of two paths. The state those paths share is typedOperationsSent and CustomNetwork.requestId: a
 * send is recorded in one of them only when OpCustom accepts it, and the reply clears that record
 * before it is dispatched. Authenticate replies are read on their own and stop there, so neither a
 * handler nor PostProcess sees them. Players' personal messages arrive as events, which bypass
 * this routing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common.Operations.RequestAndResponse;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using Obravel.ClientServerAPI.Operations.CustomOperations;
using Hashtable = System.Collections.Hashtable;
using PhotonHashtable = ExitGames.Client.Photon.Hashtable;

/// <summary>
/// The game's part of PUN's networking peer: its own operations and where their replies go. Each Op*
/// sends its operation code (OperationCode) with the parameters of the shared request class, and
/// CustomNetwork.requestId holds that code until the reply comes. A reply first gets the
/// pre-processing that it needs (user info, quest list, storage, a finish), then its handler in
/// CustomNetwork, then CustomNetwork.PostProcess, which takes the funds it carries. A typed operation
/// (CustomNetwork.Operations) sends through SendTypedOperation, and its reply goes back to it.
/// </summary>
public partial class NetworkingPeer
{
    /// <summary>
    /// The codes of the typed operations sent and not answered yet, oldest first.
    /// </summary>
    private readonly List<byte> typedOperationsSent = new List<byte>();

    #region Operations

    public void OpUserInfo(LanguageCode languageCode, string deviceToken, string ralratiaUUID, DevicePlatformType platformType)
    {
        // With no AuthValues set, the request carries a null secret rather than the call throwing.
        string secret = PhotonNetwork.AuthValues != null ? PhotonNetwork.AuthValues.Secret : null;
        // Both enum values travel as single bytes, in the order the request's constructor takes
        // them.
        Send(OperationCode.UserInfo, new UserInfoRequest(secret, (byte)languageCode, (byte)platformType, deviceToken, ralratiaUUID));
    }

    public void OpChangeName(string newPartyName)
    {
        Send(OperationCode.ChangeName, new ChangeNameRequest(newPartyName));
    }

    public void OpChangeLanguage(LanguageCode languageCode)
    {
        Send(OperationCode.ChangeLanguage, new ChangeLanguageRequest((byte)languageCode));
    }

    public void OpChangeHero(long newLeaderId)
    {
        Send(OperationCode.ChangeHero, new ChangeHeroRequest(newLeaderId));
    }

    public void OpUnlockHero(HeroType heroType)
    {
        Send(OperationCode.UnlockHero, new UnlockHeroRequest((byte)heroType));
    }

    public void OpBuyItem(int baseId)
    {
        Send(OperationCode.BuyItem, new BuyItemRequest(baseId));
    }

    public void OpSellItem(long itemId)
    {
        Send(OperationCode.SellItem, new SellItemRequest(itemId));
    }

    public void OpExtendItem(long itemId, long gemItemId)
    {
        Send(OperationCode.ExtendItem, new ExtendItemRequest(itemId, gemItemId));
    }

    /// <summary>
    /// The hero's equipped items, one table each.
    /// </summary>
    public void OpUpdateInventory(Inventory inventory, HeroType heroType)
    {
        List<PhotonHashtable> items = new List<PhotonHashtable>();
        // ItemResponseData turns each equipped item into a plain dictionary; PhotonTable copies it
        // into the Photon table type that the request's array holds, one table per item and in the
        // same order.
        foreach (IDictionary item in ItemResponseData.SerializeMany(inventory.Equiped))
        {
            items.Add(PhotonTable(item));
        }
        Send(OperationCode.UpdateInventory, new UpdateInventoryRequest(items.ToArray(), (byte)heroType));
    }

    public void OpUseItem(long itemId)
    {
        Send(OperationCode.UseItem, new UseItemRequest(itemId));
    }

    public void OpFinishLevel(int levelId, int findGold, int crystalCount, int bagsCount, int reviveCount, List<long> usedItems, bool isWin, Hashtable killedMobs, long[] killedHeroIds)
    {
        // These casts are unchecked and keep only the low bits. A short holds −32768 to 32767 and
        // a byte 0 to 255, so gold of 40000 would arrive as −25536. The kills go through MobsKill,
        // so their keys must convert to short.
        Send(OperationCode.FinishLevel, new FinishLevelRequest((short)levelId, (short)findGold, (short)crystalCount, (byte)bagsCount, (byte)reviveCount,
            isWin, usedItems.ToArray(), MobsKill(killedMobs), killedHeroIds, 0, AccountState.isSinglePlayer, AccountState.RandomSeed, 0f));
    }

    public void OpFinishRaid(RaidType raidType, int raidBossLevel, int bagsCount, bool isWin)
    {
        // The boss level is narrowed to a byte; the request's other fields get fixed values here
        // rather than the caller's.
        Send(OperationCode.FinishRaid, new FinishRaidRequest(raidType, (byte)raidBossLevel, null, new Dictionary<short, object>(), isWin, AccountState.RandomSeed, 0f));
    }

    public void OpFinishTowerLevel(short towerLevel, float seconds, bool isWin)
    {
        // The same elapsed time fills both of the request's time fields.
        Send(OperationCode.FinishTowerLevel, new FinishTowerLevelRequest(towerLevel, seconds, isWin, seconds));
    }

    public void OpFinishDungeonLevel(byte dungeonType, int gold, int bags, int silverBags, bool isWin)
    {
        // The byte is cast back to DungeonType because the request takes the enum; gold stays an
        // int, while both bag counts are narrowed to bytes.
        Send(OperationCode.FinishDungeonLevel, new FinishTheDungeonRequest((DungeonType)dungeonType, gold, (byte)bags, (byte)silverBags, isWin, new Dictionary<short, object>()));
    }

    public void OpRevive(byte reviveNumber)
    {
        Send(OperationCode.Revive, new ReviveRequest(reviveNumber));
    }

    public void OpUpdateBaseItems(Hashtable[] items)
    {
        // ConvertAll keeps the length and order of the items, turning each System Hashtable into a
        // Photon one.
        Send(OperationCode.UpdateBaseItems, new UpdateBaseItemsRequest(Array.ConvertAll(items, item => PhotonTable(item))));
    }

    public void OpQuestList()
    {
        Send(OperationCode.QuestList, new QuestListRequest());
    }

    public void OpCompleteQuest(long questId)
    {
        Send(OperationCode.CompleteQuest, new CompleteQuestRequest(questId));
    }

    public void OpLocalQuest(int questId, LocalQuestStatus newStatus)
    {
        // The quest id is narrowed to a byte, so only ids 0 to 255 keep their value.
        Send(OperationCode.ChangeLocalQuest, new ChangeLocalQuestRequest((byte)questId, (byte)newStatus));
    }

    public void OpCancelQuest(long questId)
    {
        Send(OperationCode.CancelQuest, new CancelQuestRequest(questId));
    }

    public void OpAcceptQuest(long questId)
    {
        Send(OperationCode.AcceptQuest, new AcceptQuestRequest(questId));
    }

    public void OpTalkNpc(NpcType npcType)
    {
        Send(OperationCode.TalkNpc, new TalkNpcRequest((byte)npcType));
    }

    /// <summary>
    /// The purchase as the store reported it; the server verifies it and gives the package.
    /// </summary>
    public void OpBuyResources(byte package, string billingData, string signature, float price)
    {
        // The client's Storage.Version goes along with the store's billing data and signature.
        Send(OperationCode.BuyResources, new BuyResourcesRequest(package, price, null, null, billingData, signature, Storage.Version));
    }

    public void OpUpgradeSkill(byte skillId)
    {
        Send(OperationCode.UpgradeSkill, new UpgradeSkillRequest(skillId));
    }

    public void OpSendMessage(long receiverId, string message)
    {
        Send(OperationCode.SendMessage, new SendMessageRequest(receiverId, message));
    }

    public void OpRelationList()
    {
        Send(OperationCode.RelationList, new RelationListRequest());
    }

    public void OpChangeRelation(long receiverId, RelationType relationType)
    {
        Send(OperationCode.ChangeRelation, new ChangeRelationRequest(receiverId, (byte)relationType));
    }

    public void OpOnlineFriends()
    {
        Send(OperationCode.OnlineFriends, new FriendOnlineRequest());
    }

    public void OpRatingList(byte ratingType, byte ratingPeriod, byte skip, byte take)
    {
        // Skip and take are bytes, so one page starts at most 255 entries in and holds at most
        // 255.
        Send(OperationCode.RatingList, new RatingListRequest(ratingType, ratingPeriod, skip, take));
    }

    public void OpHeroProfile(long userId)
    {
        Send(OperationCode.HeroProfile, new HeroProfileRequest(userId));
    }

    public void OpCheat(int experience, int levelProgress)
    {
        Send(OperationCode.Cheat, new CheatRequest(experience, levelProgress));
    }

    public void OpCastleLevelsInfo()
    {
        Send(OperationCode.CastleLevelInfo, new CastleLevelInfoRequest());
    }

    public void OpHeroesForParty()
    {
        Send(OperationCode.HeroesForParty, new HeroesForPartyRequest(false));
    }

    public void OpBuyHeroForParty(long heroId, long newHeroId, int gold, int crystals)
    {
        Send(OperationCode.BuyHeroForParty, new BuyHeroForPartyRequest(heroId, newHeroId, gold, crystals));
    }

    public void OpMagicBox(BaseItemType baseItemType)
    {
        Send(OperationCode.MagicBox, new MagicBoxRequest((int)baseItemType));
    }

    public void OpGetShareVictoryBonus()
    {
        Send(OperationCode.GetShareVictoryBonus, new SocialShareRequest());
    }

    public void OpUpdateFBFriends(List<string> ids)
    {
        Send(OperationCode.UpdateFBFriends, new UpdateSocialFriendsRequest(ids.ToArray()));
    }

    public void OpAchievements()
    {
        Send(OperationCode.Achievements, new AchievementsRequest());
    }

    /// <summary>
    /// The news and the game events; after a change of language they are asked for in the new one,
    /// else in the language the server keeps for the account.
    /// </summary>
    public void OpGameEventList(bool changeLanguage)
    {
        // Language.CurrentLanguage loads the text tables on first use, which also raises
        // Language.onLanguageChange.
        Send(OperationCode.GameEventList, new GameEventListRequest(true, true, (byte)(changeLanguage ? Language.CurrentLanguage() : LanguageCode.NONE)));
    }

    public void OpGameEventInfoList(long gameEventId)
    {
        Send(OperationCode.GameEventInfoList, new GameEventInfoListRequest(gameEventId));
    }

    public void OpGameEventReward(long gameEventId)
    {
        Send(OperationCode.GameEventReward, new GameEventRewardRequest(gameEventId));
    }

    public void OpConnectAuth(AuthData authData, bool force)
    {
        // The auth data goes as its string form, with the client's AppVersion and the force flag.
        Send(OperationCode.ConnectAuth, new ConnectRequest(authData.ToString(), force, AppVersion));
    }

    public void OpDisConnectAuth(LoginInfoKind loginInfoKind)
    {
        Send(OperationCode.DisConnectAuth, new DisConnectRequest((byte)loginInfoKind));
    }

    /// <summary>
    /// A new climb of the tower, from its first floor.
    /// </summary>
    public void OpEnterTheTower()
    {
        Send(OperationCode.EnterTheTower, new EnterTheTowerRequest(true));
    }

    public void OpUnlockTheDungeon(DungeonType dungeonType)
    {
        Send(OperationCode.UnlockTheDungeon, new UnlockTheDungeonRequest((byte)dungeonType));
    }

    public void OpUpdateClientData(byte[] clientData, int dataHash)
    {
        Send(OperationCode.UpdateClientData, new ClientDataRequest(clientData, dataHash));
    }

    public void OpGetClientData()
    {
        // This operation has no request object; Send then passes null parameters to OpCustom.
        Send(OperationCode.GetClientData, null);
    }

    public void OpUploadClientLog(byte[] logBytes, string message)
    {
        Send(OperationCode.UploadClientLog, new UploadClientLogsRequest(logBytes, message));
    }

    public void OpSyncStorage(int version)
    {
        Send(OperationCode.SyncStorage, new SyncStorageRequest(version));
    }

    /// <summary>
    /// The transport of the typed operations (BaseOperation.RequestAction): their reply comes back to
    /// them instead of to CustomNetwork's handlers.
    /// </summary>
    public bool SendTypedOperation(byte operationCode, Dictionary<byte, object> parameters, bool encrypt)
    {
        // When OpCustom refuses the operation, nothing is recorded, so no reply can be matched to
        // it later.
        if (!OpCustom(operationCode, parameters, true, 0, encrypt))
        {
            return false;
        }
        // The code is appended only after it was accepted. Replies remove the first match, so two
        // sends of the same code give [c, c], and each reply takes one entry.
        typedOperationsSent.Add(operationCode);
        return true;
    }

    private void Send(byte operationCode, Obravel.ClientServerAPI.Operations.RequestAndResponse.BaseRequest request)
    {
        // The code is stored only when the send was accepted, and a later send overwrites it. If A
        // and then B are sent, requestId holds B, and A's reply leaves it untouched.
        if (OpCustom(operationCode, request != null ? request.ToDictionary() : null, true))
        {
            CustomNetwork.requestId = operationCode;
        }
    }

    /// <summary>
    /// The fields of an item as the request's Photon table.
    /// </summary>
    private static PhotonHashtable PhotonTable(IDictionary fields)
    {
        PhotonHashtable table = new PhotonHashtable();
        foreach (DictionaryEntry field in fields)
        {
            // Keys and values are copied as they are, with no conversion.
            table[field.Key] = field.Value;
        }
        return table;
    }

    /// <summary>
    /// The kills of a fight, mob type to count, as the finish request takes them.
    /// </summary>
    private static Dictionary<short, object> MobsKill(Hashtable killedMobs)
    {
        Dictionary<short, object> mobsKill = new Dictionary<short, object>();
        foreach (DictionaryEntry kill in killedMobs)
        {
            // Convert.ToInt16 takes keys stored as other integer types or numeric strings; it
            // throws OverflowException outside the short range and FormatException for a
            // non-numeric string. Values pass through unchanged.
            mobsKill[Convert.ToInt16(kill.Key)] = kill.Value;
        }
        return mobsKill;
    }

    #endregion

    #region Replies and events

    partial void OnCustomOperationResponse(OperationResponse response)
    {
        byte code = response.OperationCode;
        // Authenticate is checked before everything else and returns early, so it skips typed
        // dispatch, PreProcess, its handler and PostProcess.
        if (code == OperationCode.Authenticate)
        {
            AuthenticateResponse authenticated = new AuthenticateResponse(response.Parameters);
            // The menu and the connection keep the same auth state; both are set from the one
            // reply.
            ChooseHeroMenu.userAuthStateType = (UserAuthStateType)authenticated.AuthState;
            Connection.userAuthStateType = ChooseHeroMenu.userAuthStateType;
            // IsCastleOff is nullable, and a reply without it leaves AccountState's current value
            // in place.
            if (authenticated.IsCastleOff != null)
            {
                AccountState.IsCastleOff = authenticated.IsCastleOff.Value;
            }
            return;
        }
        BaseOperation operation;
        // Remove runs before the lookup, so a typed code is taken off the list even when All has
        // no operation for it; such a reply then falls through to the plain path below.
        if (typedOperationsSent.Remove(code) && CustomNetwork.Operations.All.TryGetOperation(code, out operation))
        {
            // The typed operation receives the reply with its ArrayLists turned into arrays and
            // with the original return code.
            operation.OnOperationResponse(new CustomOperationResponse(code, response.ReturnCode, ListsAsArrays(response.Parameters)));
        }
        else
        {
            // This is cleared only when the reply answers the newest plain request; a reply to an
            // older request leaves the newer one marked as waiting.
            if (CustomNetwork.requestId == code)
            {
                CustomNetwork.requestId = 0;
            }
            // PreProcess runs before the handler, so the handler already sees the account changes
            // the reply carries.
            PreProcess(response);
            OperationHandler handler = HandlerOf(code);
            if (handler != null)
            {
                handler(response);
            }
            // This extra step runs after the handler and only for FinishLevel; the raid, tower and
            // dungeon finishes have no equivalent here.
            if (code == OperationCode.FinishLevel)
            {
                CustomNetwork.PostProcessFinishLevel(response);
            }
        }
        // This runs on both paths and for failed replies too, because nothing here checks the
        // return code first.
        CustomNetwork.PostProcess(response);
    }

    /// <summary>
    /// The personal messages from other players; the server sends them under the code of the
    /// operation that sent them.
    /// </summary>
    partial void OnCustomEvent(EventData photonEvent)
    {
        // Other event codes are dropped here; with no subscriber, even a message event is ignored.
        if (photonEvent.Code == OperationCode.SendMessage && CustomNetwork.onUserMessageEventHandler != null)
        {
            CustomNetwork.onUserMessageEventHandler(photonEvent);
        }
    }

    /// <summary>
    /// What a reply changes in the account before its handler sees it. The user info checks its own
    /// return code; the others change nothing when the operation failed.
    /// </summary>
    private static void PreProcess(OperationResponse response)
    {
        // User info is pre-processed whatever its return code, before the failure check below.
        if (response.OperationCode == OperationCode.UserInfo)
        {
            CustomNetwork.PreProcessUserInfoResponse(response);
        }
        // Any nonzero return code means no account changes from the steps below.
        if (response.ReturnCode != 0)
        {
            return;
        }
        switch (response.OperationCode)
        {
            case OperationCode.QuestList:
                CustomNetwork.PreProcessQuestList(response);
                break;
            case OperationCode.SyncStorage:
                CustomNetwork.PreProcessStorage(response);
                break;
            // All four kinds of finish share one pre-processing step.
            case OperationCode.FinishLevel:
            case OperationCode.FinishRaid:
            case OperationCode.FinishTowerLevel:
            case OperationCode.FinishDungeonLevel:
                CustomNetwork.PreProcessFinish(response);
                break;
        }
    }

    private static OperationHandler HandlerOf(byte operationCode)
    {
        switch (operationCode)
        {
            case OperationCode.UserInfo: return CustomNetwork.onUserInfoHandler;
            case OperationCode.ChangeHero: return CustomNetwork.onChangeHeroHandler;
            case OperationCode.ChangeName: return CustomNetwork.onChangeNameHandler;
            case OperationCode.BuyItem: return CustomNetwork.onBuyItemHandler;
            case OperationCode.SellItem: return CustomNetwork.onSellItemHandler;
            case OperationCode.ExtendItem: return CustomNetwork.onExtendItemHandler;
            case OperationCode.UpdateInventory: return CustomNetwork.onUpdateInventory;
            case OperationCode.UseItem: return CustomNetwork.onUseItemHandler;
            case OperationCode.FinishLevel: return CustomNetwork.onFinishLevelHandler;
            case OperationCode.QuestList: return CustomNetwork.onQuestListHandler;
            case OperationCode.CompleteQuest: return CustomNetwork.onQuestCompleteHandler;
            case OperationCode.CancelQuest: return CustomNetwork.onQuestCancelHandler;
            case OperationCode.BuyResources: return CustomNetwork.onBuyResourcesHandler;
            case OperationCode.UpgradeSkill: return CustomNetwork.onUpgradeSkillHandler;
            case OperationCode.Revive: return CustomNetwork.onReviveHandler;
            case OperationCode.SendMessage: return CustomNetwork.onSendMessageHandler;
            case OperationCode.RelationList: return CustomNetwork.onRelationListHandler;
            case OperationCode.ChangeRelation: return CustomNetwork.onChangeRelationHandler;
            case OperationCode.RatingList: return CustomNetwork.onRatingListHandler;
            case OperationCode.AcceptQuest: return CustomNetwork.onQuestAcceptHandler;
            case OperationCode.TalkNpc: return CustomNetwork.onTalkNpcHandler;
            case OperationCode.HeroProfile: return CustomNetwork.onHeroProfileHandler;
            case OperationCode.Cheat: return CustomNetwork.onCheatHandler;
            case OperationCode.CastleLevelInfo: return CustomNetwork.onCastleLevelsInfoHandler;
            case OperationCode.OnlineFriends: return CustomNetwork.onOnlineFriendsHandler;
            case OperationCode.HeroesForParty: return CustomNetwork.onHeroesForPartyHandler;
            case OperationCode.FinishRaid: return CustomNetwork.onFinishRaidHandler;
            case OperationCode.BuyHeroForParty: return CustomNetwork.onBuyHeroForPartyHandler;
            case OperationCode.MagicBox: return CustomNetwork.onMagicBoxHandler;
            case OperationCode.GameEventList: return CustomNetwork.onGameEventListHandler;
            case OperationCode.GameEventInfoList: return CustomNetwork.onGameEventInfoListHandler;
            case OperationCode.GameEventReward: return CustomNetwork.onGameEventRewardHandler;
            case OperationCode.ConnectAuth: return CustomNetwork.onConnectAuthHandler;
            case OperationCode.ChangeLanguage: return CustomNetwork.onChangeLanguageHandler;
            case OperationCode.DisConnectAuth: return CustomNetwork.onDisconnectAuthHandler;
            case OperationCode.FinishTowerLevel: return CustomNetwork.onFinishTowerLevelHandler;
            case OperationCode.EnterTheTower: return CustomNetwork.onEnterTheTowerHandler;
            case OperationCode.UpdateClientData: return CustomNetwork.onUpdateClientDataHandler;
            case OperationCode.GetClientData: return CustomNetwork.onGetClientDataHandler;
            case OperationCode.ChangeLocalQuest: return CustomNetwork.onQuestLocalHandler;
            case OperationCode.GetShareVictoryBonus: return CustomNetwork.onGetShareBonusHandler;
            case OperationCode.UpdateFBFriends: return CustomNetwork.onUpdateFBFriends;
            case OperationCode.Achievements: return CustomNetwork.onAchievementsHandler;
            case OperationCode.UploadClientLog: return CustomNetwork.onUploadClientLogHandler;
            case OperationCode.SyncStorage: return CustomNetwork.onSyncStorageHandler;
            case OperationCode.UnlockTheDungeon: return CustomNetwork.onUnlockTheDungeonHandler;
            case OperationCode.FinishDungeonLevel: return CustomNetwork.onFinishDungeonLevelHandler;
            case OperationCode.UnlockHero: return CustomNetwork.onUnlockHeroHandler;
            // A code that is not listed, such as UpdateBaseItems, has no handler; its reply still
            // passes PreProcess and PostProcess. A listed handler can also be null when nothing
            // subscribed to it.
            default: return null;
        }
    }

    /// <summary>
    /// The server sends its lists as ArrayLists; the typed replies read lists from arrays.
    /// </summary>
    private static Dictionary<byte, object> ListsAsArrays(Dictionary<byte, object> parameters)
    {
        // A new dictionary is built, so the response's own parameters stay unchanged.
        Dictionary<byte, object> converted = new Dictionary<byte, object>();
        foreach (KeyValuePair<byte, object> parameter in parameters)
        {
            ArrayList list = parameter.Value as ArrayList;
            // Only top-level values are converted: an ArrayList becomes an object array, and lists
            // nested inside other values are left as they are.
            converted[parameter.Key] = list != null ? list.ToArray() : parameter.Value;
        }
        return converted;
    }

    #endregion
}
