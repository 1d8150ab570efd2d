/*
 * Static extension methods turn game enums and a few other values into display strings,
 * localization keys, sprite names, colours, scene objects and yes/no checks. Several hero and
 * element lookups index parallel static arrays by the enum's underlying byte value, so each
 * array's order must match its enum's value order. The hero and element colour methods build on
 * one another: a hero's element picks a hex colour string, and that string is wrapped around the
 * localized name. The text lookups go through Language.Get or Language.GetFormatted with keys
 * built from enum names or numbers. State read from AccountState and InvDatabase is used but never
 * changed.
 */
using System;
using System.Text;
using Epic.DataCommon.Types;
using UnityEngine;


/// <summary>
/// Class that have much helper functions for enums.
/// </summary>
public static class EnumExtensions
{
    /// <summary>
    /// Scene object names for each hero, indexed by the HeroType byte value; all four hero arrays
    /// below have eight entries and must stay in the same order.
    /// </summary>
    private static string[] heroGameObjectsNames = new string[] { "SelectAxeMan", "SelectSwordMan", "SelectArcher", "SelectWizard", "FakeFakeFake", "SelectPandaren", "SelectDuelist", "SelectEngineer" };
    /// <summary>
    /// Icon sprite names per hero, in the same order as heroGameObjectsNames.
    /// </summary>
    private static string[] heroIconNames = new string[] { "axeman_icon", "swordman_icon", "archer_icon", "wizzard_icon", "fake_icon", "avatar_pandaren", "avatar_duelist", "avatar_engineer" };
	/// <summary>
	/// Element of each hero in HeroType order; NameColored reads this to choose the colour of a
	/// hero's name.
	/// </summary>
	private static Element[] heroElements = new Element[] { Element.Earth, Element.Fire, Element.Wind, Element.Water, Element.Earth, Element.Wind, Element.Fire, Element.Earth };
    /// <summary>
    /// Attack-type suffixes per hero, added to "AttackType." to form a localization key in
    /// AttackType.
    /// </summary>
    private static string[] heroAttackTypes = new string[] { "Melee", "Melee", "Range", "Range", "Fake", "Melee", "Melee", "Range" };
    /// <summary>
    /// Hex colour strings indexed by the Element byte value; any Element whose byte value is 4 or
    /// more falls outside these four entries and throws.
    /// </summary>
    private static string[] colors = new string[] { "b5d617", "e45b1e", "85c5e6", "006282" };
	/// <summary>
	/// Two hex colour strings per element, in Element order, turned into Color values by
	/// ElementGradientColors.
	/// </summary>
	private static string[][] gradientColors = new string[][] 
	{ 
		new string[] {"e7fd3f", "5aad00"}, 
		new string[] {"ffa878", "ff0c00"}, 
		new string[] {"dff4ff", "2f5161"}, 
		new string[] {"ffffff", "ffffff"}
	};

    /// <summary>
    /// Builds a slash-separated scene path, for example a child "Arm" under a root "Body" gives
    /// "/Body/Arm".
    /// </summary>
    public static string GetPath(this Transform current)
    {
        // Recursion stops at the root transform, which has no parent; the root's name gets the
        // leading slash.
        if (current.parent == null)
            return "/" + current.name;
        // The parent's path is built first, so names come out from root to leaf.
        return current.parent.GetPath() + "/" + current.name;
    }

    /// <summary>
    /// The component's full type name, namespace included, is added after its transform path, so
    /// two components on one object give distinct strings.
    /// </summary>
    public static string GetPath(this Component component)
    {
        return component.transform.GetPath() + "/" + component.GetType().ToString();
    }

    #region Funds

    #region BOOL

    /// <summary>
    /// Check type of price: gold.
    /// </summary>
    /// <param name="funds">Price.</param>
    /// <returns>True if gold.</returns>
    public static bool IsGold(this Funds funds)
    {
        // Only a strictly positive amount counts, so zero or a negative gold value is not gold.
        return funds.Gold > 0;
    }

    /// <summary>
    /// Check type of price: crystal.
    /// </summary>
    /// <param name="funds">Price.</param>
    /// <returns>True if crystal.</returns>
    public static bool IsCrystal(this Funds funds)
    {
        return funds.Crystal > 0;
    }

    /// <summary>
    /// Check type of price: teeth.
    /// </summary>
    /// <param name="funds">Price.</param>
    /// <returns>True if teeth.</returns>
    public static bool IsTeeth(this Funds funds)
    {
        return funds.Teeth > 0;
    }
    #endregion

    #region STRING

    /// <summary>
    /// Price as string: Gold (with dollar sign), Crystal (with euro sing) or Teeth 
    /// </summary>
    /// <param name="funds">Price.</param>
    /// <returns>Price as string.</returns>
    public static string ToPriceStr(this Funds funds)
    {
        // Stays empty when no currency is positive, so a free price shows as an empty string.
        string s = string.Empty;

        // Gold wins over crystal and crystal over teeth: a price with Gold 10 and Crystal 5 shows
        // only "$10", and one with Gold 0 and Crystal 5 shows "€5".
        if (funds.IsGold())
        {
            s = "$" + funds.Gold;
        }
        else if (funds.IsCrystal())
        {
            s = "€" + funds.Crystal;
        }
        else if (funds.IsTeeth())
        {
            s = "±" + funds.Teeth;
        }

        return s;
    }

    /// <summary>
    /// Price as string: with Gold, with Crystal and with Teeth joined with comma.
    /// </summary>
    /// <param name="funds">Price.</param>
    /// <returns>Joined prices as string.</returns>
    public static string ToPriceFullStr(this Funds funds)
    {
        // Unlike ToPriceStr, every currency is written even when zero, for example Gold 0, Crystal
        // 3, Teeth 0 gives "$0, €3, ±0".
        StringBuilder builder = new StringBuilder();

        builder.Append("$").Append(funds.Gold);
        builder.Append(", ");
        builder.Append("€").Append(funds.Crystal);
        builder.Append(", ");
        builder.Append("±").Append(funds.Teeth);

        return builder.ToString();
    }

    /// <summary>
    /// Price as string: Gold (with 'g' letter), Crystal (with 'c' letter) or Teeth (with 't' letter)
    /// </summary>
    /// <param name="funds">Price.</param>
    /// <returns>Price as string.</returns>
    public static string ToPriceSimpleStr(this Funds funds)
    {
        // Same order of precedence as ToPriceStr, with a letter after the amount in place of a
        // symbol, for example Crystal 7 gives "7c"; empty when no currency is positive.
        string s = string.Empty;

        if (funds.IsGold())
        {
            s = funds.Gold + "g";
        }
        else if (funds.IsCrystal())
        {
            s = funds.Crystal + "c";
        }
        else if (funds.IsTeeth())
        {
            s = funds.Teeth + "t";
        }

        return s;
    }
    #endregion
    #endregion


    #region Hero Type

    /// <summary>
    /// Is hero available in game?
    /// </summary>
    /// <param name="val">HeroType.</param>
    /// <returns>True if is available.</returns>
    public static bool IsAvailable(this HeroType val)
    {
        // Duelist, Engineer and Pandaren are unavailable whatever the account holds; any other
        // hero is available only when AccountState does not report it as locked.
        return val != HeroType.Duelist
                    && val != HeroType.Engineer
                    && val != HeroType.Pandaren
                    && !AccountState.HeroIsLocked(val);
    }

    /// <summary>
    /// Get game type of the hero.
    /// </summary>
    /// <param name="val">Hero type.</param>
    /// <returns>Game type.</returns>
    public static string GameType(this HeroType val)
    {
        // These four heroes get fixed English strings that do not pass through Language; note that
        // AxeMan maps to "Warrior" and Mage to "Wizard".
        switch (val)
        {
            case HeroType.AxeMan:
                return "Warrior";
            case HeroType.SwordsMan:
                return "Knight";
            case HeroType.Archer:
                return "Archer";
            case HeroType.Mage:
                return "Wizard";
            // Any other hero falls back to its enum name, unlocalized.
            default:
                return val.ToString();
        }
    }

    /// <summary>
    /// Get name of the hero from the language.
    /// </summary>
    /// <param name="val">Hero type.</param>
    /// <returns>Hero name.</returns>
    public static string Name(this HeroType val)
    {
        // The key is "Type." followed by the enum name, for example "Type.Archer".
        return Language.Get(string.Concat("Type.", val), "Hero");
    }

    public static string NameGenitive(this HeroType val)
    {
        // Same key as Name with ".genitive" added, for example "Type.Archer.genitive".
        return Language.Get(string.Concat("Type.", val, ".genitive"), "Hero");
    }


    /// <summary>
    /// Get color and and name of the hero.
    /// </summary>
    /// <param name="val">Hero type.</param>
    /// <returns>Hero name.</returns>
    public static string NameColored(this HeroType val)
    {
        // Chain: hero to element (heroElements), element to hex string (colors), then the
        // localized name wrapped as "[hex]Name[-]", where "[-]" closes the colour tag.
        return string.Concat("[", Color(GetElement(val)), "]", Name(val), "[-]");
    }

    /// <summary>
    /// Get description for the hero from language.
    /// </summary>
    /// <param name="val">Hero type.</param>
    /// <returns>Hero description.</returns>
    public static string Details(this HeroType val)
    {
        // The key is "Details." followed by the enum name.
        return Language.Get(string.Concat("Details.", val), "Hero");
    }

    /// <summary>
    /// Get 3D game object of the hero.
    /// </summary>
    /// <param name="val">Hero type.</param>
    /// <returns>3D game object of the hero.</returns>
    public static GameObject GameObject(this HeroType val)
    {
        // Any is handled first because it has no entry to look up in the name array.
        if (val == HeroType.Any)
            return null;

        // GameObject.Find searches only active objects by name and gives null when none matches; a
        // HeroType byte value of 8 or more throws before the search.
        return UnityEngine.GameObject.Find(heroGameObjectsNames[(byte)val]);
    }
    
    /// <summary>
    /// Get name of the hero's icon sprite.
    /// </summary>
    /// <param name="val">Hero type.</param>
    /// <returns>Name of the hero's icon sprite.</returns>
    public static string IconSpriteName(this HeroType val)
    {
        // Plain array lookup; unlike GameObject, Any is not handled here, so it reads whatever
        // index its byte value gives or throws when that index is out of range.
        return heroIconNames[(byte)val];
    }

	public static Element GetElement(this HeroType val)
	{
		// Indexed the same way as the other hero arrays, so the result feeds Color and NameColored
		// for the hero.
		return heroElements[(byte)val];
	}

    /// <summary>
    /// Get hero attack type. Can be melee, parnge or fake.
    /// </summary>
    /// <param name="val">Hero type.</param>
    /// <returns>Hero attack type.</returns>
    public static string AttackType(this HeroType val)
    {
        // Key is "AttackType." plus the array entry, for example "AttackType.Range" for the hero
        // at index 2.
        return Language.Get(string.Concat("AttackType.", heroAttackTypes[(byte)val]), "Hero");
    }

#endregion

    #region Mob Type

    public static string Name(this MobType val, bool plural = false)
    {
        // The mob key is "Mob." plus the enum name; when plural is true the separately localized
        // "General.PluralSuffix" is added after the name.
        return Language.Get(string.Concat("Mob.", val)) + (plural ? Language.Get("General.PluralSuffix") : string.Empty);
    }

    public static bool IsBoss(this MobType val)
    {
        // Six specific mob types count as bosses; raid bosses are checked separately by
        // IsRaidBoss, and a type can match neither.
        return val == MobType.OgreBoss ||
               val == MobType.ScorpionBoss ||
               val == MobType.OgreMongolBoss ||
               val == MobType.Bear ||
               val == MobType.RhinoBoss ||
               val == MobType.ArchmageBoss;
    }
    
    public static bool IsRaidBoss(this MobType val)
    {
        // DragonBoss and Nazgul are raid bosses; IsBoss does not include them.
        return val == MobType.DragonBoss ||
               val == MobType.Nazgul;
    }

    #endregion

    #region : NPC type :

	public static string Name(this NpcType type)
	{
		// Unlike the other Name methods, the key uses the NPC's numeric value, for example value
		// 12 gives "NPC:NPC.12.Name".
		return Language.Get(string.Format("NPC:NPC.{0}.Name", (int)type));
	}

	public static string Speciality(this NpcType type)
	{
		// Same numeric key scheme as Name(NpcType), ending in ".Speciality".
		return Language.Get(string.Format("NPC:NPC.{0}.Speciality", (int)type));
	}

	public static LevelProgressType Location(this NpcType type)
	{
		LevelProgressType location;
		
		// Worked case: an NPC whose value is 50 or more maps to DungeonDesert, and one at 49 or
		// below maps to InvalidProgress.
		if ((int)type > 49)
		{
			location = LevelProgressType.DungeonDesert;
		}
		else
		{
			location = LevelProgressType.InvalidProgress;
		}
		
		return location;
	}

	#endregion

    #region Element

    public static string Name(this Element val)
    {
        // The key is "Element." plus the enum name.
        return Language.Get("Element." + val);
    }

    public static string NameColored(this Element val)
    {
        // Same "[hex]Name[-]" colour tag as the hero NameColored, built directly from the element.
        return "[" + Color(val) + "]" + Name(val) + "[-]";
    }

    public static string Color(this Element val)
    {
        // Indexes the four-entry colors array by the element's byte value.
        return colors[(byte)val];
    }

	public static string[] ElementGradientColorStrings(this Element val)
	{
		// Returns the shared inner array itself, so a caller that writes into it changes the
		// colours every later call sees.
		return gradientColors[(byte)val];
	}

	public static Color[] ElementGradientColors(this Element val)
	{
		// Each call builds a new Color array, so the caller can modify the result without touching
		// the shared strings.
		string[] colorStrings = ((Element)val).ElementGradientColorStrings();
		// This local array is distinct from the static colors field of the same name, which it
		// hides inside this method.
		Color[] colors = new Color[colorStrings.Length];
		
		for (int i = 0; i < colorStrings.Length; ++i)
		{
			// Each hex string is turned into a Color by StringHelper.HexToColor, keeping the
			// two-entry order of gradientColors.
			colors[i] = StringHelper.HexToColor(colorStrings[i]);
		}

		return colors;
	}
	#endregion

    #region Stat

    public static string Name(this InvStat.Identifier val)
    {
        // The key is "Stat." plus the stat identifier's name.
        return Language.Get("Stat." + val);
    }

    #endregion

    #region GameEventType

    public static string GetObjective(this GameEventType val)
    {
        // Tower events use their own fixed objective text; every other event formats the shared
        // objective key with its localized target name.
        if (val == GameEventType.Tower)
            return Language.Get("Screens:Events.Details.Objective.Tower");
        else
            return Language.GetFormatted("Screens:Events.Details.Objective", GetTargetName(val));
    }

    public static string GetRewardDescription(this GameEventType val, int place, int score)
    {
        if (val == GameEventType.Tower)
            return Language.GetFormatted("Screens:Events.Reward.Description.Tower", place, score);
        // The non-Tower text takes three arguments, place, score and target name, while the Tower
        // text takes only place and score.
        return Language.GetFormatted("Screens:Events.Reward.Description", place, score, GetTargetName(val));
    }
   
    public static string GetTargetName(this GameEventType val)
    {
        // The key is "Screens:Events.Target." plus the event type name.
        return Language.Get("Screens:Events.Target." + val);
    }

    #endregion GameEventType


    #region RatingType

    public static string Name(this RatingType val)
    {
        // Key "Ratings.Type." plus the enum name, looked up with "Screens" as the second argument.
        return Language.Get("Ratings.Type." + val, "Screens");
    }

    #endregion RatingType


    #region QuestType

    public static bool IsLocal(this QuestType val)
    {
        // Three quest types count as local; all others return false.
        return val == QuestType.ChangeLeader || val == QuestType.PurchaseQuest || val == QuestType.UpgradeItem;
    }

    #endregion QuestType


    #region BaseItemType

    public static bool IsFunScroll(this BaseItemType val)
    {
        // A range check, so it relies on every fun scroll type lying between the S and L values in
        // BaseItemType's order.
        return val >= BaseItemType.ConsumableFunScrollHpPackS && val <= BaseItemType.ConsumableFunScrollHpPackL;
    }

    #endregion BaseItemType


    #region QuestRewardItem

    /// <summary>
    /// The icon of a reward: the currency's sprite, or the item's (the potions are items 22 and 23).
    /// </summary>
    public static string SpriteName(this Epic.Data.Common.QuestModel.QuestRewardItem reward)
    {
        // Currency-style rewards map to the fixed sprite names in ItemUISetter; the rest are
        // resolved through the item database.
        switch (reward.type)
        {
            case Epic.Data.Common.QuestModel.QuestRewardType.Gold:
                return ItemUISetter.SPRITE_GOLD;
            case Epic.Data.Common.QuestModel.QuestRewardType.Crystal:
                return ItemUISetter.SPRITE_CRYSTAL;
            case Epic.Data.Common.QuestModel.QuestRewardType.Teeth:
                return ItemUISetter.SPRITE_TEETH;
            case Epic.Data.Common.QuestModel.QuestRewardType.Experience:
                return ItemUISetter.SPRITE_EXP;
            case Epic.Data.Common.QuestModel.QuestRewardType.Reputation:
                return ItemUISetter.SPRITE_REPUTATION;
            case Epic.Data.Common.QuestModel.QuestRewardType.HealthPotion:
                // Potion rewards look up the potion item by its BaseItemType value and use that
                // item's icon.
                return InvDatabase.Instance.GetItem((int)BaseItemType.LifePotion).iconName;
            case Epic.Data.Common.QuestModel.QuestRewardType.ManaPotion:
                return InvDatabase.Instance.GetItem((int)BaseItemType.ManaPotion).iconName;
            default:
                // Any other reward type treats reward.data as an item ID; GetItem's result is used
                // without a null check.
                return InvDatabase.Instance.GetItem(reward.data).iconName;
        }
    }

    #endregion

    #region : ResourcesShopItemType :
    
    public static bool IsGoldPromoPack(this ResourcesShopItemType val)
    {
        // Range check over the enum order: PromoPkg1 through PromoPkg4 inclusive.
        return val >= ResourcesShopItemType.PromoPkg1 && val <= ResourcesShopItemType.PromoPkg4;
    }
    
    
    public static bool IsCrystalPromoPack(this ResourcesShopItemType val)
    {
        // PromoPkg5 through PromoPkg8 inclusive.
        return val >= ResourcesShopItemType.PromoPkg5 && val <= ResourcesShopItemType.PromoPkg8;
    }
    
    
    public static bool IsPotionPromoPack(this ResourcesShopItemType val)
    {
        // PromoPkg9 through PromoPkg12 inclusive.
        return val >= ResourcesShopItemType.PromoPkg9 && val <= ResourcesShopItemType.PromoPkg12;
    }
    
    
    public static bool IsMustPromotion(this ResourcesShopItemType val)
    {
        // Only SummerPkg returns true.
        return val == ResourcesShopItemType.SummerPkg;
    }
    
    #endregion
    
    #region AchievementType

	public static string AchievementId(this AchievementType val)
	{
        // Maps each achievement tier to a fixed identifier string; the group prefix and two-digit
        // tier suffix follow the enum member's name and number.
        switch (val)
        {
            case AchievementType.KillMob1:          return "grp.kill_mob_01";
            case AchievementType.KillMob2:          return "grp.kill_mob_02";
            case AchievementType.KillMob3:          return "grp.kill_mob_03";
            case AchievementType.KillMob4:          return "grp.kill_mob_04";
            case AchievementType.KillMob5:          return "grp.kill_mob_05"; 
            case AchievementType.KillMob6:          return "grp.kill_mob_06";
            case AchievementType.KillMob7:          return "grp.kill_mob_07";
            case AchievementType.Quests1:           return "grp.quests_01";
            case AchievementType.Quests2:           return "grp.quests_02";
            case AchievementType.Quests3:           return "grp.quests_03";
            case AchievementType.Quests4:           return "grp.quests_04";
            case AchievementType.Quests5:           return "grp.quests_05";
            case AchievementType.Level1:            return "grp.level_01";
            case AchievementType.Level2:            return "grp.level_02";
            case AchievementType.Level3:            return "grp.level_03";
            case AchievementType.Level4:            return "grp.level_04";
            case AchievementType.Level5:            return "grp.level_05";
            case AchievementType.Level6:            return "grp.level_06";
            case AchievementType.Upgrade1:          return "grp.upgrade_01";
            case AchievementType.Upgrade2:          return "grp.upgrade_02";
            case AchievementType.Upgrade3:          return "grp.upgrade_03";
            case AchievementType.Upgrade4:          return "grp.upgrade_04";
            case AchievementType.Upgrade5:          return "grp.upgrade_05";
            case AchievementType.Buddies1:          return "grp.buddies_01";
            case AchievementType.Buddies2:          return "grp.buddies_02";
            case AchievementType.Buddies3:          return "grp.buddies_03";
            case AchievementType.Buddies4:          return "grp.buddies_04";
            case AchievementType.Buddies5:          return "grp.buddies_05";
            case AchievementType.Ability1:          return "grp.ability_01";
            case AchievementType.Ability2:          return "grp.ability_02";
            case AchievementType.Ability3:          return "grp.ability_03";
            case AchievementType.Dragons1:          return "grp.dragons_01";
            case AchievementType.Dragons2:          return "grp.dragons_02";
            case AchievementType.Dragons3:          return "grp.dragons_03";
            case AchievementType.Dragons4:          return "grp.dragons_04";
            case AchievementType.Dragons5:          return "grp.dragons_05";
            case AchievementType.Dragons6:          return "grp.dragons_06";  
            case AchievementType.Dragons7:          return "grp.dragons_07";
            case AchievementType.Nazgulz1:          return "grp.nazgulz_01";
            case AchievementType.Nazgulz2:          return "grp.nazgulz_02";
            case AchievementType.Nazgulz3:          return "grp.nazgulz_03";
            case AchievementType.Nazgulz4:          return "grp.nazgulz_04";
            case AchievementType.Nazgulz5:          return "grp.nazgulz_05";
            case AchievementType.Nazgulz6:          return "grp.nazgulz_06";  
            case AchievementType.Nazgulz7:          return "grp.nazgulz_07";  
            // Any type not listed gives null, so callers must handle a missing identifier.
            default:                                return null;
        }
    }
    
	public static bool AchievementAchieved(this AchievementType val, int amount)
	{
        // Each tier is reached when amount meets or passes its threshold, for example KillMob2 is
        // false at 499 and true at 500.
        switch (val)
        {
            case AchievementType.KillMob1:          return amount >=     50;
            case AchievementType.KillMob2:          return amount >=    500;
            case AchievementType.KillMob3:          return amount >=   5000;
            case AchievementType.KillMob4:          return amount >=  50000;
            case AchievementType.KillMob5:          return amount >= 100000;
            case AchievementType.KillMob6:          return amount >= 250000;
            case AchievementType.KillMob7:          return amount >= 500000;           
            case AchievementType.Quests1:           return amount >=     10;    
            case AchievementType.Quests2:           return amount >=     50;    
            case AchievementType.Quests3:           return amount >=    500;    
            case AchievementType.Quests4:           return amount >=   1250;    
            case AchievementType.Quests5:           return amount >=   2500;    
            case AchievementType.Level1:            return amount >=      5;           
            case AchievementType.Level2:            return amount >=     10;           
            case AchievementType.Level3:            return amount >=     15;            
            case AchievementType.Level4:            return amount >=     20;            
            case AchievementType.Level5:            return amount >=     25;            
            case AchievementType.Level6:            return amount >=     30;            
            case AchievementType.Upgrade1:          return amount >=      1;           
            case AchievementType.Upgrade2:          return amount >=     10;           
            case AchievementType.Upgrade3:          return amount >=     50;            
            case AchievementType.Upgrade4:          return amount >=    150;            
            case AchievementType.Upgrade5:          return amount >=    300;            
            case AchievementType.Buddies1:          return amount >=      1;            
            case AchievementType.Buddies2:          return amount >=     10;            
            case AchievementType.Buddies3:          return amount >=     50;            
            case AchievementType.Buddies4:          return amount >=    250;            
            case AchievementType.Buddies5:          return amount >=    500;            
            case AchievementType.Ability1:          return amount >=      2;            
            case AchievementType.Ability2:          return amount >=      5;            
            case AchievementType.Ability3:          return amount >=     10;            
            case AchievementType.Dragons1:          return amount >=      1;            
            case AchievementType.Dragons2:          return amount >=     10;            
            case AchievementType.Dragons3:          return amount >=     50;            
            case AchievementType.Dragons4:          return amount >=    100;            
            case AchievementType.Dragons5:          return amount >=    250;                
            case AchievementType.Dragons6:          return amount >=    500;      
            case AchievementType.Dragons7:          return amount >=   1000;
            case AchievementType.Nazgulz1:          return amount >=      1;     
            case AchievementType.Nazgulz2:          return amount >=     10;      
            case AchievementType.Nazgulz3:          return amount >=     50;      
            case AchievementType.Nazgulz4:          return amount >=    100;      
            case AchievementType.Nazgulz5:          return amount >=    250;          
            case AchievementType.Nazgulz6:          return amount >=    500;    
            case AchievementType.Nazgulz7:          return amount >=   1000;  
            // Types not listed are never achieved, whatever the amount.
            default:                                return false;
        }
    }

    /// <summary>
    /// Returns a rating's seven achievement tiers in ascending order of their thresholds in
    /// AchievementAchieved.
    /// </summary>
    public static AchievementType[] ToAchievements(this RatingType val)
    {
        switch (val)
        {
            case RatingType.MobKillers: 
                return new AchievementType[] { AchievementType.KillMob1, AchievementType.KillMob2, AchievementType.KillMob3, AchievementType.KillMob4, AchievementType.KillMob5, AchievementType.KillMob6, AchievementType.KillMob7 };
            case RatingType.DragonKillers:  
                return new AchievementType[] { AchievementType.Dragons1, AchievementType.Dragons2, AchievementType.Dragons3, AchievementType.Dragons4, AchievementType.Dragons5, AchievementType.Dragons6, AchievementType.Dragons7 };
            case RatingType.NazgulKillers:  
                return new AchievementType[] { AchievementType.Nazgulz1, AchievementType.Nazgulz2, AchievementType.Nazgulz3, AchievementType.Nazgulz4, AchievementType.Nazgulz5, AchievementType.Nazgulz6, AchievementType.Nazgulz7 };
            // CrystalMiners gives an empty array, while an unlisted rating gives null, so callers
            // can tell "no achievements" from "not mapped".
            case RatingType.CrystalMiners:  
                return new AchievementType[] {};
            default:
                return null;
        }
    }
    #endregion
    

    #region : DungeonType :
    
    /// <summary>
    /// Only the desert and swamp dungeons map, and every other level type gives Invalid.
    /// </summary>
    public static DungeonType DungeonTypeFromLevelType(this LevelProgressType levelType)
    {
        // For example DungeonSwamp maps to Swamp, while DungeonForest-style or any other level
        // type falls to Invalid.
        switch (levelType)
        {
            case LevelProgressType.DungeonDesert:       return DungeonType.Desert;
			case LevelProgressType.DungeonSwamp:      	return DungeonType.Swamp;
            default:                                    return DungeonType.Invalid;
        }
    }
    #endregion
    
	#region KeyType
	
	public static System.Type GetKeyType(this LocalData.LocalDataKeys val)
	{
		// Gives the value type stored for each local data key: flags are bool and counters or
		// times are int.
		switch (val)
		{
			case LocalData.LocalDataKeys.SocialConnectBonusReceived:		return typeof(bool);
			case LocalData.LocalDataKeys.FacebookFriendsRequested:			return typeof(bool);
			case LocalData.LocalDataKeys.ForestTutorial:					return typeof(bool);
			case LocalData.LocalDataKeys.HomeTutorial:						return typeof(bool);
			case LocalData.LocalDataKeys.Quests:							return typeof(int);
			case LocalData.LocalDataKeys.Upgrades:							return typeof(int);
			case LocalData.LocalDataKeys.ScrollTutorials:					return typeof(int);
			case LocalData.LocalDataKeys.WelcomeNewShowed:					return typeof(bool);	
			case LocalData.LocalDataKeys.WelcomeNewCreateTime:					return typeof(int);	
			case LocalData.LocalDataKeys.ForestLocationEnd:					return typeof(bool);
			case LocalData.LocalDataKeys.DesertLocationEnd:					return typeof(bool);	
			case LocalData.LocalDataKeys.CraftTutorial:					return typeof(bool);	
			case LocalData.LocalDataKeys.SwampLocationEnd:					return typeof(bool);	
			// Unlisted keys give null, so a caller must handle a missing type.
			default:														return null;
		}
	}
	#endregion
    
    #region Logger : LogItem :
    
    /// <summary>
    /// Every prefix is padded to ten characters so log lines stay aligned, for example "{APP}    :"
    /// and "{UNKNOWN}:".
    /// </summary>
    public static string Type(this LevelType val)
    {
        switch (val)
        {
            case LevelType.APP:     return "{APP}    :";  
            case LevelType.NET:     return "{NET}    :";  
            case LevelType.MONEY:   return "{MONEY}  :";  
            case LevelType.AUTH:    return "{AUTH}   :";  
            case LevelType.ACTION:  return "{ACTION} :";  
            case LevelType.SOCIAL:  return "{SOCIAL} :";  
            case LevelType.ERROR:   return "{ERROR}  :";  
            default:                return "{UNKNOWN}:";
        }
    }
    
    /// <summary>
    /// REQUEST shows as "&gt;&gt;", RESPONSE as "&lt;&lt;", and any other operation, such as NONE,
    /// as "??".
    /// </summary>
    public static string Symbol(this LogOperation val)
    {
        switch (val)
        {
            case LogOperation.REQUEST:      return ">>";
            case LogOperation.RESPONSE:     return "<<";
            default:                        return "??";
        }       
    }
    #endregion
}
