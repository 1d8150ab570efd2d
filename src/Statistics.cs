/*
 * Builds analytics event names by joining a category and ordered subcategories with colons. It
 * sends them to GA as design events, whose value is a currency amount, experience or time, or as
 * business events for real-money purchases. It also sends key/value events to Flurry. Public entry
 * points split a Funds value into one event per positive currency and turn raw int info into enum
 * names according to its source. Numbers are zero-padded to two digits, so 7 becomes 07. Each
 * public sender catches and logs exceptions, so a failing analytics call is not passed on to its
 * caller.
 */
using System;
using System.Collections.Generic;
using Epic.DataCommon;
using Epic.DataCommon.Types;

/// <summary>
/// Структура каждого эвента:
///	Категория:Подкатегория:Собственно событие{:Параметр1}{:Параметр2}...
/// Где:
///		Категория - обязательная, текстовая категория, например Gold, Talant, Item итд.
///		Подкатегория - обязательная - текст, например Purchase, Receive - показывает, по какому принципу передается событие.
///		Собственно событие - обязательное - текст, описывающий само событие.
///		Параметр1...Параметр2... - дополнительных данных передаваемых в структуру эвентов.
/// </summary>
public class Statistics
{
	#region Const	
	//Main events
	public const string PurchaseBusinessEvent = "Real Money Purchase";
	/// <summary>
	/// Category prefixes for spending. The Funds overloads pick one of these for each positive
	/// currency, and the caller passes one to the tavern and revive events.
	/// </summary>
	public const string GoldPurchase = "Gold Purchase";
	public const string CrystalsPurchase = "Crystals Purchase";
	public const string TeethPurchase = "Dragon's Teeth Purchase";
	/// <summary>
	/// Category prefixes for earned resources, used by ReceiveFunds and by the experience events.
	/// </summary>
	public const string ExpReceive = "Experience Receive";
	public const string GoldReceive = "Gold Receive";
	public const string CrystalsReceive = "Crystals Receive";
	public const string TeethReceive = "Dragon's Teeth Receive";

	/// <summary>
	/// Values for the actionType argument of AddUpgradeSkillEvent; only AbilityUpgrade adds the
	/// ability-level subcategory.
	/// </summary>
	public const string AbilityUpgrade = "Upgrade";	
	public const string AbilityUnlock = "Unlock";

	/// <summary>
	/// Category for the level, raid and dungeon finish events; their value is the time spent,
	/// rounded to two decimals.
	/// </summary>
	public const string FinishLevelProc = "Finish Level";

	//Defence extra events
	const string DARK_KNIGHT_RAID = "Dark Knight";
	const string DRAGON_RAID = "Dragon";
	/// <summary>
	/// Labels for the first subcategory of funds events: paid sources get PAID_FUNDS and every
	/// other source gets FREE_FUNDS.
	/// </summary>
	const string FREE_FUNDS = "Free Funds Receive";
	const string PAID_FUNDS = "Paid Funds Receive";
	const string DUNGEON = "Dungeon";

	#endregion

	#region RealPurchase
	/// <summary>
	/// Sends a business event named "Real Money Purchase:&lt;purchaseType&gt;:&lt;info&gt;",
	/// passing currency and amount through unchanged.
	/// </summary>
	public static void AddRealPurchaseEvent(RealMoneyPurchase purchaseType, ResourcesShopItemType info, string currency, int amount)
    {
        try
        {
            List<string> subcategories = new List<string>();
			subcategories.Add(purchaseType.ToString());
            subcategories.Add(info.ToString());
			AddBusinessEvent(EventName(PurchaseBusinessEvent, subcategories), currency, amount);
        }
        catch (Exception ex)
        {
            Log.e("GA event {0} exception {1}", purchaseType.ToString(), ex);
        }
    }
	#endregion

	#region Shop
    /// <summary>
    /// Emits up to three design events, one for each positive currency in the price; a zero price
    /// emits nothing.
    /// </summary>
    public static void AddShopEvent(InvBaseItem purchasedItem, Funds amount)
    {
		if(amount.Gold > 0)
			AddShopEvent(GoldPurchase, purchasedItem, amount.Gold);
		if(amount.Crystal > 0)
			AddShopEvent(CrystalsPurchase, purchasedItem, amount.Crystal);
		if(amount.Teeth > 0)
			AddShopEvent(TeethPurchase, purchasedItem, amount.Teeth);
    }

    /// <summary>
    /// The name is currency:Shop:&lt;slot&gt;:&lt;type&gt;:&lt;id16&gt;, and potions put the word
    /// Potion in place of the slot. A gold price of 50 sends "Gold Purchase:Shop:..." with the
    /// value 50.
    /// </summary>
    public static void AddShopEvent(string purchaseCurrency, InvBaseItem purchasedItem, float eventValue)
    {
        try
        {
			List<string> subcategories = new List<string>();
			subcategories.Add("Shop");
			if(InvBaseItem.IsPotion(purchasedItem.id16))
            {
				subcategories.Add("Potion");
            }
			else
            {
				subcategories.Add(purchasedItem.slot.ToString());
            }
			subcategories.Add(purchasedItem.type.ToString());	
			subcategories.Add(purchasedItem.id16.ToString());
			AddDesignEvent(EventName(purchaseCurrency, subcategories), eventValue);
		}
        catch (Exception ex)
        {
			Log.e("GA event Shop exception {0}", ex);
        }
    }
	#endregion

	#region Craft
    /// <summary>
    /// Same splitting as the shop overload, with one craft event for each positive currency.
    /// </summary>
    public static void AddCraftEvent(InvGameItem gameItem, Funds amount)
    {
		if(amount.Gold > 0)
			AddCraftEvent(GoldPurchase, gameItem, amount.Gold);
		if(amount.Crystal > 0)
			AddCraftEvent(CrystalsPurchase, gameItem, amount.Crystal);
		if(amount.Teeth > 0)
			AddCraftEvent(TeethPurchase, gameItem, amount.Teeth);
    }

    /// <summary>
    /// The name is currency:Craft:&lt;slot&gt;:&lt;craft level&gt;:&lt;type&gt;:&lt;base item
    /// id&gt;, valued by the amount of that one currency.
    /// </summary>
    static void AddCraftEvent(string purchaseCurrency, InvGameItem gameItem, float eventValue)
    {
        try
        {
			List<string> subcategories = new List<string>();
			subcategories.Add("Craft");	
			subcategories.Add(gameItem.baseItem.slot.ToString());
			subcategories.Add(gameItem.CraftLevel.ToString());
			subcategories.Add(gameItem.baseItem.type.ToString());	
			subcategories.Add(gameItem.baseItemID.ToString());
			AddDesignEvent(EventName(purchaseCurrency, subcategories), eventValue);
		}
        catch (Exception ex)
        {
			Log.e("GA event Craft exception {0}", ex);
        }
    }
	#endregion
	
	#region Upgrade Skill
	/// <summary>
	/// Emits one skill event for each positive currency in the price.
	/// </summary>
	public static void AddUpgradeSkillEvent(string actionType, HeroType heroType, AbilityType abilityType, int abilityLevel, Funds amount)
	{
		if(amount.Gold > 0)
			AddUpgradeSkillEvent(GoldPurchase, actionType, heroType, abilityType, abilityLevel, amount.Gold);
		if(amount.Crystal > 0)
			AddUpgradeSkillEvent(CrystalsPurchase, actionType, heroType, abilityType, abilityLevel, amount.Crystal);
		if(amount.Teeth > 0)
			AddUpgradeSkillEvent(TeethPurchase, actionType, heroType, abilityType, abilityLevel, amount.Teeth);
	}

	static void AddUpgradeSkillEvent(string purchaseCurrency, string actionType, HeroType heroType, AbilityType abilityType, int abilityLevel, float eventValue)
	{
	    try
	    {
			List<string> subcategories = new List<string>();
			subcategories.Add("Skill");
			subcategories.Add(actionType);
			// A null actionType throws here, and the catch below logs it. An upgrade at level 3
			// gives "Skill:Upgrade:03.AbilityLevel:<hero>:<ability>", while other actions such as
			// Unlock leave out the level.
			if(actionType.Equals(AbilityUpgrade))
			{
				subcategories.Add(string.Format("{0:D2}.AbilityLevel", abilityLevel));
				subcategories.Add(heroType.ToString());	
				subcategories.Add(abilityType.ToString());		
			}
            else
			{
				subcategories.Add(heroType.ToString());	
				subcategories.Add(abilityType.ToString());	
			}
			AddDesignEvent(EventName(purchaseCurrency, subcategories), eventValue);
		}
	    catch (Exception ex)
	    {
			Log.e("GA event Upgrade Skill exception {0}", ex);
	    }
	}
	#endregion

	#region Tavern
	/// <summary>
	/// The caller supplies the currency category and its amount, and hero level 5 becomes
	/// "05.HeroLevel".
	/// </summary>
	public static void AddTavernEvent(string purchaseCurrency, int hireHeroLevel, float eventValue)
	{
		try
		{
			List<string> subcategories = new List<string>();
			subcategories.Add("Tavern Hire");
			subcategories.Add(string.Format("{0:D2}.HeroLevel", hireHeroLevel));
			AddDesignEvent(EventName(purchaseCurrency, subcategories), eventValue);
		}
		catch (Exception ex)
		{
			Log.e("GA event Tavern exception {0}", ex);
		}
	}
	#endregion

	#region Revive
	/// <summary>
	/// Revive count 2 becomes "02.ReviveNumber", placed under the currency category the caller
	/// passes.
	/// </summary>
	public static void AddReviveEvent(string purchaseCurrency, int reviveCount, float eventValue)
	{
		try
		{
			List<string> subcategories = new List<string>();
			subcategories.Add("Revive");
			subcategories.Add(string.Format("{0:D2}.ReviveNumber", reviveCount));
			AddDesignEvent(EventName(purchaseCurrency, subcategories), eventValue);
		}
		catch (Exception ex)
		{
			Log.e("GA event Revive exception {0}", ex);
		}
	}
	#endregion

	#region Entrance
	public static void AddEntrance(LevelProgressType progressType, int info, Funds priceFunds)
	{
		try
		{
			List<string> subcategories = new List<string>();
			subcategories.Add("Entrance");
			subcategories.Add(progressType.ToString());
			// Tower entrances label info as a floor, and every other progress type labels it as a
			// level.
			if(progressType == LevelProgressType.Tower)
				subcategories.Add(string.Format("{0:D2}.Floor", info));
			else
				subcategories.Add(string.Format("{0:D2}.Level", info));
			
			// Stays "Error" only when no currency is positive, and then the eventValue check below
			// sends nothing.
			string priceCurrency = "Error";
			float eventValue = 0;
			if(priceFunds.Gold > 0)
			{
				priceCurrency = GoldPurchase;
				eventValue = priceFunds.Gold;
			}
			// The checks run in sequence and overwrite earlier ones, so a price with several
			// currencies reports only the last positive one: Teeth over Crystal over Gold.
			if(priceFunds.Crystal > 0)
			{
				priceCurrency = CrystalsPurchase;
				eventValue = priceFunds.Crystal;
			}
			if(priceFunds.Teeth > 0)
			{
				priceCurrency = TeethPurchase;
				eventValue = priceFunds.Teeth;
			}
			if(eventValue > 0)
				AddDesignEvent(EventName(priceCurrency, subcategories), eventValue);
		}
		catch (Exception ex)
		{
			Log.e("GA event Entrance exception {0}", ex);
		}
	}
	#endregion

	#region Finish
	/// <summary>
	/// Only a single event is sent, whose value is the rounded time, and the result adds a Win or
	/// Lose subcategory.
	/// </summary>
	public static void AddFinishLevelEvent(MissionType missionType, int info, bool result, float timeSpent)
	{
		try
		{
			List<string> subcategories = new List<string>();
			
			//Add mission type
			subcategories.Add(missionType.ToString());
			//Add location name
			switch(missionType)
			{
				case MissionType.SinglePlayer:
				{
					// info is read as a level number. For example, if level 7 maps to
					// LocationType.Desert, the name gets "02.Desert:07.Desert".
					LevelProgressType pType = (LevelProgressType)info;
					LocationType locationType = GameParams.GetLocationType(pType);
					subcategories.Add(GetTerritoryName(locationType));
					subcategories.Add(string.Format("{0:D2}.{1}", info, locationType.ToString()));
				}
				break;

				// Tower runs record only the two-digit floor, and other mission types add nothing
				// between the type and the result.
				case MissionType.InfiniteTower:
				{
					subcategories.Add(string.Format("{0:D2}", info));
				}
				break;
			}
			//Add result
			subcategories.Add(result ? "Win" : "Lose");
			//Add time spent
			timeSpent = (float)Math.Round(timeSpent, 2);
			
			AddDesignEvent(EventName(FinishLevelProc, subcategories), timeSpent);
		}
		catch (Exception ex)
		{
			Log.e("GA event Finish Level exception {0}", ex);
		}
	}

	/// <summary>
	/// The name is "Finish Level:Raid:&lt;raidType&gt;:&lt;boss level&gt;:Win|Lose".
	/// </summary>
	public static void AddFinishRaidEvent(RaidType raidType, int bossLevel, bool result, float timeSpent)
	{
		try
		{
			List<string> subcategories = new List<string>();		
			//Add type type
			subcategories.Add(MissionType.Raid.ToString());
			subcategories.Add(raidType.ToString());
            subcategories.Add(string.Format("{0:D2}", bossLevel));
			//Add result
			subcategories.Add(result ? "Win" : "Lose");
			//Add time spent
			timeSpent = (float)Math.Round(timeSpent, 2);
			
			AddDesignEvent(EventName(FinishLevelProc, subcategories), timeSpent);
		}
		catch (Exception ex)
		{
			Log.e("GA event Finish Raid exception {0}", ex);
		}
	}

	/// <summary>
	/// Built like the raid finish event, with the Dungeon label and the dungeon type in place of
	/// the raid subcategories.
	/// </summary>
	public static void AddFinishDungeonEvent(DungeonType dungeonType, int dungeonLevel, bool result, float timeSpent)
	{
		try
		{
			List<string> subcategories = new List<string>();		
			//Add type type
			subcategories.Add(DUNGEON);
			subcategories.Add(dungeonType.ToString());
            subcategories.Add(string.Format("{0:D2}", dungeonLevel));
			//Add result
			subcategories.Add(result ? "Win" : "Lose");
			//Add time spent
			timeSpent = (float)Math.Round(timeSpent, 2);
			
			AddDesignEvent(EventName(FinishLevelProc, subcategories), timeSpent);
		}
		catch (Exception ex)
		{
			Log.e("GA event Finish Raid exception {0}", ex);
		}
	}
	#endregion

	#region Exp Receive
	/// <summary>
	/// A non-positive exp sends nothing. The name is "Experience Receive:Quest:&lt;questType&gt;".
	/// </summary>
	public static void AddQuestExpReceiveEvent(QuestType questType, int exp)
	{
		try
		{
			List<string> subcategories = new List<string>();			
			//Add questType
			subcategories.Add("Quest");
			subcategories.Add(questType.ToString());
			//Add Exp
			if(exp > 0)
				AddDesignEvent(EventName(ExpReceive, subcategories), exp);
		}
		catch (Exception ex)
		{
			Log.e("GA event Exp Receive exception {0}", ex);
		}
	}

	/// <summary>
	/// missionNumber is read as a level, the same way as in AddFinishLevelEvent, to find the
	/// territory and level name.
	/// </summary>
	public static void AddMissionExpReceiveEvent(int missionNumber, int exp)
	{
		try
		{
			List<string> subcategories = new List<string>();
			//Add mission type
			subcategories.Add("Mission");
			subcategories.Add(MissionType.SinglePlayer.ToString());			
			//Add territory
			LevelProgressType pType = (LevelProgressType)missionNumber;
			LocationType locationType = GameParams.GetLocationType(pType);
			subcategories.Add(GetTerritoryName(locationType));
			subcategories.Add(string.Format("{0:D2}.{1}", missionNumber, locationType.ToString()));
			//Add Exp
			if(exp > 0)
				AddDesignEvent(EventName(ExpReceive, subcategories), exp);
		}
		catch (Exception ex)
		{
			Log.e("GA event Exp Receive exception {0}", ex);
		}
	}

	/// <summary>
	/// The name is "Experience Receive:Mission:Raid:&lt;raidType&gt;:&lt;boss level&gt;", sent only
	/// when exp is positive.
	/// </summary>
	public static void AddRaidExpReceiveEvent(RaidType raidType, int bossLevel, int exp)
	{
		try
		{
			List<string> subcategories = new List<string>();			
			//Add type type
			subcategories.Add("Mission");
			subcategories.Add(MissionType.Raid.ToString());
            subcategories.Add(raidType.ToString());
            subcategories.Add(string.Format("{0:D2}", bossLevel));
			//Add Exp
			if(exp > 0)
				AddDesignEvent(EventName(ExpReceive, subcategories), exp);
		}
		catch (Exception ex)
		{
			Log.e("GA event Exp Receive exception {0}", ex);
		}
	}
	#endregion
	
	#region Registration
	public static void AddRegistrationEvent(LoginInfoKind type)
	{
		try
		{
			// Builds the name directly as "Registration:<kind>" with the value 1, without
			// EventName.
			AddDesignEvent("Registration:" + type.ToString(), 1);
		}
		catch (Exception ex)
		{
			Log.e("GA event Registration exception {0}", ex);
		}
	}
	#endregion

	#region Funds Receive
	public static void AddFundsReceiveEvent(RewardSource source, int info, Funds funds)
	{
		try
		{
			//Find raids
			LevelProgressType raidType = (LevelProgressType)info;
			// Negative mission info marks raid and dungeon levels. These go to their own builders,
			// and a negative value matching none of the four types sends nothing.
			if(source == RewardSource.Mission && info < 0)
			{
				if(raidType == LevelProgressType.BrokenCastle)
					AddRaidFundsReceiveEvent(RaidType.Nazgul, funds);
                else if(raidType == LevelProgressType.Dragon)
					AddRaidFundsReceiveEvent(RaidType.Dragon, funds);
				else if(raidType == LevelProgressType.DungeonDesert)
					AddDungeonFundsReceiveEvent(DungeonType.Desert, funds);
				else if(raidType == LevelProgressType.DungeonSwamp)
					AddDungeonFundsReceiveEvent(DungeonType.Swamp, funds);
				return;
			}

			//Create event
			List<string> subcategories = new List<string>();
			//Free or Paid
			if(source == RewardSource.Promotion || source == RewardSource.ResourcePackage)
				subcategories.Add(PAID_FUNDS);
			else
				subcategories.Add(FREE_FUNDS);

			//Add source
			subcategories.Add(source.ToString());

			//Add info
			switch(source)
			{			
				//List of quests
				case RewardSource.Quest:
					QuestType questType = (QuestType)info;
					subcategories.Add(questType.ToString());
				break;

				//Add territory
				case RewardSource.Mission:
				{
					LevelProgressType levelType = (LevelProgressType)info;
					// Tower rewards go under InfiniteTower with a Floor label; other levels get a
					// territory and a level name, the same way as the finish-level event.
					if(levelType == LevelProgressType.Tower)
					{
						subcategories.Add(MissionType.InfiniteTower.ToString());
						subcategories.Add(string.Format("{0:D2}.Floor", info));
					}
					else
					{
						subcategories.Add(MissionType.SinglePlayer.ToString());
						LocationType locationType = GameParams.GetLocationType((LevelProgressType)info);
						subcategories.Add(GetTerritoryName(locationType));
						string levelName = string.Format("{0:D2}.{1}", info, locationType.ToString());
						subcategories.Add(levelName);
					}
				}
				break;
				
				//Challenges name
				case RewardSource.Events:
				{
					// Casting through byte keeps only the low 8 bits of info, so 258 becomes 2
					// before the enum cast.
					GameEventType eventType = (GameEventType)(byte)info;
					subcategories.Add(eventType.ToString());
				}
				break;	

				//Store pack
				case RewardSource.Promotion:
				case RewardSource.ResourcePackage:
				{
					// Promotion and resource-pack rewards share this case, with the pack read from
					// the low byte of info.
					ResourcesShopItemType pack = (ResourcesShopItemType)(byte)info;
					subcategories.Add(pack.ToString());
				}
				break;
			
				//Item slot type
				case RewardSource.Sell:
				{
					SlotType slotType = (SlotType)info;
					subcategories.Add(slotType.ToString());
				}
				break;

				default:
				{
					subcategories.Add(info.ToString());
				}
				break;
			}
			
			// The finished subcategory list becomes one receive event for each positive currency.
			ReceiveFunds(funds, subcategories);
		}
		catch (Exception ex)
		{
			Log.e("GA event Funds Receive exception {0}", ex);
		}
	}

	static void AddRaidFundsReceiveEvent(RaidType raidType, Funds funds)
	{
		try
		{
			//Create event
			List<string> subcategories = new List<string>();
			subcategories.Add(FREE_FUNDS);
			subcategories.Add(RewardSource.Mission.ToString());

			//Add territory
			subcategories.Add(MissionType.Raid.ToString());
			subcategories.Add(raidType.ToString());
            // The boss level comes from static game-manager fields, not from arguments: Dragon
            // reads dragonLevel, and any other raid type reads nazgulLevel.
            subcategories.Add(string.Format("{0:D2}.BossLevel", (raidType == RaidType.Dragon ? DragonArenaGameManager.dragonLevel : NazgulArenaGameManager.nazgulLevel)));
			ReceiveFunds(funds, subcategories);
		}
		catch (Exception ex)
		{
			Log.e("GA event Raid Funds Receive exception {0}", ex);
		}
	}

	static void AddDungeonFundsReceiveEvent(DungeonType dungeonType, Funds funds)
	{
		try
		{
			//Create event
			List<string> subcategories = new List<string>();
			subcategories.Add(FREE_FUNDS);
			subcategories.Add(RewardSource.Mission.ToString());
			
			//Add territory
			subcategories.Add(DUNGEON);
			subcategories.Add(dungeonType.ToString());
            // Uses one less than the current level number, so LevelNumber 4 gives
            // "03.DungeonLevel".
            subcategories.Add(string.Format("{0:D2}.DungeonLevel", (LevelDungeonGameManager.LevelNumber-1)));
			ReceiveFunds(funds, subcategories);
		}
		catch (Exception ex)
		{
			Log.e("GA event Dungeon Funds Receive exception {0}", ex);
		}
	}
	#endregion

	#region Bonus
	public static void AddBonusFundsReceiveEvent(BonusType bonusType, int info, Funds funds)
	{
		try
		{
			//Create event
			List<string> subcategories = new List<string>();
			subcategories.Add(FREE_FUNDS);
			subcategories.Add("Bonus");
			subcategories.Add(bonusType.ToString());

			// Daily adds info as a raw number and Offline reads it as a PushNotificationType;
			// other bonus types add nothing after the type.
			switch(bonusType)
			{
				case BonusType.Daily:
					subcategories.Add(info.ToString());
					break;
				case BonusType.Offline:
					subcategories.Add(((PushNotificationType)info).ToString());
					break;
			}
			
			ReceiveFunds(funds, subcategories);
		}
		catch (Exception ex)
		{
			Log.e("GA event Registration exception {0}", ex);
		}
	}
	#endregion

	#region HelpMethods	
	/// <summary>
	/// The same subcategory list is reused for up to three events with different category prefixes.
	/// EventName builds a new string and leaves the list unchanged.
	/// </summary>
	static void ReceiveFunds(Funds funds, List<string> subcategories)
	{
		if(funds.Gold > 0)
			AddDesignEvent(EventName(GoldReceive, subcategories), funds.Gold);
		if(funds.Crystal > 0)
			AddDesignEvent(EventName(CrystalsReceive, subcategories), funds.Crystal);
		if(funds.Teeth > 0)
			AddDesignEvent(EventName(TeethReceive, subcategories), funds.Teeth);
	}

	/// <summary>
	/// Maps each location to a numbered territory label, and unlisted types fall back to
	/// "Deafault." plus the enum name.
	/// </summary>
	static string GetTerritoryName(LocationType type)
	{
		switch(type)
		{
			case LocationType.Forest:
				return "01.Forest";
			case LocationType.Desert:
				return "02.Desert";
			case LocationType.Swamp:
				return "03.Swamp";
			case LocationType.Winter:
				return "04.Winter";			
			case LocationType.InfiniteTower:
				return "100.InfiniteTower";
			case LocationType.Dungeon:
				return "101.Dungeon";
			case LocationType.Raid:
				return "102.Raid";				
		}
		return "Deafault." + type;
	}
	#endregion	
	
	#region Flurry
	/// <summary>
	/// keysValues alternates key and value, so ("Level", 3, "Hero", "Mage") gives {Level:3,
	/// Hero:Mage}. An odd trailing item is ignored, and a duplicate key makes Add throw, so the
	/// event is logged and dropped.
	/// </summary>
	public static void AddFlurryEvent(string eventName, params object[] keysValues)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>(keysValues.Length);
		try
		{
			for (int i = 0; i < keysValues.Length - 1; i += 2)
			{
				dict.Add(keysValues[i].ToString(), keysValues[i + 1].ToString());
			}

			SendFlurryEvent(dict, eventName);
		}
		catch (Exception ex)
		{
			Log.e("Flurry event exception {0}", ex);
		}
	}

	/// <summary>
	/// Nonzero currencies are added under the fixed keys Gold, Crystal and DragonTeeth. A caller
	/// key with one of these names makes Add throw, and the event is dropped.
	/// </summary>
	public static void AddFlurryFundsEvent(string eventName, Funds funds, params object[] keysValues)
	{
		Dictionary<string, string> dict = new Dictionary<string, string>(keysValues.Length);
		try
		{
			for (int i = 0; i < keysValues.Length - 1; i += 2)
			{
				dict.Add(keysValues[i].ToString(), keysValues[i + 1].ToString());
			}

			if(funds.Gold > 0) dict.Add("Gold", funds.Gold.ToString());
			if(funds.Crystal > 0) dict.Add("Crystal", funds.Crystal.ToString());
			if(funds.Teeth > 0) dict.Add("DragonTeeth", funds.Teeth.ToString());

			SendFlurryEvent(dict, eventName);
		}
		catch (Exception ex)
		{
			Log.e("Flurry event exception {0}", ex);
		}
	}

	static void SendFlurryEvent(Dictionary<string, string> dict, string eventName)
	{
		// Hero context is added only when there are parameters already; an empty dictionary sends
		// the bare event name.
		if (dict.Count > 0)
        {
			dict.Add("HeroType", AccountState.CurrentHero.Type.ToString());
			dict.Add("HeroLevel", AccountState.CurrentHeroLevel.ToString());
			dict.Add("MaxCharLevel", AccountState.MaxCharacterLevel.ToString());

            FlurryAnalytics.Instance().LogEvent(eventName, dict, false);
        }
        else
			FlurryAnalytics.Instance().LogEvent(eventName);
	}
	#endregion

	/// <summary>
	/// Appends each subcategory after a colon. For example, "Experience Receive" with ["Quest",
	/// "Daily"] gives "Experience Receive:Quest:Daily", and an empty list returns the category
	/// alone.
	/// </summary>
	static string EventName(string category, List<string> subcategories)
	{
		foreach (string subcategory in subcategories)
			category += ":" + subcategory;
		return category;
	}
	
	/// <summary>
	/// The business-event call to the GA API in this class; only AddRealPurchaseEvent uses it.
	/// </summary>
	static void AddBusinessEvent(string eventName, string currency, int amount)
	{
		GA.API.Business.NewEvent(eventName, currency, amount);
	}
	
	/// <summary>
	/// The design-event call to the GA API that every design event in this class goes through.
	/// </summary>
	static void AddDesignEvent(string eventName, float eventValue)
	{
		GA.API.Design.NewEvent(eventName, eventValue);
	}
}
