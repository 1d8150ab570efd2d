/*
 * Collects the outcome of one played level (loot, kills, revives, used items and the win flag) so
 * it can be synced with the server. During play the fields are filled, and SerializeFinishedParams
 * saves them to local settings as one delimited string. MakeSerializedRequest later parses that
 * string back and sends a finish-level request. OnFinishLevelResponse then applies the server's
 * answer to the account and clears the saved string. UseRevive and the revive price helpers track
 * crystal spending on revives until the sync.
 */
using static CustomNetwork.Operations;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common.Types;
using Common.Helpers;
using Common.Operations;
using Obravel.ClientServerAPI.Operations.CustomOperations;
using Obravel.ClientServerAPI.Utils;
using Common.Operations.RequestAndResponse;
using Obravel;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

/// <summary>
/// Контейнер для всех нужных данных об окончанни уровня,
/// необходимый для синхронизации на сервере
/// </summary>
public class LevelProgress
{
    #region Поля с завершением уровня
    public bool IsGameOverMode;

    public bool IsExpAddedTemporary;

    public bool SoloMid;

    public bool IsMisionEnded;

    public bool HaveExperienceBuff;

    public ObscuredInt GeneratedBags;
    public ObscuredInt GeneratedBronzeBags;
    public ObscuredInt GeneratedSilverBags;

    /// <summary>
    /// Уничтоженные мобы
    /// </summary>
    public Dictionary<short, ObscuredUShort> killedMobs = new Dictionary<short, ObscuredUShort>();
    /// <summary>
    /// Обычные сумки
    /// </summary>
    public ObscuredByte LootedBags;
    public ObscuredByte LootedBronzeBags;
    public ObscuredByte LootedSilverBags;
    public ObscuredByte LootedGoldBags;
    /// <summary>
    /// Найдено золота
    /// </summary>
    public short LootedGold;
    /// <summary>
    /// Найдено кристаллов
    /// </summary>
    public short LootedCrystal;
    /// <summary>
    /// Найдено зубов
    /// </summary>
    public ObscuredInt LootedTeeth;

    /// <summary>
    /// Полученная репутация
    /// </summary>
    public ObscuredInt LootedReputation;
    /// <summary>
    /// Досчитанные очки
    /// </summary>
    public ObscuredInt LootedScore;
    /// <summary>
    /// Найдено опыта
    /// </summary>
    public ObscuredInt LootedExp;
    /// <summary>
    /// Номер выполненного уровня
    /// </summary>
    public ObscuredShort LevelNumber;
    /// <summary>
    /// Уровень завершен успешно
    /// </summary>
    public ObscuredBool IsWin;
    /// <summary>
    /// Используемые на уровне предметы
    /// </summary>
    public List<long> UsedItems = new List<long>();
    /// <summary>
    /// Бесплатно ли использовано возрождение. Бесплатное можно было использовать 1 раз.
    /// </summary>
    public ObscuredByte HaveFreeRevive = 1;
    /// <summary>
    /// Сколько раз  убого возрождение.
    /// </summary>
    public byte ReviveCount;
    public int TimePlay;
    #endregion

    /// <summary>
    /// Bonus experience equal to the looted experience when the buff is active, otherwise zero;
    /// e.g. 120 looted exp with the buff gives 120 here, and OnFinishLevelResponse grants 240 in
    /// total.
    /// </summary>
    public ObscuredInt AdditionExp { get { return HaveExperienceBuff ? LootedExp : 0; } }

    /// <summary>
    /// Price of the next paid revive, derived from how many paid revives have already been used.
    /// </summary>
    public Funds RevivePrice
    {
        get { return ReviveHelper.GetFunds(ReviveCount); }
    }

    /// <summary>
    /// Total crystals spent on paid revives during this level, accumulated by UseRevive.
    /// </summary>
    public int PaidForRevive { get; private set; }
    
    /// <summary>
    /// In single-player mode, subtracts the crystals spent on revives this level from the account
    /// balance; e.g. 50 crystals with 10 paid gives 40. Otherwise the balance is returned
    /// unchanged.
    /// </summary>
    public int GetLocalCrystal()
    {
        return AccountState.isSinglePlayer
            ? AccountState.UserInfo.Funds.Crystal - PaidForRevive
            : AccountState.UserInfo.Funds.Crystal;
    }
    public string GetReviveCostCrystalInfo()
    {
        // The currency sign, the revive price and the local balance are passed together into the
        // localized template.
        string text = Language.GetFormatted("Screens:FightResult.ReviveCost",
            "€",
            RevivePrice.Crystal,
            GetLocalCrystal());
        return text;
    }

    /// <summary>
    /// A free revive is used only when one is requested and the single free one (HaveFreeRevive
    /// starts at 1) is still left. Otherwise the current price is added to PaidForRevive before
    /// ReviveCount is raised, so this revive is charged at the old count and the next call sees the
    /// higher price.
    /// </summary>
    public void UseRevive(bool free)
    {
        if (free && HaveFreeRevive > 0)
        {
            HaveFreeRevive--;
        }
        else
        {
            PaidForRevive += RevivePrice.Crystal;
            ReviveCount++;
        }
    }

    /// <summary>
    /// Converts the raw short mob keys into MobTypeLevel keys, building a new dictionary on each
    /// access.
    /// </summary>
    public Dictionary<MobTypeLevel, ushort> KilledMobs
    {
        get
        {
            Dictionary<MobTypeLevel, ushort> dict = new Dictionary<MobTypeLevel, ushort>();
            foreach (var item in killedMobs)
            {
                dict[new MobTypeLevel(item.Key)] = item.Value;
            }

            return dict;
        }

    }

    /// <summary>
    /// The same kills with the counts boxed as short, the value type the finish request's mob
    /// dictionary uses.
    /// </summary>
    public Dictionary<short, object> KilledMobsHashtable
    {
        get
        {
            Dictionary<short, object> dict = new Dictionary<short, object>();

            foreach (var item in killedMobs)
            {
                dict[item.Key] = (short)(ushort)item.Value;
            }

            return dict;
        }
    }

    /// <summary>
    /// Ids of this account's heroes that died, refilled from the saved string by
    /// MakeSerializedRequest.
    /// </summary>
    public List<long> KilledHeroIds = new List<long>();
    
    /// <summary>
    /// Gold and crystal are narrowed to short to fit the fields.
    /// </summary>
    public void SetLoot( Funds funds, int exp,int reputation )
    {
        LootedExp = exp;
        LootedGold = (short)funds.Gold;
        LootedCrystal = (short)funds.Crystal;
        LootedTeeth = funds.Teeth;
        LootedReputation = reputation;
    }


    public void WriteInfo(string finishLevelName)
    {
        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST,
            "Finish {7}, is win {0}. Find gold {1}, crystal {2}, teeth {3}, bags {4}; use revive {5}. Use this items: {6}.",
            IsWin, LootedGold, LootedCrystal, LootedTeeth, LootedBags, ReviveCount, AnimationHelper.GetUsedItemStr(UsedItems), finishLevelName);
    }

    /// <summary>
    /// Does nothing unless a saved result exists and the Photon client is connected, so the saved
    /// string stays until a sync can be attempted.
    /// </summary>
    public void MakeSerializedRequest()
    {
        string finishResult = AccountState.LocalSettings.FinishResult;
        if (finishResult == null || !PhotonNetwork.connected)
            return;

        // Fields by index: 0 level, 1 gold, 2 crystal, 3 bags, 4 revives, 5 win flag, 6 used
        // items, 7 mobs, 8 heroes, 9 solo flag, 10 bronze bags, 11 play time. This matches the
        // order SerializeFinishedParams writes them in.
        string[] parsedResult = finishResult.Split(new string[] { "__@__" }, StringSplitOptions.None);
        //Usedds
        string[] items = parsedResult[6].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        UsedItems = new List<long>(items.Length);
        foreach (string item in items)
        {
            long itemid = long.Parse(item);
            UsedItems.Add(itemid);
        }
        //Heroes
        string[] heros = parsedResult[8].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        KilledHeroIds = new List<long>(items.Length);
        foreach (string hero in heros)
        {
            long itemid = long.Parse(hero);
            KilledHeroIds.Add(itemid);
        }
        //Mobs
        Dictionary<short, object> killedMobs = new Dictionary<short, object>();
        Dictionary<MobTypeLevel, ushort> killedMobs2 = new Dictionary<MobTypeLevel, ushort>();
        string[] mobs = parsedResult[7].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
		foreach (string mob in mobs)
		{
            // Each entry has the form "type|count", e.g. "3|2" means two kills of type 3; a part
            // that fails to parse becomes 0.
            var mobData = mob.Split(new char[] { '|' });
            short mobType;
            short.TryParse(mobData[0], out mobType);
            ushort mobCount;
            ushort.TryParse(mobData[1], out mobCount);
			killedMobs.Add(mobType, (short)mobCount);
            killedMobs2.Add(new MobTypeLevel(mobType), mobCount);
		}


        byte levelNumber = 0;
        byte.TryParse(parsedResult[0], out levelNumber);
        LevelNumber = (short)levelNumber;
        // Experience is recomputed from the kills and the current hero level, because the saved
        // string does not hold it.
        LootedExp = FinishLevelHelper.GetExp(killedMobs2, (byte)AccountState.CurrentHeroLevel);
        short.TryParse(parsedResult[1], out LootedGold);
        short.TryParse(parsedResult[2], out LootedCrystal);

        // The bag count parsed here is the one passed into the request.
        byte LootedBags = 0;
        byte.TryParse(parsedResult[3], out LootedBags);

        byte.TryParse(parsedResult[4], out ReviveCount);
        IsWin = parsedResult[5].Equals("1");
        bool SoloMid = parsedResult[9].Equals("1");
        byte bronzeBags = 0;
        byte.TryParse(parsedResult[10], out bronzeBags);
        LootedBronzeBags = bronzeBags;
        int.TryParse(parsedResult[11], out TimePlay);
        
        Logger.WriteInfo(LevelType.ACTION, LogOperation.REQUEST,
            "Finish level offline {0}, is win {1}. Find gold {2}, crystal {3}, bags {4}; use revive {5}. Use this items: {6}.",
            LevelNumber, IsWin, LootedGold, LootedCrystal, LootedBags, ReviveCount, AnimationHelper.GetUsedItemStr(UsedItems));
        // The stored random seed travels with the request, and the response replaces it with the
        // server's finish code.
        var request = new FinishLevelRequest((short)LevelNumber, LootedGold, LootedCrystal, LootedBags, ReviveCount, IsWin, UsedItems.ToArray(), killedMobs, KilledHeroIds.ToArray(), LootedBronzeBags, SoloMid, AccountState.RandomSeed, TimePlay);
        FinishLevelOp.SendRequest(OnFinishLevelResponse, request, OnFinishLevelFail);
    }

    public void SerializeFinishedParams()
    {
        // Each kill is written as "type|count," so that MakeSerializedRequest can split first on
        // commas and then on the bar.
        StringBuilder sbMobs = new StringBuilder();
        foreach (KeyValuePair<short, ObscuredUShort> entry in killedMobs)
        {
            sbMobs.AppendFormat("{0}|{1},", (short)entry.Key, (ushort)entry.Value);
        }

        StringBuilder sb = new StringBuilder();
        foreach (long item in UsedItems)
        {            
            sb.AppendFormat("{0},", item);
        }

        StringBuilder sbHeroes = new StringBuilder();
		// Only party members that are dead and belong to this account are recorded.
		foreach (Buddy hero in Hero.party)
        {
            if (hero.unit.IsDead && hero.heroView.AccountId == AccountState.UserInfo.Id)
            {
				sbHeroes.AppendFormat("{0},",hero.heroView.Id);
            }
        }

        // The separator is argument 0 and sits between the twelve fields; the list fields are the
        // comma-terminated builders above.
        string finishParams = string.Format("{1}{0}{2}{0}{3}{0}{4}{0}{5}{0}{6}{0}{7}{0}{8}{0}{9}{0}{10}{0}{11}{0}{12}",
            "__@__",
            (byte)LevelNumber,        
            LootedGold,
            LootedCrystal,
            (byte)LootedBags,
            ReviveCount,
            IsWin ? "1" : "0",
            sb,
            sbMobs,
            sbHeroes,
            SoloMid ? "1" : "0",
            (byte)LootedBronzeBags,TimePlay);

        // Saved in local settings so that MakeSerializedRequest can send it later.
        AccountState.LocalSettings.FinishResult = finishParams;
    }

    protected void OnFinishLevelResponse(FinishLevelResponse response)
    {
        AccountState.RandomSeed = response.FinishLevelCode;

        // FinishedLevel only moves forward, and only for level numbers below 33.
        if (LevelNumber > AccountState.UserInfo.FinishedLevel && LevelNumber < 33)
        {
            AccountState.newLevelFinish = true;
            AccountState.UserInfo.FinishedLevel = LevelNumber;
        }

        // Used items are removed here unless the game manager already removed them. Ids -10 and
        // -20 only decrement the health and mana potion counters, and any other id is removed from
        // the current hero's inventory.
        if (!InfoGameManager.areItemsAlreadyRemoved)
        {
            foreach (long item in UsedItems)
            {
                if (item == -10L)
                {
                    AccountState.UserInfo.HealthPotions--;
                    continue;
                }

                if (item == -20L)
                {
                    AccountState.UserInfo.ManaPotions--;
                    continue;
                }

                AccountState.CurrentHero.HeroInventory.RemoveItem(item);
            }

            
        }
        UIManager.TheMainUI.bagButton.UpdateButton();


        List<InvGameItem> acquiredItems = ItemResponseData.DeserializeToGameItems(response.Items);

        AccountState.AddGeneratedItems(acquiredItems, ExperienceType.None);
        if (LootedGold < 0 || LootedCrystal < 0 || LootedTeeth < 0 || LootedExp < 0)
            Log.e("Looted resource must be more Gold {0} Crystal {1} Teeth {2} Exp {3}",LootedGold, LootedCrystal, LootedTeeth, LootedExp);

        // The mission is recorded before the display-only rows below are appended, so
        // OnMissionFinished receives only the server's items.
        AccountState.OnMissionFinished(LevelNumber, new Funds(LootedGold, LootedCrystal, LootedTeeth), acquiredItems);


        // Negative ids -3000, -4000, -7000 and -5000 add gold, crystal, teeth and experience rows
        // to the reward alert list.
        if (LootedGold > 0)
            acquiredItems.Add(InvGameItem.Create(-3000, LootedGold));

        if (LootedCrystal > 0)
            acquiredItems.Add(InvGameItem.Create(-4000, LootedCrystal));

        if (LootedTeeth > 0)
            acquiredItems.Add(InvGameItem.Create(-7000, LootedTeeth));

        if (LootedExp > 0)
            acquiredItems.Add(InvGameItem.Create(-5000, LootedExp));
        
        // Experience, including the buff bonus, is granted only when the alert's button runs this
        // action. Any positive experience adds a row, so the alert is shown whenever there is
        // experience to grant.
        DelegateButton.ButtonAction act = () =>
        {
            AccountState.UpdateExp(LootedExp + AdditionExp, ExperienceType.Mission, false);
        };

        if (acquiredItems.Count > 0) {
            AlertManager.ShowItemsAlert(acquiredItems, act, Language.Get("Screens:Alert.MissionRewardTitle"), Language.Get("Screens:Alert.RewardSubtitle"), Language.Get("Screens:Alert.SyncMissionDesc"),OnClickSound.SoundType.Coins);
        }
        
        AccountState.RollbackExp();

        BaseGameManager.RemoveFinishedParams();
    }

    protected void OnFinishLevelFail(short returnCode)
    {
        // Only codes other than success are logged; nothing is retried here, and the saved string
        // stays in local settings.
        if (returnCode != (int)CustomErrorCode.OP_SUCCESS)
        {
            Log.e("OnFinishLevelFail {0}", (CustomErrorCode)returnCode);
        }
    }
}
