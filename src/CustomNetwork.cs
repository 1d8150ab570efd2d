/*
 * Connects the game to the Photon server and relays its requests and replies. Connect prepares
 * guest authentication when none is set and picks a named server settings profile. The Request
 * methods forward each game action to the networking peer's Op methods. The PreProcess and
 * PostProcess methods apply server replies to AccountState and several game managers. Quest
 * replies flow through ProcessQuests and UpdateQuest into AccountState.serverQuests and end by
 * raising onQuestsUpdated. The room helpers read and write the current room's custom properties,
 * so they need PhotonNetwork.room to be set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Epic.DataCommon.Helpers;
using Epic.Data.Common.QuestModel;
using Epic.DataCommon;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;
using Obravel.ClientServerAPI.Operations.CustomOperations;
using Hashtable = System.Collections.Hashtable;

public static class CustomNetwork
{
    /// <summary>
    /// These are callback slots that take the OperationResponse of a reply, as onQuestsUpdated
    /// shows in NotifyQuestsChanged; a null slot has no listener.
    /// </summary>
    public static OperationHandler onUserInfoHandler = null;
    public static OperationHandler onChangeNameHandler;
    public static OperationHandler onChangeLanguageHandler;
    public static OperationHandler onChangeHeroHandler;
    public static OperationHandler onUnlockHeroHandler;
    public static OperationHandler onBuyItemHandler;
    public static OperationHandler onSellItemHandler;
    public static OperationHandler onExtendItemHandler;
    public static OperationHandler onFinishLevelHandler;
    public static OperationHandler onFinishRaidHandler;
    public static OperationHandler onFinishTowerLevelHandler;
    public static OperationHandler onFinishDungeonLevelHandler;
    public static OperationHandler onReviveHandler;
    public static OperationHandler onUseItemHandler;
    public static OperationHandler onUpdateInventory;
    public static OperationHandler onQuestListHandler;
    public static OperationHandler onQuestCompleteHandler;
    public static OperationHandler onQuestCancelHandler;
    public static OperationHandler onQuestAcceptHandler;
    public static OperationHandler onQuestLocalHandler;
    public static OperationHandler onBuyResourcesHandler;
    public static OperationHandler onUpgradeSkillHandler;
    public static OperationHandler onSendMessageHandler;
    public static OperationHandler onRelationListHandler;
    public static OperationHandler onChangeRelationHandler;
    public static OperationHandler onRatingListHandler;
	public static OperationHandler onTalkNpcHandler;
    public static OperationHandler onHeroProfileHandler;
    public static OperationHandler onCheatHandler;
    public static OperationHandler onCastleLevelsInfoHandler;
    public static OperationHandler onOnlineFriendsHandler;
    public static OperationHandler onHeroesForPartyHandler;
    public static OperationHandler onBuyHeroForPartyHandler;
    public static OperationHandler onMagicBoxHandler;
    public static OperationHandler onGameEventListHandler;
    public static OperationHandler onGameEventInfoListHandler;
    public static OperationHandler onGameEventRewardHandler;
    public static OperationHandler onConnectAuthHandler;
    public static OperationHandler onDisconnectAuthHandler;
    public static OperationHandler onEnterTheTowerHandler;
    public static OperationHandler onUpdateClientDataHandler;
    public static OperationHandler onGetClientDataHandler;
    public static OperationHandler onGetShareBonusHandler;
    public static OperationHandler onUpdateFBFriends;
    public static OperationHandler onAchievementsHandler;
    public static OperationHandler onUploadClientLogHandler;
    public static OperationHandler onSyncStorageHandler;
    public static OperationHandler onUnlockTheDungeonHandler;
    /// <summary>
    /// Counts automatic log upload attempts. PreProcessUserInfoResponse resets it to 0 before the
    /// first upload, and UploadedLogs raises it and stops retrying once it reaches 3.
    /// </summary>
    private static int numberOfTries;

    public static void Connect()
    {
        PhotonNetwork.autoJoinLobby = false;
        // Typed operations are bound to the peer's SendTypedOperation before the connection
        // starts; the message queue is switched on so incoming messages are dispatched.
        BaseOperation.RequestAction = PhotonNetwork.networkingPeer.SendTypedOperation;
        PhotonNetwork.isMessageQueueRunning = true;
        // Guest authentication built from the device token is created only when no AuthValues
        // exist yet; values set earlier are left unchanged.
        if (PhotonNetwork.AuthValues == null)
        {
            PhotonNetwork.AuthValues = new AuthenticationValues();
            AuthData authData = new AuthData(LoginInfoKind.Guest, AccountState.DeviceToken, AccountState.DeviceToken, null, "empty");
            PhotonNetwork.AuthValues.AuthParameters = authData.ToString();
        }

        // The suffix selects the named settings asset. The editor always uses "-dev". Builds use
        // CurrentBundleVersion.settingsSufix when it is set, and otherwise derive the suffix from
        // AccountState.Server.
        string serverSettingsSuffix = "-dev";
        if (!UnityEngine.Application.isEditor)
        {
            // if build has set server setttings in CurrentBundleVersion (bundleVersionProvider) - use it.
            if (CurrentBundleVersion.settingsSufix != null) serverSettingsSuffix = CurrentBundleVersion.settingsSufix;
            else
                switch (AccountState.Server)
                {
                    // The three regions share one branch. The enum concatenates by name, so
                    // NorthAmerica yields "PhotonServerSettings-live-NorthAmerica".
                    case ServerSettings.ServerAddressOption.NorthAmerica:
                    case ServerSettings.ServerAddressOption.Europe:
                    case ServerSettings.ServerAddressOption.Asia:
                        serverSettingsSuffix = "-live-" + AccountState.Server;
                        break;
                    case ServerSettings.ServerAddressOption.Test:
                        serverSettingsSuffix = "-Test";
                        break;
                    case ServerSettings.ServerAddressOption.Publish:
                        serverSettingsSuffix = "-Publish";
                        break;
                    case ServerSettings.ServerAddressOption.Global:
                        serverSettingsSuffix = "-Global";
                        break;
                    // Any server option not listed falls back to the dev profile.
                    default:
                        serverSettingsSuffix = "-dev";
                        break;
                }
        }

        PhotonNetwork.ConnectUsingSettingsNamed("PhotonServerSettings" + serverSettingsSuffix, CurrentBundleVersion.version);
    }

    // Requests.
    public static bool IsRequestSent
    {
        // Zero marks the idle state, which is also requestId's static default, so a request counts
        // as sent only while requestId holds a non-zero value.
        get { return requestId != 0; }
    }

    public static void RequestUserInfo(LanguageCode languageCode, string deviceToken, string ralratiaUUID, DevicePlatformType platformType)
    {
        Logger.WriteInfo(LevelType.AUTH, LogOperation.REQUEST, "User info with device token {0}, device platform {1}, CS code {2}.", deviceToken, platformType.ToString(), ralratiaUUID);
        PhotonNetwork.networkingPeer.OpUserInfo(languageCode, deviceToken, ralratiaUUID, platformType);
    }

    public static void RequestChangeName(string newPartyName)
    {
        PhotonNetwork.networkingPeer.OpChangeName(newPartyName);
    }

    public static void RequestChangeLanguage(LanguageCode languageCode)
    {
        PhotonNetwork.networkingPeer.OpChangeLanguage(languageCode);
    }

    public static void RequestChangeHero(long newLeaderId)
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Change leader to {0}.", newLeaderId);
        PhotonNetwork.networkingPeer.OpChangeHero(newLeaderId);
    }

    public static void RequestUnlockHero(HeroType heroType)
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Unlock hero {0}.", heroType);
        PhotonNetwork.networkingPeer.OpUnlockHero(heroType);
    }

    public static void RequestBuyItem(int baseId)
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Buy item {0}.", baseId);
        PhotonNetwork.networkingPeer.OpBuyItem(baseId);
    }

    public static void RequestSellItem(long itemId)
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Sell item {0}.", itemId);
        PhotonNetwork.networkingPeer.OpSellItem(itemId);
    }

    public static void RequestExtendItem(long itemId, long gemItemId)
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Craft item {0} with gem {1}.", itemId, gemItemId);
        PhotonNetwork.networkingPeer.OpExtendItem(itemId, gemItemId);
    }

    public static void RequestUpdateInventory(Inventory inventory, HeroType heroType)
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Update inventory.");
        PhotonNetwork.networkingPeer.OpUpdateInventory(inventory, heroType);
    }

    public static void RequestUseItem(long itemId)
    {
        // In single-player nothing is sent; the item id is only queued in the current game
        // manager's usedItems list.
        if (AccountState.isSinglePlayer)
        {
            BaseGameManager.current.usedItems.Add(itemId);
            return;
        }
        
        PhotonNetwork.networkingPeer.OpUseItem(itemId);
    }

    public static void RequestFinishLevel(
        int levelId, 
        int findGold, 
        int crystalCount, 
        int bagsCount, 
        int reviveCount, 
        bool isWin,
        List<long> usedItems,
        Hashtable killedMobs,
        long[] killedHeroIds)
    {
        // The argument order differs from this method's own: usedItems is passed before isWin.
        PhotonNetwork.networkingPeer.OpFinishLevel(levelId, findGold, crystalCount, bagsCount, reviveCount, usedItems, isWin, killedMobs, killedHeroIds);
    }

    public static void RequestFinishRaid(RaidType raidType, int raidBossLevel, int bagsCount, bool isWin)
    {
        PhotonNetwork.networkingPeer.OpFinishRaid(raidType, raidBossLevel, bagsCount, isWin);
    }

    public static void RequestFinishTowerLevel(short towerLevel, float seconds, bool isWin)
    {
        PhotonNetwork.networkingPeer.OpFinishTowerLevel(towerLevel, seconds, isWin);
    }

    /// <summary>
    /// The dungeon type arrives here as a raw byte, while RequestUnlockTheDungeon takes a
    /// DungeonType.
    /// </summary>
    public static void RequestFinishDungeonLevel(byte dungeonType, int gold, int bags, int silverBags, bool isWin)
    {
        PhotonNetwork.networkingPeer.OpFinishDungeonLevel(dungeonType, gold, bags, silverBags, isWin);
    }

    public static void RequestRevive(byte reviveNumber)
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Sync revive number {0}.", reviveNumber);
        PhotonNetwork.networkingPeer.OpRevive(reviveNumber);
    }

    public static void RequestUpdateBaseItems(Hashtable[] items)
    {
        PhotonNetwork.networkingPeer.OpUpdateBaseItems(items);
    }

    public static OperationHandler onQuestsUpdated;

    /// <summary>
    /// Defaulting response to null lets callers notify without a reply, so listeners must accept a
    /// null response.
    /// </summary>
    public static void NotifyQuestsChanged(OperationResponse response = null)
    {
        if (onQuestsUpdated != null)
        {
            onQuestsUpdated(response);
        }
    }

    public static void RequestQuestList()
    {
        PhotonNetwork.networkingPeer.OpQuestList();
    }

    public static void RequestCompleteQuest(long questId)
    {
        PhotonNetwork.networkingPeer.OpCompleteQuest(questId);
    }

    public static void RequestLocalQuest(int questId, LocalQuestStatus newStatus)
    {
        PhotonNetwork.networkingPeer.OpLocalQuest(questId, newStatus);
    }

    public static void RequestCancelQuest(long questId)
    {
        PhotonNetwork.networkingPeer.OpCancelQuest(questId);
    }

    public static void RequestAcceptQuest(long questId)
    {
        PhotonNetwork.networkingPeer.OpAcceptQuest(questId);
    }

    public static void RequestTalkNpc(NpcType npcType)
    {
        PhotonNetwork.networkingPeer.OpTalkNpc(npcType);
    }

    public static void BuyResources(byte package, string billingData, string signature, float price)
    {
        PhotonNetwork.networkingPeer.OpBuyResources(package, billingData, signature, price);
    }

    public static void UpgradeSkill(byte skillId)
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Upgrade skill {0}.", skillId);
        PhotonNetwork.networkingPeer.OpUpgradeSkill(skillId);
    }

    public static void SendMessage(long receiverId, string message)
    {
        Logger.WriteInfo(LevelType.SOCIAL, LogOperation.NONE, "Send message to {0}.", receiverId);
        PhotonNetwork.networkingPeer.OpSendMessage(receiverId, message);
    }

    public static void RelationList()
    {
        PhotonNetwork.networkingPeer.OpRelationList();
    }

    public static void ChangeRelation(long receiverId, RelationType relationType)
    {
        PhotonNetwork.networkingPeer.OpChangeRelation(receiverId, relationType);
    }

    public static void GetFriendsOnline()
    {
        PhotonNetwork.networkingPeer.OpOnlineFriends();
    }

    /// <summary>
    /// skip and take are bytes, so a page can start at most at entry 255 and hold at most 255
    /// entries.
    /// </summary>
    public static void RequestRatingList(byte ratingType, byte ratingPeriod, byte skip, byte take)
    {
        PhotonNetwork.networkingPeer.OpRatingList(ratingType, ratingPeriod, skip, take);
    }

    public static void RequestHeroProfile(long userId)
    {
        PhotonNetwork.networkingPeer.OpHeroProfile(userId);
    }

    public static void RequestCheat(int experience, int levelProgress)
    {
        PhotonNetwork.networkingPeer.OpCheat(experience, levelProgress);
    }

    public static void RequestCastleLevelsInfo()
    {
        PhotonNetwork.networkingPeer.OpCastleLevelsInfo();
    }

	public static void RequestHeroesForParty()
	{
        PhotonNetwork.networkingPeer.OpHeroesForParty();
	}

	public static void RequestBuyHeroForParty(long heroId, long newHeroId, int gold, int crystals)
	{
        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Hire hero {0} for party {1}.", newHeroId, heroId);
        PhotonNetwork.networkingPeer.OpBuyHeroForParty(heroId, newHeroId, gold, crystals);
	}

    public static void RequestMagicBox(BaseItemType baseItemType)
    {
        PhotonNetwork.networkingPeer.OpMagicBox(baseItemType); 
    }

    public static void RequestGetShareVictoryBonus()
    {
        Logger.WriteInfo(LevelType.SOCIAL, LogOperation.REQUEST, "Share bonus.");
		PhotonNetwork.networkingPeer.OpGetShareVictoryBonus();
    }

	public static void RequestUpdateFBFriends(List<string> ids)
	{
        PhotonNetwork.networkingPeer.OpUpdateFBFriends(ids);
	}

    public static void RequestAchievements()
    {
        PhotonNetwork.networkingPeer.OpAchievements();
    }

    public static void RequestGameEventList(bool changeLanguage)
    {
        PhotonNetwork.networkingPeer.OpGameEventList(changeLanguage);
    }

    public static void RequestGameEventInfoList(long gameEventId)
    {
        PhotonNetwork.networkingPeer.OpGameEventInfoList(gameEventId);
    }

    public static void RequestGameEventReward(long gameEventId)
    {
        PhotonNetwork.networkingPeer.OpGameEventReward(gameEventId);
    }

    public static void RequestConnectAuth(AuthData authData, bool force = false)
    {
        PhotonNetwork.networkingPeer.OpConnectAuth(authData, force);
    }

    public static void RequestDisConnectAuth(LoginInfoKind loginInfoKind)
    {
        PhotonNetwork.networkingPeer.OpDisConnectAuth(loginInfoKind);
    }

    public static void RequestEnterTheTower()
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Enter the tower");
        PhotonNetwork.networkingPeer.OpEnterTheTower();
    }

    public static void RequestUnlockTheDungeon(DungeonType dungeonType)
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST, "Unlock the dungeon");
        PhotonNetwork.networkingPeer.OpUnlockTheDungeon(dungeonType);
    }

    public static void RequestUpdateClientData(byte[] clientData, int dataHash)
    {
        PhotonNetwork.networkingPeer.OpUpdateClientData(clientData, dataHash);
    }

    public static void RequestGetClientData()
    {
        PhotonNetwork.networkingPeer.OpGetClientData();
    }

    public static void RequestUploadClientLogData(byte[] logBytes, string message = null)
    {
        PhotonNetwork.networkingPeer.OpUploadClientLog(logBytes, message);
    }

    public static void RequestSyncStorage(int version)
    {
        PhotonNetwork.networkingPeer.OpSyncStorage(version);
    }
    
    // Helpers.
    public static int GetInt(OperationResponse response, CustomParameterCode code, int defaultValue = 0)
    {
        return Get(response, (byte)code, defaultValue);
    }

    /// <summary>
    /// Resolves to Get&lt;object&gt;, so no conversion happens and the stored value is returned as
    /// it is.
    /// </summary>
    public static object Get(OperationResponse response, CustomParameterCode code, object defaultValue = null)
    {
        return Get(response, (byte)code, defaultValue);
    }

    /// <summary>
    /// A missing key returns defaultValue, while a present key is unboxed to T without conversion,
    /// so its stored type must match T exactly.
    /// </summary>
    public static T Get<T>(OperationResponse response, byte code, T defaultValue)
    {
        if (response.Parameters.ContainsKey(code))
        {
            return (T)response.Parameters[code];
        }

        return defaultValue;
    }

    /// <summary>
    /// Both room getters default to -1, unlike the response getters, which default to 0 or null.
    /// </summary>
    public static long GetRoomLong(string key, long defaultValue = -1)
    {
        return GetRoom(key, defaultValue);
    }

    public static int GetRoomInt(string key, int defaultValue = -1)
    {
        return GetRoom(key, defaultValue);
    }

    /// <summary>
    /// Fails with a NullReferenceException outside a room. The value is unboxed without conversion,
    /// so a long written by SetRoomLong and read through GetRoomInt throws.
    /// </summary>
    private static T GetRoom<T>(string key, T defaultValue)
    {
        if (PhotonNetwork.room.customProperties.ContainsKey(key))
        {
            return (T)PhotonNetwork.room.customProperties[key];
        }

        return defaultValue;
    }

    public static void SetRoomLong(string name, long value)
    {
        // Sends the full current property set with the named key set to the new value, instead of
        // a single-key table.
        var properties = PhotonNetwork.room.customProperties;
        properties[name] = value;
        PhotonNetwork.room.SetCustomProperties(properties);
    }

    /// <summary>
    /// Unlike GetRoom, a value of another type stored under the key makes the string cast throw.
    /// </summary>
    public static string GetRoomString(string key, string defaultValue = "")
    {
        if (PhotonNetwork.room.customProperties.ContainsKey(key))
        {
            return (string)PhotonNetwork.room.customProperties[key];
        }

        return defaultValue;
    }

    public static void SetRoomString(string name, string value)
    {
        var properties = PhotonNetwork.room.customProperties;
        properties[name] = value;
        PhotonNetwork.room.SetCustomProperties(properties);
    }

    // Pre-process.
    public static void PreProcessFinish(OperationResponse response)
    {
        // With several daily bonus quests, the last one enumerated wins. With none, both account
        // fields keep their earlier values, and the quest listeners are still notified.
        QuestType questType = QuestType.DailyBonus;
        foreach (DailyBonusQuestModel quest in AccountState.FindQuestsOfType<DailyBonusQuestModel>(questType))
        {
            AccountState.isDailyBonusAvailable = quest.IsCompleted;
            AccountState.dailyBonusQuest = quest;
        }
        NotifyQuestsChanged(response);
    }

    public static void PreProcessUserInfoResponse(OperationResponse response)
    {
        // Any non-zero return code only logs, and all local state stays as it was.
        if (response.ReturnCode != 0)
        {
            Logger.WriteInfo(LevelType.AUTH, LogOperation.RESPONSE, "User info failed with code {0}.", response.ReturnCode);
            return;
        }

        // Build UserResponseData.
        UserResponseData userInfo = UserResponseData.Deserialize(response.Parameters[(byte)CustomParameterCode.User]);

        AccountState.Id = userInfo.Id;
        AccountState.PartyName = userInfo.PartyName;
        // Funds is replaced with a new object instead of being updated per amount.
        AccountState.Funds = new Epic.DataCommon.Types.Funds(userInfo.Gold, userInfo.Crystal, userInfo.Teeth);
        AccountState.FinishedLevel = userInfo.LevelProgress;
        AccountState.HealthPotions = userInfo.HealthPotionCount;
        AccountState.ManaPotions = userInfo.ManaPotionCount;
        AccountState.LocalQuestStatus = userInfo.LocalQuests;
        AccountState.MagicBoxPickedUpCrystals = userInfo.MagicBoxCount;

        object storageValue;
        // StorageVersion is optional; without it the version falls back to 0 and a warning is
        // logged.
        if(response.Parameters.TryGetValue((byte) CustomParameterCode.StorageVersion, out storageValue)) {
            AccountState.StorageVersion = (int) storageValue;
        } else {
            Log.w("StorageVersion not receive from server");
            AccountState.StorageVersion = 0;
        }

        // The as cast yields null for a value that is not a byte-keyed dictionary, and that null
        // is passed on, but a missing key still throws from the indexer.
        CredentialsManager.Instance.SetSocialConnections(response.Parameters[(byte)CustomParameterCode.SocialConnections] as Dictionary<byte, object>);

        // Reset local settings in case we got UserInfo for different user.
        if (AccountState.Id != AccountState.LocalSettings.LastUserId || ChooseHeroMenu.userAuthStateType == UserAuthStateType.NewDevice)
        {
            AccountState.LocalSettings.Reset();
        }

        // Nick validity is checked only for existing users. For a new user isValidNick stays
        // false, and in both cases the chosen flags below are cleared.
        bool isNewUser = ChooseHeroMenu.userAuthStateType == UserAuthStateType.NewUser;
        bool isValidNick = false;
        if (!isNewUser)
        {
            isValidNick = (UserHelper.ErrorCode.None == UserHelper.IsValidUsername(AccountState.PartyName));
        }

        // In case that party name is not valid or this is new user (after logout or uninstall),
        // we need info in settings to skip append name and hero choose menu.
        if (isNewUser || !isValidNick)
        {
            AccountState.LocalSettings.NameChosen = false;
            AccountState.LocalSettings.HeroTypeChosen = false;
        }

        // If user don't have connected social net
        // or user is connected with device token, we
        // should check if this.id = device.id
        // In case it's new user, it won't work, starting from new account
        var sDeviceUserID = CredentialsManager.Instance.GetSocialUserIdConnected(LoginInfoKind.Guest);
        // The account id becomes DeviceUserId when the account is new or when the guest
        // connection's id equals this device's token.
        if (isNewUser || AccountState.DeviceToken.Equals(sDeviceUserID))
            AccountState.LocalSettings.DeviceUserId = AccountState.Id;

        GA.SettingsGA.SetCustomUserID(AccountState.Id.ToString());

        PromotionManager.oneTimePromoBought.Clear();
        // Bit 0 of Promotions stands for Promotion5to15Health, bit 1 for the next enum value, and
        // so on, up to but not including SaleZeroHealth. Both promo sets are cleared first, so
        // entries from an earlier reply do not carry over.
        for (int promoType = (int)ResourcesShopItemType.Promotion5to15Health; promoType < (int)ResourcesShopItemType.SaleZeroHealth; promoType++)
        {
            if (Util.BitIsSet(userInfo.Promotions, promoType - (int) ResourcesShopItemType.Promotion5to15Health)) PromotionManager.oneTimePromoBought.Add((ResourcesShopItemType)promoType);
        }
            
        PromotionManager.dailyPromoOff.Clear();
        // This range is inclusive at both ends, with bit 0 of DailyPromotions standing for
        // SaleZeroHealth itself.
        for (int promoType = (int)ResourcesShopItemType.SaleZeroHealth; promoType <= (int)ResourcesShopItemType.SingleDiscountOnGetGoldEach4Hours; promoType++)
        {
            if (Util.BitIsSet(userInfo.DailyPromotions, (int) promoType - (int)ResourcesShopItemType.SaleZeroHealth)) PromotionManager.dailyPromoOff.Add((ResourcesShopItemType)promoType);
        }        

        // The parsed max floor and score are written straight into InfinityTowerGameManager's
        // static fields through out parameters, and they are read back in the log call below.
        FinishTowerLevelHelper.ParseTowerInfo(userInfo.TowerInfo, out InfinityTowerGameManager.maxFloor, out InfinityTowerGameManager.score);
        
        Logger.WriteInfo(LevelType.AUTH, LogOperation.RESPONSE,
            "User info received for {7}, name {8}, gold {9}, crystals {10}. Level progress: {5}, hp: {0}, mp: {1}, crystals per day: {2}, infinity tower floor: {3} and score: {4}, hero id: {6}",
            userInfo.HealthPotionCount, userInfo.ManaPotionCount, userInfo.MagicBoxCount, InfinityTowerGameManager.maxFloor, InfinityTowerGameManager.score, userInfo.LevelProgress, userInfo.HeroId, userInfo.Id, userInfo.PartyName, userInfo.Gold, userInfo.Crystal);

        
        // Photon shares playerName with other players in a room, so they see the party name.
        PhotonNetwork.playerName = userInfo.PartyName;

        LevelDungeonGameManager.Progress = DungeonLevelHelper.GetDungeonInfo(userInfo.DungeonInfo);
        
        AccountState.UpdateReceivedHeroes(response);
        AccountState.SetLeader(userInfo.HeroId);

        // When the server sets IsSyncClientLog, an automatic log upload starts with the retry
        // counter at 0, and UploadedLogs handles its reply.
        if (userInfo.IsSyncClientLog)
        {
            numberOfTries = 0;
            SendBugReport.SendBugReportOperation(UploadedLogs, "Automatic report send");
        }


        // Quests are handled last, from the same reply, which also raises onQuestsUpdated;
        // promotions are then loaded and generated after the promo sets above are filled.
        PreProcessQuestList(response);
        PromotionManager.LoadPromotion();
        PromotionManager.GeneratePromotions();
    }
    
    /// <summary>
    /// The user info and the quest list replies carry the whole list of the player's server quests:
    /// a known quest takes its new state, a new one is added, and one no longer listed is dropped.
    /// Then the local quests are built again and the quest listeners told.
    /// </summary>
    public static void PreProcessQuestList(OperationResponse response)
    {
        // Skipped quests never enter this list, so the removal below drops any leftover copy of
        // them too.
        List<long> listed = new List<long>();
        bool received = ProcessQuests(CustomParameterCode.Quests, response.Parameters, quest =>
        {
            listed.Add(quest.Id);
            if (AccountState.serverQuests.Exists(known => known.Id == quest.Id))
            {
                UpdateQuest(quest);
            }
            else
            {
                AccountState.serverQuests.Add(quest);
            }
        });
        // Removal runs only when the Quests parameter was present. A reply without it keeps every
        // known quest, while an empty list removes them all.
        if (received)
        {
            AccountState.serverQuests.RemoveAll(quest => !listed.Contains(quest.Id));
        }
        AccountState.UpdateLocalQuests(false);
        NotifyQuestsChanged(response);
    }

    /// <summary>
    /// Applies whichever of gold, crystal, teeth and reputation the reply carries, and each must be
    /// a boxed int. Absent values keep their current amounts.
    /// </summary>
    public static void PostProcess(OperationResponse response)
    {
        // Sync player stats.
        object item;
        string stringLog = "Updating stats";
        if (response.Parameters.TryGetValue((byte)CustomParameterCode.Gold, out item))
        {
            stringLog += " gold = " + item;
            AccountState.Funds.Set(AmountType.Gold, (int) item);
        }
        if (response.Parameters.TryGetValue((byte)CustomParameterCode.Crystal, out item))
        {
            stringLog += " crystal = " + item;
            AccountState.Funds.Set(AmountType.Crystal, (int)item);
        }

        if (response.Parameters.TryGetValue((byte)CustomParameterCode.Teeth, out item))
        {
            stringLog += " teeth = " + item;
            AccountState.Funds.Set(AmountType.Teeth, (int)item);
        }
        if (response.Parameters.TryGetValue((byte)CustomParameterCode.Reputation, out item))
        {
            stringLog += " reputation = " + item;
            AccountState.ReputationAmount = (int)item;
        }

        // The prefix is 14 characters and every appended part is longer, so the line is logged
        // only when at least one value was applied.
        if(stringLog.Length > 15) Log.i(stringLog);
    }

    public static void PostProcessFinishLevel(OperationResponse response)
    {
        // Codes above 1 log an error and keep the stored finish parameters, and any code of 1 or
        // below clears them.
        if (response.ReturnCode > 1)
        {
            Log.e("Incorrect server response.");
            return;
        }

        BaseGameManager.RemoveFinishedParams();
    }

    private static void UploadedLogs(OperationResponse response)
    {
        // Removes itself from onUploadClientLogHandler first, so a later reply does not invoke it
        // again, and then counts the attempt.
        onUploadClientLogHandler -= UploadedLogs;
        numberOfTries++;
        AlertManager.HideAlert();
        // A failed upload retries while fewer than 3 attempts were made: counts of 1 and 2 resend,
        // and 3 stops, so at most 3 uploads start from one IsSyncClientLog.
        if (response.ReturnCode != 0 && numberOfTries < 3)
        {
            SendBugReport.SendBugReportOperation(UploadedLogs, "Automatic report send");
        }
    }

    public static EventHandler onUserMessageEventHandler;

    public static EventHandler onApplicationQuitEventHandler;

    /// <summary>
    /// Returns true whenever the parameter is present, even if the list is empty or every quest is
    /// skipped, and false otherwise. The value must be an ArrayList of byte-keyed dictionaries, and
    /// each entry becomes a BaseQuest before the action sees it.
    /// </summary>
    private static bool ProcessQuests(CustomParameterCode customParameterCode, Dictionary<byte, object> parameters, Action<BaseQuest> action)
    {
        object item;
        if (parameters.TryGetValue((byte)customParameterCode, out item))
        {
            ArrayList quests = (ArrayList)item;
            Log.i(string.Format("ParameterCode={0}. Received {1} quests.", customParameterCode, quests.Count));
            foreach (Dictionary<byte, object> localQuest in quests)
            {
                QuestResponseData serverData = QuestResponseData.Deserialize(localQuest);
                BaseQuest quest = BaseQuest.Create(serverData);

                // Because && binds tighter than ||, this reads as (future-mission quest) or
                // (next-level quest at hero level 35). Such a quest is not passed to the action,
                // and any stored quest with its id is removed.
                if (quest is NextMissionQuestModel && ((NextMissionQuestModel)quest).TargetMission == LevelProgressType.InFuture ||
                    quest is NextLevelQuestModel && ((NextLevelQuestModel)quest).HeroLevel == 35)
                {
                    // Skip invalid quests.
                    Log.w("Skipping last quest: " + quest);

                    // Remove quest with same id if it already exists.
                    AccountState.serverQuests.RemoveAll(x => x.Id == quest.Id);
                }
                else
                {
                    action(quest);
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Replaces the first stored quest with a matching id and keeps its position in the list; when
    /// no id matches, nothing changes.
    /// </summary>
    private static void UpdateQuest(BaseQuest quest)
    {
        for (int i = 0; i < AccountState.serverQuests.Count; i++)
            if (AccountState.serverQuests[i].Id == quest.Id)
            {
                AccountState.serverQuests[i] = quest;
                return;
            }
    }

    public static byte requestId;

    /// <summary>
    /// The typed operations, one of each, for the screens that send them (ChangeNameOp.SendRequest
    /// and the others); the networking peer hands each its reply.
    /// </summary>
    public static class Operations
    {
        /// <summary>
        /// There is a single shared instance, so each property below hands every caller the same
        /// operation object.
        /// </summary>
        public static readonly global::Common.Operations.CustomOperations.Operations All = new global::Common.Operations.CustomOperations.Operations();

        public static global::Common.Operations.CustomOperations.ChangeNameOperation ChangeNameOp
        {
            get { return All.ChangeNameOp; }
        }

        public static global::Common.Operations.CustomOperations.FinishLevelOperation FinishLevelOp
        {
            get { return All.FinishLevelOp; }
        }

        public static global::Common.Operations.CustomOperations.FyberTransactionOperation FyberTransactionOp
        {
            get { return All.FyberTransactionOp; }
        }
    }

    /// <summary>
    /// Applies storage changes in order: updates first, then removals, then the new version. A null
    /// deserialization result only logs an error and leaves Storage, version included, untouched.
    /// </summary>
    public static void PreProcessStorage(OperationResponse response)
    {
        StorageResponseData updateData = StorageResponseData.Deserialize(response.Parameters);

        if (updateData != null)
        {
            Storage.Update(updateData.Update);
            Storage.Remove(updateData.Delete);
            Storage.Version = updateData.Version;
        }
        else
        {
            Log.e("Failed Deserialization Storage data by verison {0}", Storage.Version);
        }
    }
}
