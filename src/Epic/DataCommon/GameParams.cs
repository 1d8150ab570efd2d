/*
 * Holds fixed game-balance numbers and lookup tables, plus static helpers that map one enum to
 * another, size and reward mob spawns, set party level ranges and convert between USD, gold and
 * crystals. Every member is static or const, so the arrays and lists here are shared by all
 * callers. GetMobTypesCount and GenerateMobCount draw from Util.RandomRange, so their results vary
 * per call. The other methods compute only from their arguments and the constants here. Unknown
 * enum values either fall to a default result or throw, depending on the method, so new enum
 * members must be checked against each switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;

namespace Epic.DataCommon {
    /// <summary>
    /// Several switches below throw on enum values they do not list. Adding a new NPC, mob,
    /// currency or item kind therefore means revisiting the tables and the matching methods
    /// together.
    /// </summary>
    public class GameParams {
        public const int DefaultGold = 2500;
        public const int DefaultCrystal = 5;
        public const int DefaultHealthPotions = 1;
        public const int DefaultManaPotions = 5;
        public const int DefaultLevelProgress = -1;
        public const int DefaultReputation = 0;
        public const LanguageCode DefaultLanguage = LanguageCode.English;
        public const long HealthItemId = -10L;
        public const long ManaItemId = -20L;
        /// <summary>
        /// Caps the party maximum in GetMinMaxHeroLevelForParty and also sets RecommendFloorCount.
        /// </summary>
        public const int MaxHeroLevel = 35;
        public const short MaxDragonLevel = 10;
        /// <summary>
        /// Floors both ends of the range in GetMinMaxHeroLevelForParty, so no party range starts
        /// below level 3.
        /// </summary>
        public const int MinHeroLevelForParty = 3;
        public const byte MaxOnFloor = 50;
        private const float RecommendPercent = 0.7f;
        /// <summary>
        /// Declared static readonly rather than const, but it takes MaxHeroLevel's value of 35 when
        /// the type initializes.
        /// </summary>
        public static readonly int RecommendFloorCount = MaxHeroLevel;

        public const string HomeGamePrefix = "Home";
        public const string CastleFloor = "CastleFloor";
        public const string DragonGamePrefix = "Dragon";
        public const string NazgulGamePrefix = "Nazgul";
        /// <summary>
        /// Gold per one USD; USDToGold multiplies by it and GoldToUSD divides by it, so 1 USD is
        /// 2000 gold.
        /// </summary>
        public const float USDToGoldRate = 2000f;
        /// <summary>
        /// Crystals per one USD, so one crystal is worth 0.2 USD and, through the USD bridge, 400
        /// gold.
        /// </summary>
        public const float USDToCrystalRate = 5f;
        
        public static RelationType[] FriendTypes = new[] {RelationType.Friend, RelationType.FbFriend};

        /// <summary>
        /// Keyed by the same byte GetNpcTypeSituated returns. Key 0 lists exactly the types that
        /// method maps to 0, and key 1 those it maps to 1, so adding an NPC type means updating
        /// both places.
        /// </summary>
        public static readonly Dictionary<byte, NpcType[]> OnceNpcTalkNpcTypes = new Dictionary<byte, NpcType[]> {
            {
                0, new[] {
                              NpcType.Mage, NpcType.ChangeLeader, NpcType.Tavern, NpcType.ScrollTrader, NpcType.WeaponTrader,
                              NpcType.ResourceTrader, NpcType.SkillUpgrade, NpcType.WeaponUpgrade, NpcType.Father, NpcType.Wife, NpcType.Kid
                }
            },
            {
                1, new[] {
                              NpcType.Angel, NpcType.Elrond, NpcType.Griffon, NpcType.Lifter, NpcType.CastleScrollTrader
                }
            }
        };
        /// <summary>
        /// Scanned by IsBossLocation. Each entry maps through GetLocationType to its region; for
        /// example, Desert8 gives Desert and Winter5 gives Winter.
        /// </summary>
        public static readonly LevelProgressType[] BossMissions = {
            LevelProgressType.Forest2, LevelProgressType.Forest7,
            LevelProgressType.Desert3, LevelProgressType.Desert8,
            LevelProgressType.Swamp4, LevelProgressType.Swamp9,
            LevelProgressType.Winter5
        };
        
        /// <summary>
        /// Membership list for IsMobBoss. It includes DragonBoss and Nazgul, which
        /// GetRatingTypeByMobType gives their own rating types rather than BossKillers.
        /// </summary>
        public static IList<MobType> MobBosses = new List<MobType> {
            MobType.ArchmageBoss, MobType.DragonBoss,
            MobType.OgreBoss, MobType.ScorpionBoss, MobType.OgreMongolBoss,
            MobType.Bear, MobType.RhinoBoss, MobType.Nazgul
        };

        /// <summary>
        /// Of these types, GetNpcQuestGenerateCoef gives OnceNpcTalk a weight of 2 and the other
        /// two a weight of 1.
        /// </summary>
        public static readonly IList<QuestType> NpcQuestTypes = new List<QuestType> {
            QuestType.OnceNpcTalk, QuestType.OnceMission, QuestType.OnceMonsterKill
        };

        public static RatingType[] Achievements = new[] {
                                                            RatingType.MobKillers, RatingType.NazgulKillers, RatingType.DragonKillers,
                                                            RatingType.GoldMiners, RatingType.CrystalMiners
                                                        };

        public static AchievementType[] LocalAchievementsAbility = new[] {AchievementType.Ability1, AchievementType.Ability2, AchievementType.Ability3};
        public static AchievementType[] LocalAchievementsLevel = new[] {
                                                                           AchievementType.Level1, AchievementType.Level2, AchievementType.Level3,
                                                                           AchievementType.Level4, AchievementType.Level5, AchievementType.Level6
                                                                       };
        public static AchievementType[] LocalAchievementsUpgrade = new[] {
                                                                             AchievementType.Upgrade1, AchievementType.Upgrade2, AchievementType.Upgrade3,
                                                                             AchievementType.Upgrade4, AchievementType.Upgrade5
                                                                         };
        public static AchievementType[] LocalAchievementsBuddies = new[] {
                                                                             AchievementType.Buddies1, AchievementType.Buddies2, AchievementType.Buddies3,
                                                                             AchievementType.Buddies4, AchievementType.Buddies5
                                                                         };
        public static AchievementType[] LocalAchievementsQuests = new[] {
                                                                            AchievementType.Quests1, AchievementType.Quests2, AchievementType.Quests3,
                                                                            AchievementType.Quests4, AchievementType.Quests5
                                                                        };

        /// <summary>
        /// Maps each campaign step to its region through explicit case lists, so the numeric order
        /// of the enum does not matter here. Any value not listed, including values added to the
        /// enum later, yields InFuture instead of throwing.
        /// </summary>
        public static LocationType GetLocationType(LevelProgressType levelProgressType) {
            switch(levelProgressType) 
            {
                case LevelProgressType.Forest1:
                case LevelProgressType.Forest2:
                case LevelProgressType.Forest3:
                case LevelProgressType.Forest4:
                case LevelProgressType.Forest5:
                case LevelProgressType.Forest6:
                case LevelProgressType.Forest7:
                    return LocationType.Forest;
                case LevelProgressType.Desert1:
                case LevelProgressType.Desert2:
                case LevelProgressType.Desert3:
                case LevelProgressType.Desert4:
                case LevelProgressType.Desert5:
                case LevelProgressType.Desert6:
                case LevelProgressType.Desert7:
                case LevelProgressType.Desert8:
                    return LocationType.Desert;
                case LevelProgressType.Swamp1:
                case LevelProgressType.Swamp2:
                case LevelProgressType.Swamp3:
                case LevelProgressType.Swamp4:
                case LevelProgressType.Swamp5:
                case LevelProgressType.Swamp6:
                case LevelProgressType.Swamp7:
                case LevelProgressType.Swamp8:
                case LevelProgressType.Swamp9:
                    return LocationType.Swamp;
                case LevelProgressType.Winter1:
                case LevelProgressType.Winter2:
                case LevelProgressType.Winter3:
                case LevelProgressType.Winter4:
                case LevelProgressType.Winter5:
                    return LocationType.Winter;
                case LevelProgressType.Tower:
                    return LocationType.InfiniteTower;
                case LevelProgressType.Dragon:
                case LevelProgressType.BrokenCastle:
                    return LocationType.Raid;
                case LevelProgressType.DungeonSwamp:
                case LevelProgressType.DungeonDesert:
                    return LocationType.Dungeon;
                default:
                    return LocationType.InFuture;
            }
        }
        
        /// <summary>
        /// Only the two dungeon kinds are handled. Any other DungeonType throws
        /// NotImplementedException, so callers must pass Desert or Swamp.
        /// </summary>
        public static LocationType GetLocationType(DungeonType levelProgressType) {
            switch(levelProgressType) 
            {
                case DungeonType.Desert:
                    return LocationType.Desert;
                case DungeonType.Swamp:
                    return LocationType.Swamp;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Scans the seven BossMissions entries in turn. It returns true on the first match and
        /// false when none matches.
        /// </summary>
        public static bool IsBossLocation(LevelProgressType levelProgressType)
        {
            foreach (var bossType in BossMissions)
                if (bossType == levelProgressType)
                    return true;
            return false;
        }

        /// <summary>
        /// Returns the byte key under which OnceNpcTalkNpcTypes lists the type. Unlike
        /// GetLocationType, an unlisted NPC type throws here rather than getting a default.
        /// </summary>
        public static byte GetNpcTypeSituated(NpcType npcType) {
            switch(npcType) {
                case NpcType.Mage:
                case NpcType.ChangeLeader:
                case NpcType.Tavern:
                case NpcType.ScrollTrader:
                case NpcType.WeaponTrader:
                case NpcType.ResourceTrader:
                case NpcType.SkillUpgrade:
                case NpcType.WeaponUpgrade:
                case NpcType.Father:
                case NpcType.Wife:
                case NpcType.Kid:
                    return 0;
                case NpcType.Angel:
                case NpcType.Elrond:
                case NpcType.Griffon:
                case NpcType.Lifter:
                case NpcType.CastleScrollTrader:
                    return 1;
                default:
                    throw new Exception(string.Format("GetNpcTypeSituated unknown case={0}. Please Add this case!!!",npcType));
            }
        }

        /// <summary>
        /// Rolls one random double and picks a band: below 0.2 tries 2, below 0.4 tries 3, below
        /// 0.6 tries 4 and below 0.8 tries 5. Each band has a hero-level gate, and the first two
        /// also have a progress gate. If the gate of the rolled band fails, no other band is tried
        /// and the code falls through to the Count1 result. For example, a roll of 0.5 with
        /// maxHeroLevel 12 fails the level-14 gate for 4 and ends at the fallback.
        /// </summary>
        public static int GetMobTypesCount(int maxHeroLevel, LevelProgressType levelProgressType, out KillMobSubType killMobSubType) {
            double rand = Util.RandomRange();
            if(rand < 0.2f) {
                // The >= test on LevelProgressType relies on the numeric order of the enum
                // members, so reordering them changes which steps pass.
                if(maxHeroLevel >= 10 && levelProgressType >= LevelProgressType.Forest4) {
                    killMobSubType = KillMobSubType.Count2;
                    return 2;
                }
            } else if(rand < 0.4f) {
                // The 3-count band needs both hero level 20 and progress at or past Desert2.
                if(maxHeroLevel >= 20 && levelProgressType >= LevelProgressType.Desert2) {
                    killMobSubType = KillMobSubType.Count3;
                    return 3;
                }
            } else if(rand < 0.6f) {
                // The 4- and 5-count bands check only the hero level, not progress.
                if(maxHeroLevel >= 14) {
                    killMobSubType = KillMobSubType.Count4;
                    return 4;
                }
            } else if(rand < 0.8f) {
                if(maxHeroLevel >= 18) {
                    killMobSubType = KillMobSubType.Count5;
                    return 5;
                }
            }
            // Reached for rolls of 0.8 or more and for any failed gate. The subtype is always
            // Count1 here, while the returned count comes from Util.RandomRange(1, 4).
            killMobSubType = KillMobSubType.Count1;
            return Util.RandomRange(1, 4);
        }

        public static bool IsMobBoss(MobType mobType)
        {
            return MobBosses.Contains(mobType);
        }

        /// <summary>
        /// Computes how many of one mob type to spawn in three steps. It starts from a per-type
        /// base, mostly a fixed number plus rewardLevel, while a few types grow by only a fraction
        /// of rewardLevel. It then adds a random offset of about ten percent and splits the result
        /// across mobTypesCount types. mobTypesCount must not be zero, because the last step is
        /// integer division.
        /// </summary>
        public static int GenerateMobCount(MobType mobType, int rewardLevel, int mobTypesCount) {
            int baseCount;
            switch(mobType) {
                #region FIRST LOCATION MOBS
                case MobType.ZombieGreen:
                    baseCount = 36 + rewardLevel;
                    break;
                case MobType.ZombiePurple:
                    baseCount = 60 + rewardLevel;
                    break;
                case MobType.Skeleton:
                     baseCount = 48 + rewardLevel;
                    break;
                case MobType.Bat:
                     baseCount = 36 + rewardLevel;
                    break;
                case MobType.Wolf:
                    baseCount = 24 + rewardLevel;
                    break;
                case MobType.Boar:
                    baseCount = 30 + rewardLevel;
                    break;
                case MobType.Ogre:
                    // Integer division drops the remainder: rewardLevel 25 gives 3 + 2 = 5.
                    baseCount = 3 + rewardLevel / 10;
                    break;
                #endregion
                #region SECOND LOCATION MOBS
                case MobType.ZombieDesert:
                    baseCount = 54 + rewardLevel;
                    break;
                case MobType.ZombieMummy:
                    baseCount = 78 + rewardLevel;
                    break;
                case MobType.Spider:
                    baseCount = 30 + rewardLevel;
                    break;
                case MobType.ArmoredSkeleton:
                    baseCount = 42 + rewardLevel;
                    break;
                case MobType.BatSpit:
                    baseCount = 24 + rewardLevel;
                    break;
                case MobType.Golem:
                    baseCount = 12 + rewardLevel / 3;
                    break;
                case MobType.Scorpion:
                    baseCount = 3 + rewardLevel / 20;
                    break;
                #endregion
                #region THIRD LOCATION MOBS
                case MobType.ZombieSwamp1:
                    baseCount = 54 + rewardLevel;
                    break;
                case MobType.ZombieSwamp2:
                    baseCount = 42 + rewardLevel;
                    break;
                case MobType.WolfZombie:
                    baseCount = 30 + rewardLevel;
                    break;
                case MobType.BoarZombie:
                    baseCount = 30 + rewardLevel;
                    break;
                case MobType.KillFlower:
                    baseCount = 36 + rewardLevel;
                    break;
                case MobType.AcultistAxe:
                    baseCount = 30 + rewardLevel;
                    break;
                case MobType.AcultistSword:
                    baseCount = 36 + rewardLevel;
                    break;
                case MobType.AcultistSpear:
                    baseCount = 30 + rewardLevel;
                    break;
                case MobType.TreeWalker:
                    baseCount = 12 + rewardLevel / 4;
                    break;
                case MobType.Rhino:
                    baseCount = 2 + rewardLevel / 20;
                    break;
                #endregion
                #region FOURTH LOCATION MOBS
                case MobType.ZombieWinter1:
                case MobType.ZombieWinter2:
                    baseCount = 60 + rewardLevel;
                    break;
                case MobType.WolfWinter:
                case MobType.Harpy:
                case MobType.Worgen:
                    baseCount = 50 + rewardLevel;
                    break;
                case MobType.AcultistAxeWinter:
                case MobType.AcultistSwordWinter:
                case MobType.AcultistSpearWinter:
                    baseCount = 40 + rewardLevel;
                    break;
                case MobType.BearWinter:
                case MobType.GolemWinter:
                    baseCount = 3 + rewardLevel / 10;
                    break;
                #endregion
                #region MOB BOSSES
                // Bosses get a base of 1, so the random spread is 0 and the result is Max(1, 1 /
                // mobTypesCount), which is 1 for any positive count.
                case MobType.Bear:
                case MobType.RhinoBoss:
                case MobType.OgreBoss:
                case MobType.ScorpionBoss:
                case MobType.OgreMongolBoss:
                case MobType.ArchmageBoss:
                case MobType.MammothBoss:
                    baseCount = 1;
                    break;
                #endregion
                // Unlisted types, such as DragonBoss and Nazgul, start at 0. The spread is then 0,
                // and the Max at the end still returns 1.
                default:
                    baseCount = 0;
                    break;
            }
            // Both bounds truncate toward zero. For example, baseCount 46 gives a spread of 4 and
            // a lower offset of -4, so the offset is drawn with bounds -4 and 5 and added to 46.
            int mobCountDiapason = baseCount / 10;
            int mobCountDiff = -1 * baseCount / 10;
            baseCount += Util.RandomRange(mobCountDiff, mobCountDiapason + 1);
            // Worked case: ZombieGreen with rewardLevel 10 and 2 mob types gives a base of 46. An
            // offset of +3 makes 49, and 49 / 2 = 24. The Max keeps at least one mob even when the
            // division gives 0.
            return Math.Max(1, baseCount / mobTypesCount);
        }
        
        /// <summary>
        /// Returns the reward multiplier for each mob type, grouped by region. Boss types range
        /// from 2 for OgreBoss to 3 for ArchmageBoss and MammothBoss. Any type not listed,
        /// including Nazgul and DragonBoss, returns 0.
        /// </summary>
        public static float MobTypeRewardCoef(MobType mobType)
        {
            switch(mobType)
            {
                #region FIRST LOCATION MOBS
                case MobType.ZombieGreen:
                    return 0.4f;
                case MobType.ZombiePurple:
                    return 0.5f;
                case MobType.Skeleton:
                    return 0.6f;
                case MobType.Bat:
                    return 0.4f;
                case MobType.Wolf:
                    return 0.8f;
                case MobType.Boar:
                    return 0.9f;
                case MobType.Ogre:
                    return 1.7f;
                case MobType.OgreBoss:
                    return 2f;
                case MobType.Bear:
                    return 2.2f;
                #endregion
                #region SECOND LOCATION MOBS
                case MobType.ZombieDesert:
                    return 1f;
                case MobType.ZombieMummy:
                    return 1.05f;
                case MobType.Spider:
                    return 1.1f;
                case MobType.ArmoredSkeleton:
                    return 1.15f;
                case MobType.ScorpionBoss:
                    return 2.4f;
                case MobType.BatSpit:
                    return 1.2f;
                case MobType.Golem:
                    return 1.5f;
                case MobType.Scorpion:
                    return 1.8f;
                case MobType.OgreMongolBoss:
                    return 2.6f;
                #endregion
                #region THIRD LOCATION MOBS
                case MobType.ZombieSwamp1:
                    return 1.1f;
                case MobType.ZombieSwamp2:
                    return 1.15f;
                case MobType.WolfZombie:
                    return 1.2f;
                case MobType.BoarZombie:
                    return 1.25f;
                case MobType.KillFlower:
                    return 1.3f;
                case MobType.AcultistAxe:
                    return 1.35f;
                case MobType.AcultistSword:
                    return 1.4f;
                case MobType.AcultistSpear:
                    return 1.45f;
                case MobType.TreeWalker:
                    return 1.6f;
                case MobType.RhinoBoss:
                    return 2.8f;
                case MobType.Rhino:
                    return 1.9f;
                case MobType.ArchmageBoss:
                    return 3.0f;
                #endregion
                #region FOURTH LOCATION MOBS
                case MobType.ZombieWinter1:
                    return 1.15f;
                case MobType.ZombieWinter2:
                    return 1.2f;
                case MobType.WolfWinter:
                case MobType.Harpy:
                case MobType.Worgen:
                    return 1.3f;
                case MobType.AcultistAxeWinter:
                case MobType.AcultistSwordWinter:
                case MobType.AcultistSpearWinter:
                    return 1.4f;
                case MobType.GolemWinter:
                    return 1.6f;
                case MobType.BearWinter:
                    return 2f;
                #endregion
                #region WINTER BOSS 
                case MobType.MammothBoss:
                    return 3f;
                #endregion
                default:
                    return 0;
            }
        }
        
        /// <summary>
        /// Weight used when generating NPC quests: OnceNpcTalk counts double and every other quest
        /// type counts 1.
        /// </summary>
        public static int GetNpcQuestGenerateCoef(QuestType questType)
        {
            switch(questType)
            {
                case QuestType.OnceNpcTalk:
                    return 2;
                default:
                    return 1;
            }
        }
        
        /// <summary>
        /// Returns a wait value that shrinks as the top hero level rises: 1800 below level 10, then
        /// 1500, 1200 and 900, and 600 from level 26 up. The thresholds are tested in ascending
        /// order, so the first one the level falls below decides the result.
        /// </summary>
        public static int GetPendingForNpcQuests(int maxHeroLevel)
        {
            if(maxHeroLevel < 10)
                return 30 * 60;
            if(maxHeroLevel < 15)
                return 25 * 60;
            if(maxHeroLevel < 20)
                return 20 * 60;
            if(maxHeroLevel < 26)
                return 15 * 60;
            return 10 * 60;
        }
        
        /// <summary>
        /// Caps NPC quests by level band: none below level 5, then 3, 5, 7 and 9, and 12 from level
        /// 26 up. The band edges at 10, 15, 20 and 26 are the same as in GetPendingForNpcQuests.
        /// </summary>
        public static int GetMaxCountForNpcQuests(int maxLevel)
        {
            if(maxLevel < 5)
                return 0;
            if(maxLevel < 10)
                return 3;
            if(maxLevel < 15)
                return 5;
            if(maxLevel < 20)
                return 7;
            if(maxLevel < 26)
                return 9;
            return 12;
        }
        
        /// <summary>
        /// Returns the minimum top hero level at which each NPC type becomes available. Types
        /// without a case, such as Mage, return 1000, which is far above MaxHeroLevel (35).
        /// </summary>
        public static int GetNpcAvailableFromMaxHeroLevel(NpcType npcType)
        {
            switch(npcType)
            {
                case NpcType.ChangeLeader:
                case NpcType.ScrollTrader:
                case NpcType.WeaponTrader:
                case NpcType.ResourceTrader:
                    return 5;
                case NpcType.Kid:
                    return 6;
                case NpcType.Wife:
                    return 7;
                case NpcType.Father:
                    return 8;
                case NpcType.Tavern:
                    return 9;
                case NpcType.SkillUpgrade:
                    return 10;
                case NpcType.WeaponUpgrade:
                    return 11;
                case NpcType.CastleScrollTrader:
                    return 12;
                case NpcType.Elrond:
                    return 13;
                case NpcType.Angel:
                    return 14;
                case NpcType.Griffon:
                case NpcType.Lifter:
                    return 15;
                default:
                    return 1000;
            }
        }

        /// <summary>
        /// Picks the rating a kill counts toward. Nazgul and DragonBoss have their own ratings and
        /// six boss types share BossKillers. Every other type, MammothBoss included, falls to
        /// MobKillers.
        /// </summary>
        public static RatingType GetRatingTypeByMobType(MobType key)
        {
            switch(key)
            {
                case MobType.Nazgul:
                    return RatingType.NazgulKillers;
                case MobType.DragonBoss:
                    return RatingType.DragonKillers;
                case MobType.OgreBoss:
                case MobType.ScorpionBoss:
                case MobType.OgreMongolBoss:
                case MobType.Bear:
                case MobType.RhinoBoss:
                case MobType.ArchmageBoss:
                    return RatingType.BossKillers;
                default:
                    return RatingType.MobKillers;   
            }
        }
        
        /// <summary>
        /// Only Gold and Crystal have mining ratings; any other AmountType, Teeth included, throws.
        /// </summary>
        public static RatingType GetRatingTypeByAmountType(AmountType paymentType)
        {
            switch(paymentType)
            {
                case AmountType.Gold:
                    return RatingType.GoldMiners;
                case AmountType.Crystal:
                    return RatingType.CrystalMiners;
                default:
                    throw new Exception(string.Format("Unknown RatingType by AmountType={0}",paymentType));
            }
        }
        
        /// <summary>
        /// Computes the level range of heroes who may join a party with a hero of heroLevel. The
        /// offsets widen as the level rises. Both ends are floored at MinHeroLevelForParty, and max
        /// is also capped at MaxHeroLevel.
        /// </summary>
        public static void GetMinMaxHeroLevelForParty(int heroLevel, out int min, out int max) {
            int minDiff, maxDiff;
            
            if(heroLevel < 5)
            {
                // Below level 5 both offsets are +1, so the range is the single level above the
                // hero. heroLevel 4 gives min 5 and max 5, and heroLevel 1 gives 3 and 3 after the
                // floor.
                minDiff = 1;
                maxDiff = 1;
            }
            else if (heroLevel < 10)
            {
                minDiff = 0;
                maxDiff = 1;
            }
            else if(heroLevel < 15)
            {
                minDiff = -2;
                maxDiff = 3;
            }
            else if(heroLevel < 20)
            {
                minDiff = -3;
                maxDiff = 4;
            }
            else
            {
                minDiff = -3;
                maxDiff = 5;
            }
            
            // Worked case: heroLevel 12 uses offsets -2 and +3, giving min 10 and max 15.
            // heroLevel 33 gives min 30 and max Min(38, 35) = 35.
            min= Math.Max(MinHeroLevelForParty, heroLevel + minDiff);
            max = Math.Min(Math.Max(MinHeroLevelForParty, heroLevel + maxDiff), MaxHeroLevel);
        }
        
        /// <summary>
        /// Converts a currency kind to its item kind. The three cases mirror
        /// GetAmountTypeByBaseItemType, so the two switches must stay exact inverses of each other.
        /// </summary>
        public static BaseItemType GetBaseItemTypeByAmountType(AmountType amountType) {
            switch (amountType) {
                case AmountType.Gold:
                    return BaseItemType.Gold;
                case AmountType.Crystal:
                    return BaseItemType.Crystals;
                case AmountType.Teeth:
                    return BaseItemType.Teeth;
                default:
                    throw new Exception(string.Format("Unknown BaseItemType for AmountType={0}. Please add new case!!!",amountType));
            }
        }
        
        /// <summary>
        /// Inverse of GetBaseItemTypeByAmountType; any item kind other than the three currencies
        /// throws.
        /// </summary>
        public static AmountType GetAmountTypeByBaseItemType(BaseItemType baseItemType) {
            switch (baseItemType) {
                case BaseItemType.Gold:
                    return AmountType.Gold;
                case BaseItemType.Crystals:
                    return AmountType.Crystal;
                case BaseItemType.Teeth:
                    return AmountType.Teeth;
                default:
                    throw new Exception(string.Format("Unknown AmountType for BaseItemType={0}. Please add new case!!!", baseItemType));
            }
        }
        
        /// <summary>
        /// Scales by 2000 and rounds with BaseHelper.Round, so 1.5 USD gives 3000 gold.
        /// </summary>
        public static int USDToGold(float usd) {
            return BaseHelper.Round(usd * USDToGoldRate);
        }

        /// <summary>
        /// Scales by 5 and rounds, so 2 USD gives 10 crystals.
        /// </summary>
        public static int USDToCrystal(float usd) {
            return BaseHelper.Round(usd * USDToCrystalRate);
        }

        /// <summary>
        /// Divides as float, so 500 gold gives 0.25 USD with no truncation.
        /// </summary>
        public static float GoldToUSD(int gold) {
            return gold / USDToGoldRate;
        }

        /// <summary>
        /// Divides as float, so one crystal is 0.2 USD.
        /// </summary>
        public static float CrystalToUSD(int crystal) {
            return crystal / USDToCrystalRate;
        }

        /// <summary>
        /// Converts through USD and rounds once at the end: 4000 gold is 2 USD, which is 10
        /// crystals. One crystal is 400 gold, so any gold amount that is not a multiple of 400 gets
        /// rounded.
        /// </summary>
        public static int GoldToCrystal(int gold) {
            return USDToCrystal(GoldToUSD(gold));
        }
        
        /// <summary>
        /// Converts through USD and rounds once at the end: 3 crystals is 0.6 USD, which is 1200
        /// gold.
        /// </summary>
        public static int CrystalToGold(int crystal) {
            return USDToGold(CrystalToUSD(crystal));
        }
    }
}
