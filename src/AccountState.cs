/*
 * Holds the game's account and session state as static members. These are the signed-in user's
 * values, a cache of hero views keyed by id, the selected leader hero, server and local quest
 * lists, and settings read from a key store. The static constructor runs once, before the first
 * member is used, and sets the frame rate, storage, anti-cheat keys and start-up logging. Heroes
 * enter the cache through UpdateHero, often from UpdateReceivedHeroes parsing a server response.
 * SetLeader must then pick a cached id before CurrentHero, experience and skill calls can act on
 * it. Quest lookups all scan Quests, server quests first, and context properties classify the
 * scene by the type of BaseGameManager.current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Epic.Data.Common.QuestModel;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;
using CodeStage.AntiCheat.ObscuredTypes;

public class AccountState
{
    public const int TotalMissionCount = 29;
    
    public static int StorageVersion { get; set; }

    /// <summary>
    /// Cache of hero views by hero id. It can hold heroes of other accounts, which is why most
    /// lookups below also check AccountId == Id.
    /// </summary>
    private static Dictionary<long, HeroView> heroes = new Dictionary<long, HeroView>();

    public static bool newLevelFinish = false; // finished new level (set after close finish level)
    public static bool isNetwork = false;

    public static bool isPromotionAvailable = true;
    public static int promotionDuration = 7210;
    public static int promotionEndTime;
    public static int minLevelRequired = 7;
    public static bool isDailyBonusAvailable = false;
    public static DailyBonusQuestModel dailyBonusQuest = null;
    public static long tavernBonusQuestId = -1;

    /// <summary>
    /// Static field and property initializers run before the static constructor body, so these
    /// objects and UserInfo already exist when the constructor touches LocalSettings and Funds.
    /// </summary>
    static AccountProgress progress = new AccountProgress();
    static LocalSettings localSettings = new LocalSettings();

    static AccountState()
    {
        Application.targetFrameRate = 30;
        // Storage is initialized before the anti-cheat keys are set and before the launch counter
        // and Server setting below are read or written.
        Storage.Initialize();
        InitAntiCheat();

        // The static constructor runs at most once per process, so this counts one launch per
        // start of the app.
        LocalSettings.NumberOfLaunches++;
        
        // Writes through to UserInfo.Funds, so every session starts with a zero balance until
        // server data replaces it.
        Funds = new Funds(0, 0, 0);

        Logger.WriteInfo(LevelType.APP, LogOperation.NONE, "GAME START. Bundle {0} v{1}.",
            CurrentBundleVersion.identifier, CurrentBundleVersion.version);
        GA.SettingsGA.Build = CurrentBundleVersion.version;

        // Runs on every start, so any ServerAddressOption stored by an earlier run is overwritten
        // with Global.
        Server = ServerSettings.ServerAddressOption.Global;
    }

    /// <summary>
    /// The signed-in account's own values; Id, PartyName, Funds and the others below are kept in it.
    /// </summary>
    public static UserInfo UserInfo { get; private set; } = new UserInfo();
    /// <summary>
    /// The code of the last finished level that the server gave, sent back with the next finish.
    /// </summary>
    public static byte RandomSeed { get; set; }

    /// <summary>
    /// These pass straight through to UserInfo, so both names read and write the same values; the
    /// potion counts are ObscuredInt, which keeps them encrypted in memory.
    /// </summary>
    public static long Id { get { return UserInfo.Id; } set { UserInfo.Id = value; } }
    public static string PartyName { get { return UserInfo.PartyName; } set { UserInfo.PartyName = value; } }
    public static Funds Funds { get { return UserInfo.Funds; } set { UserInfo.Funds = value; } }
    public static int ReputationAmount { get { return UserInfo.ReputationAmount; } set { UserInfo.ReputationAmount = value; } }
    public static ObscuredInt HealthPotions { get { return UserInfo.HealthPotions; } set { UserInfo.HealthPotions = value; } }
    public static ObscuredInt ManaPotions { get { return UserInfo.ManaPotions; } set { UserInfo.ManaPotions = value; } }

    /// <summary>
    /// A value of -1 means no leader is chosen; CurrentHero stays null until SetLeader stores an id
    /// that is in the cache.
    /// </summary>
    static long currentHeroId = -1;
    public static FightResult LastMissionFightResult { get; set; }
    public static HeroView CurrentHero
    {
        // Returns null instead of throwing for an unknown id; GemsAmount, CurrentHeroLevel and
        // MaxPartyLevel dereference it, so a leader must be set first.
        get { return heroes.ContainsKey(currentHeroId) ? heroes[currentHeroId] : null; }
    }
    public static byte MagicBoxPickedUpCrystals { get { return UserInfo.MagicBoxPickedUpCrystals; } set { UserInfo.MagicBoxPickedUpCrystals = value; } }
    public static List<Epic.Data.Common.QuestModel.BaseQuest> serverQuests = new List<Epic.Data.Common.QuestModel.BaseQuest>();
    public static List<Epic.Data.Common.QuestModel.BaseQuest> localQuests = new List<Epic.Data.Common.QuestModel.BaseQuest>();
    public static IEnumerable<Epic.Data.Common.QuestModel.BaseQuest> Quests
    {
        // Lazy iterator that walks both lists again on every enumeration, so it reflects later
        // changes. Adding to either list during a loop over Quests throws
        // InvalidOperationException.
        get
        {
            foreach (var q in serverQuests)
                yield return q;
            foreach (var q in localQuests)
                yield return q;
        }
    }

    public static bool singlePlayerFinished = false;
    public static List<InvGameItem> CommonItems = new List<InvGameItem>();
    public static bool IsCastleOff { get; set; }

    public static AccountProgress Progress
    {
        get { return progress; }
    }

    public static LocalSettings LocalSettings
    {
        get { return localSettings; }
    }

    public static int GemsAmount
    {
        get
        {
            // Counts gem items, not their Count: two gem stacks of 5 give 2.
            int count = 0;
            foreach (var item in CurrentHero.HeroInventory.Items)
                if (item.baseItem.slot == SlotType.Gem)
                    count++;
            return count;
        }
    }

    /// <summary>
    /// Sets the process-wide keys for the obscured value types and for ObscuredPrefs. Prefs saved
    /// under one ObscuredPrefs key cannot be read back after that key changes.
    /// </summary>
    static void InitAntiCheat()
    {
        ObscuredBool.SetNewCryptoKey(107);
        ObscuredByte.SetNewCryptoKey(194);
        ObscuredChar.SetNewCryptoKey('z');
        ObscuredDecimal.SetNewCryptoKey(789000);
        ObscuredDouble.SetNewCryptoKey(789001);
        ObscuredFloat.SetNewCryptoKey(123000);
        ObscuredInt.SetNewCryptoKey(123001);
        ObscuredLong.SetNewCryptoKey(789002);
        ObscuredQuaternion.SetNewCryptoKey(123002);
        ObscuredSByte.SetNewCryptoKey(91);
        ObscuredShort.SetNewCryptoKey(15000);
        ObscuredString.SetNewCryptoKey("bebe");
        ObscuredUInt.SetNewCryptoKey(123003);
        ObscuredULong.SetNewCryptoKey(789003);
        ObscuredUShort.SetNewCryptoKey(15001);
        ObscuredVector2.SetNewCryptoKey(123004);
        ObscuredVector3.SetNewCryptoKey(123005);

        ObscuredPrefs.SetNewCryptoKey("debabacaca");
        ObscuredPrefs.lockToDevice = ObscuredPrefs.DeviceLockLevel.Soft;
    }

    public static DevicePlatformType CurrentPlatform
    {
        get
        {
            // Any platform other than the iPhone player or Android, including the editor, maps to
            // Unity.
            if (Application.platform == RuntimePlatform.IPhonePlayer)
                return DevicePlatformType.Ios;
            if (Application.platform == RuntimePlatform.Android)
                return DevicePlatformType.Android;
            return DevicePlatformType.Unity;
        }
    }

    public static int DontShowToday
    {
        get { return Keys.GetInt("DontShowToday", 0); }
        set { Keys.SetInt("DontShowToday", value); }
    }

    public static long LocalQuestStatus //  bitmask: used local quests ids
    {
        get { return Keys.GetLong("LocalQuestStatus", 0); }
        set { Keys.SetLong("LocalQuestStatus", value); }
    }

    public static int FirstActivityTime //-1 = not started, -2 = already completed, >0 time of start
    {
        get { return Keys.GetInt("FirstActivityTime", 0); }
        set { Keys.SetInt("FirstActivityTime", value); }
    }
       
    public static bool PurchasesEnabled
    {
        // Always false in the editor, whatever is stored; elsewhere it defaults to true when
        // nothing is stored.
        get { return Application.isEditor ? false : Keys.GetBool("EnableIAP", true); }
        set { Keys.SetBool("EnableIAP", value); }
    }

    public static int NewsUpdateDate
    {
        get { return Keys.GetInt("NewsUpdateDate", 0); }
        set { Keys.SetInt("NewsUpdateDate", value); }
    }

    public static string DeviceToken
    {
        // Created lazily: the first read with no stored or an empty value generates a GUID, stores
        // and logs it, and later reads return that same string.
        get
        {
            string res = Keys.GetString("Token", null);
            if (!Keys.HasKey("Token") || string.IsNullOrEmpty(res))
            {
                 res = Guid.NewGuid().ToString();
                 Keys.SetString("Token", res);
                 Logger.WriteInfo(LevelType.APP, LogOperation.NONE, "New token generated: {0}.", res);
            }
            return res;
        }
        set
        {
            // Null or empty values are logged and ignored, so the token cannot be cleared through
            // this setter.
            if (string.IsNullOrEmpty(value))
            {
                Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Attempt to set null or empty token.");
                return;
            }
            else
                Keys.SetString("Token", value);
        }
    }

    public static ServerSettings.ServerAddressOption Server
    {
        get
        {
            // A missing key reads as 0, which is then cast to the enum.
            int res = Keys.GetInt("ServerAddressOption", 0);
            return (ServerSettings.ServerAddressOption)res;
        }
        set
        {
            Keys.SetInt("ServerAddressOption", (int)value);
        }
    }

    public static void ResetProgress()
    {
    }

    /// <summary>
    /// currentHeroId is not reset here, so once heroes are loaded again, CurrentHero resolves to
    /// the old id if it is among them.
    /// </summary>
    public static void OnLogout()
    {
        ClearHeroes();
        PhotonNetwork.AuthValues = null;
        PromotionManager.ClearAllPromotions();
    }

    public static void ClearHeroes()
    {
        heroes.Clear();
    }

    public static long GetHeroIdByType(HeroType type)
    {
        // Returns the first owned hero of the type in dictionary order, or -1 when the account
        // owns none.
        foreach (var hero in heroes.Values)
            if (hero.Type == type && hero.AccountId == Id)
                return hero.Id;
        return -1;
    }

    /// <summary>
    /// On a miss it logs an error and falls back to the leader, which may itself be null, rather
    /// than returning null.
    /// </summary>
    public static HeroView GetHeroView(long heroId)
    {
        HeroView res;
        if (!heroes.TryGetValue(heroId, out res))
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Failed to find hero for id: {0}.", heroId);
            return CurrentHero;
        }
        else
            return res;
    }

    /// <summary>
    /// Returns null when the account owns no hero of that type, so callers must check.
    /// </summary>
    public static HeroView GetHeroViewByType(HeroType heroType)
    {
        long heroId = GetHeroIdByType(heroType);
        if (heroId == -1) return null;
        return heroes[heroId];
    }

    public static List<HeroView> GetMyHeroes()
    {
        // Capacity 3 only sizes the list at the start; it does not limit the result.
        var res = new List<HeroView>(3);
        foreach (var heroInfo in heroes.Values)
            if (heroInfo.AccountId == Id)
                res.Add(heroInfo);
        return res;
    }

    public static void UpdateHero(HeroView view)
    {
        // Inserts or replaces by id, so a fresher view of the same hero overwrites the cached one;
        // logging is skipped in the castle context.
        heroes[view.Id] = view;
        if (!isCastle)
            Logger.WriteInfo(LevelType.ACTION, LogOperation.NONE, "Updating hero ID {0}, from account {1}.", view.Id, view.AccountId);
    }

    public static void SetLeader(long heroId)
    {
        // The id must already be cached: CurrentHero and heroes[heroId] below are dereferenced
        // without checks. The level is formatted as two digits, so 7 becomes "07".
        currentHeroId = heroId;
        // Only when this account is the device's own user is its last hero type and experience
        // mirrored into local settings.
        if (LocalSettings.DeviceUserId == Id) //Update info of active hero in local storage
        {
            LocalSettings.DeviceUserLastHeroType = CurrentHero.Type;
            LocalSettings.DeviceUserLastHeroTypeExp = CurrentHero.Exp;
        }
        GA.SettingsGA.SetCustomArea(heroes[heroId].Level.ToString("00"));
    }

    public static bool HeroIsLocked(HeroType heroType)
    {
        // A type counts as locked only while the helper marks it locked and the account owns no
        // hero of that type; owning one unlocks it.
        return HeroHelper.HeroIsLocked(heroType) && GetHeroIdByType(heroType) == -1;
    }

    public static int MaxCharacterLevel
    {
        get
        {
            // Stays -1 when the account owns no hero; levels come from experience through
            // ExpHelper.Calc.
            int maxLv = -1;
            foreach (var hero in heroes.Values)
                if (hero.AccountId == Id)
                    maxLv = Mathf.Max(maxLv, ExpHelper.Calc(hero.Exp).level);
            return maxLv;
        }
    }

    public static HeroType TypeWithMaxLevel
    {
        get
        {
            // AxeMan is returned when no hero is owned. The strict > keeps the first hero met on a
            // tie of levels.
            HeroType resType = HeroType.AxeMan;
            int maxLv = -1;
            foreach (var hero in heroes.Values)
                if (hero.AccountId == Id)
                {
                    int lv = ExpHelper.Calc(hero.Exp).level;
                    if (lv > maxLv)
                    {
                        resType = hero.Type;
                        maxLv = lv;
                    }
                }
            return resType;
        }
    }


    public static int CurrentHeroLevel
    {
        get { return ExpHelper.Calc(CurrentHero.Exp).level; }
    }

    public static int MaxPartyLevel
    {
        get
        {
            // Starts from the leader's level and raises it to the highest level among the leader's
            // party members.
            int maxLv = CurrentHeroLevel;
            foreach (var member in CurrentHero.Party)
                maxLv = Mathf.Max(maxLv, ExpHelper.Calc(member.Exp).level);
            return maxLv;
        }
    }

    public static int MinDefaultHeroesLevel
    {
        get
        {
            // Stays int.MaxValue when the account owns no hero of a default type.
            int minLevel = int.MaxValue;
            foreach (var hero in heroes.Values)
                if (hero.AccountId == Id)
                    if (HeroHelper.DefaultTypes.Contains(hero.Type))
                    {
                        int lv = ExpHelper.Calc(hero.Exp).level;
                        minLevel = Math.Min(minLevel, lv);
                    }
            return minLevel;
        }
    }

    public static IEnumerable<T> FindQuestsOfType<T>(QuestType type) where T : Epic.Data.Common.QuestModel.BaseQuest
    {
        // Lazy and cast directly: a quest whose Type matches but which is not a T throws
        // InvalidCastException while the result is enumerated.
        foreach (Epic.Data.Common.QuestModel.BaseQuest quest in Quests)
            if (quest.Type == type)
                yield return (T)quest;
    }

    public static T FindQuestById<T>(long questId) where T : Epic.Data.Common.QuestModel.BaseQuest
    {
        // Returns the first match, so a server quest wins over a local quest with the same id.
        foreach (Epic.Data.Common.QuestModel.BaseQuest quest in Quests)
            if (quest.Id == questId)
                return (T)quest;
        return null;
    }

    public static List<Epic.Data.Common.QuestModel.BaseQuest> FindQuestByNPC(NpcType type)
    {
        // A None NPC is logged as an error and gets an empty list.
        if (type == NpcType.None)
        {
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Looking for quests for None npc type.");
            return new List<Epic.Data.Common.QuestModel.BaseQuest>();
        }

        var res = new List<Epic.Data.Common.QuestModel.BaseQuest>();

        foreach (Epic.Data.Common.QuestModel.BaseQuest quest in Quests)
        {
            // Event quests flagged as not available are left out, whatever their NPC.
            if (quest is GameEventQuestModel && (quest as GameEventQuestModel).IsNotAvailable) continue;
            if (quest.Npc == type)
                res.Add(quest);
        }
        return res;
    }

    public static Epic.Data.Common.QuestModel.BaseQuest GetMissionQuest(int levelNumber)
    {
        // Takes the first accepted quest whose mission target, or else whose destination location,
        // equals levelNumber; both are checked for mission quests too.
        foreach (Epic.Data.Common.QuestModel.BaseQuest quest in Quests)
            if (quest.IsAccepted && quest is IMissionQuest && (int)((IMissionQuest)quest).TargetMission == levelNumber)
                return quest;
            else if (quest.IsAccepted && (int)quest.Destination.location == levelNumber)
                return quest;

        // Only when nothing matched, level -3 falls back to the first accepted daily tower quest.
        if (levelNumber == -3) // Tower
            foreach (DailyTowerQuestModel quest in FindQuestsOfType<DailyTowerQuestModel>(QuestType.DailyTower))
                if (quest.IsAccepted && quest is DailyTowerQuestModel)
                    return quest;
        return null;
    }



    public static void UpdateLocalQuests(bool notify = true)
    {
        // Local quests are rebuilt from scratch from the available templates, so any earlier local
        // quest objects are dropped.
        localQuests.Clear();

        string debugStr = "Local quests:";
        // Logs 63 bits of LocalQuestStatus in three groups of 21; group j position i is bit
        // j*21+i, so the first character of the second group shows bit 21.
        for (int j = 0; j < 3; j++)
        {
            debugStr += " | ";
            for (int i = 0; i < 21; ++i)
                debugStr += Util.BitIsSet(LocalQuestStatus, j * 21 + i) ? "1" : "0";
        }
        Log.i(debugStr);

        foreach (var template in LocalQuestsBase.Available)
        {
            var quest = LocalQuest.CreateFromTemplate(template);
            localQuests.Add(quest);
        }

        if (notify)
            CustomNetwork.NotifyQuestsChanged();
    }

    public static void UpdateExp(int amount, ExperienceType type, bool waitForScreenClosed = false)
    {
        HeroData data;
        // AddExp can lower amount through ref, so the notification below carries the clamped
        // value, not the requested one.
        AddExp(ref amount, type, out data);
        if (LocalSettings.DeviceUserId == Id)
            LocalSettings.DeviceUserLastHeroTypeExp = data.Exp;

        Hashtable ht = new Hashtable();
        ht["amount"] = amount;
        ht["waitForScreenClosed"] = waitForScreenClosed;
        // Only mission experience asks listeners to award experience to the party as well.
        if (type == ExperienceType.Mission) ht["isAddExpForParty"] = true;

        DelegateNotificationCenter.DefaultCenter.PostNotification(Hero.Unit, "OnAddExp", ht);
    }

    static void AddExp(ref int amount, ExperienceType type, out HeroData data)
    {
        // Works on the leader's cached entry; views that are not HeroData are left untouched.
        data = heroes[currentHeroId] as HeroData;
        if (data == null) return;
        // Clamps the gain at the experience ExpHelper.GetExp returns for 35. If that were 1000 and
        // the hero had 950, a gain of 100 becomes 50.
        int maxExp = ExpHelper.GetExp(35);
        if (data.Exp + amount > maxExp)
            amount = maxExp - data.Exp;

        data.Exp += amount;

        // For missions, each HeroData party member gets HeroHelper.ExpForParty of the clamped
        // amount, without any clamp of its own.
        if (type == ExperienceType.Mission)
            foreach (var heroView in data.Party)
            {
                var member = heroView as HeroData;
                if (member == null) continue;
                member.Exp += HeroHelper.ExpForParty(amount);
            }
    }

    public static void RollbackExp(int amount)
    {
        // Subtracts from the leader only, with no lower bound and no party adjustment.
        var data = heroes[currentHeroId] as HeroData;
        data.Exp -= amount;
    }

    public static void UpdateSkillForHero(int skillIndex)
    {
        ((HeroData)CurrentHero).UpgradeSkill(skillIndex);
    }

    public static int FinishedLevel
    {
        // Defaults to -1 when nothing is stored.
        get { return Keys.GetInt("FinishedLevel", -1); }
        set { Keys.SetInt("FinishedLevel", value); }
    }

    public static void AddGeneratedItems(IEnumerable<InvGameItem> items, ExperienceType type = ExperienceType.None)
    {
        // Routes each item once by base id: -5000 becomes experience shown after the screen
        // closes, 22 and 23 add potions, the five ids listed below are dropped, and the rest go
        // into the leader's inventory.
        foreach (var item in items)
        {
            if (item.baseItemID == -5000)
            {
                UpdateExp(item.Count, type, true);
                continue;
            }
            if (item.baseItemID == 22)
            {
                HealthPotions += item.Count;
                continue;
            }
            if (item.baseItemID == 23)
            {
                ManaPotions += item.Count;
                continue;
            }
            if (item.baseItemID == -6000 ||
                item.baseItemID == -3000 ||
                item.baseItemID == -4000 ||
                item.baseItemID == -7000 ||
                item.baseItemID == -2000)
                continue;
            CurrentHero.HeroInventory.AddItem(item);
        }
    }

    public static void OnMissionFinished(int missionId, Funds funds, List<InvGameItem> items)
    {
        // Funds carried by items are added to the given funds before they are reported. Only
        // statistics are recorded here; Funds itself is not changed.
        funds += InvGameItem.CreateFunds(items);
        Statistics.AddFundsReceiveEvent(RewardSource.Mission, missionId, funds);

        Statistics.AddFlurryFundsEvent("FundsReceive",
            funds,
            "RewardSource",
            RewardSource.Mission,
            "MissionNumber",
            missionId);
    }

    public static void OnQuestComplete(Epic.Data.Common.QuestModel.BaseQuest questItem, List<InvGameItem> rewardItems)
    {
        var funds = InvGameItem.CreateFunds(rewardItems);
        int xp = 0;

        // Sums the Count of every -5000 item as experience; the events below fire only when that
        // sum is positive.
        foreach (var item in rewardItems)
            if (item.baseItemID == -5000)
                xp += item.Count;
        if (xp > 0)
        {
            Statistics.AddQuestExpReceiveEvent(questItem.Type, xp);

            Statistics.AddFlurryEvent("ExpReceive",
                "RewardSource",
                RewardSource.Quest,
                "QuestType",
                questItem.Type,
                "ExpCount",
                xp);
        }

        // Funds are reported only when the reward holds gold or crystals.
        if (funds.Gold > 0 || funds.Crystal > 0)
        {
            Statistics.AddFundsReceiveEvent(RewardSource.Quest, (int)questItem.Type, funds);

            Statistics.AddFlurryFundsEvent("FundsReceive",
                funds,
                "RewardSource",
                RewardSource.Quest,
                "QuestType",
                questItem.Type);
        }
    }

    #region Contexts

    /// <summary>
    /// Each context checks the runtime type of BaseGameManager.current; when current is null, all
    /// of these checks are false.
    /// </summary>
    public static bool isTutorial { get { return BaseGameManager.current is TutorialGameManager; } }

    public static bool isHome { get { return BaseGameManager.current is HomeGameManager; } }

    public static bool isCastle { get { return BaseGameManager.current is CastleGameManager; } }

    public static bool isHomeOrCastle { get { return isHome || isCastle; } }

    public static bool isRaid
    {
        get { return BaseGameManager.current is DragonArenaGameManager || BaseGameManager.current is NazgulArenaGameManager; }
    }

    public static bool isDungeon { get { return BaseGameManager.current is LevelDungeonGameManager; } }

    public static bool isMap { get { return BaseGameManager.current is MapGameManager; } }

    /// <summary>
    /// True in the castle and in either arena.
    /// </summary>
    public static bool isOnline { get { return isCastle || isRaid; } }

    /// <summary>
    /// Excludes by type only home, castle, infinity tower, map and dungeon. Other managers, the
    /// tutorial included, count as single player unless isNetwork is true.
    /// </summary>
    public static bool isSinglePlayer { get { return !isHomeOrCastle && !isNetwork && !isInfinityTower && !isMap && !isDungeon; } }

    public static bool isDragonArena { get { return BaseGameManager.current is DragonArenaGameManager; } }

    public static bool isNazgulArena { get { return BaseGameManager.current is NazgulArenaGameManager; } }

    public static bool isInfinityTower { get { return BaseGameManager.current is InfinityTowerGameManager; } }

    /// <summary>
    /// Depends on a TimedMission instance existing, not on the game manager type.
    /// </summary>
    public static bool isTimedMission { get { return TimedMission.instance != null; } }

    #endregion

    #region Promotions

    public static bool NeedShowActivePromotions
    {
        // Both promotion flags default to false when nothing is stored.
        get { return Keys.GetBool("NeedShowActivePromotions", false); }
        set { Keys.SetBool("NeedShowActivePromotions", value); }
    }

    public static bool NeedShowStartPackage
    {
        get { return Keys.GetBool("NeedShowStartPackage", false); }
        set { Keys.SetBool("NeedShowStartPackage", value); }
    }
    #endregion Promotions

    public static void UpdateReceivedHeroes(ExitGames.Client.Photon.OperationResponse response)
    {
        object paramValue;
        // Parameter 200 holds a list of hero entries. Each entry is deserialized and cached
        // through UpdateHero, replacing any cached hero with the same id.
        if (response.Parameters.TryGetValue((byte)200, out paramValue))
        {
            ArrayList heroesHash = (ArrayList)paramValue;
            foreach (var h in heroesHash)
            {
                HeroResponseData heroResponse = HeroResponseData.Deserialize(h);
                UpdateHero(new HeroData(heroResponse));
            }
        }
        object paramValue2;
        // Parameter 199 replaces CommonItems as a whole. When either parameter is absent, the
        // matching state is left as it was.
        if (response.Parameters.TryGetValue((byte)199, out paramValue2))
        {
             CommonItems.Clear();
             foreach (ItemResponseData item in ItemResponseData.DeserializeMany(paramValue2))
                CommonItems.Add(new InvGameItem(item));
        }

    }
}
