/*
 * Kill-mob quest given by an NPC. It stores mob types, kill counts and needed counts as three
 * parallel arrays plus a SubType byte, and exposes them as a cached dictionary of MobKillInfo.
 * Rewards scale location-based gold and experience by Coef, the average mob reward coefficient
 * times a SubType factor. The same dictionary feeds the objective sprites and the routing, which
 * sends the player to the first mission that contains a mob still short of its count.
 */
using System.Collections.Generic;
using Epic.DataCommon;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;

namespace Epic.Data.Common.QuestModel {
    /// <summary>
    /// Progress for one mob type; that mob counts as done once killed reaches needed.
    /// </summary>
    public class MobKillInfo {
        public int killed;
        public int needed = 100;

        public MobKillInfo(int killed, int needed) {
            this.killed = killed;
            this.needed = needed;
        }

        public bool IsCompleted { get { return killed >= needed; } }

        public void UpdateProgress(int increaseProgress) {
            // Caps progress at needed, so with killed 95 and needed 100, an increase of 10 leaves
            // killed at 100.
            this.killed = System.Math.Min(this.killed + increaseProgress, this.needed);
        }
    }

    public class NpcKillMobQuestModel : AbstractNpcQuest {

        /// <summary>
        /// Built lazily from the stored arrays and then reused, so edits made through MobKillInfo
        /// reach the stored data only when the Mobs setter runs UpdateData.
        /// </summary>
        private Dictionary<MobType, MobKillInfo> mobs;

        public NpcKillMobQuestModel() :  base()
        {
        }

        public Dictionary<MobType, MobKillInfo> Mobs {
            get {
                if (this.mobs == null) {
                    // The arrays are read by index in parallel, so the kill arrays must be at
                    // least as long as the type array; a repeated mob type makes Dictionary.Add
                    // throw.
                    byte[] arrayType = GetDataByteArray(0);
                    int[] arrayKilled = GetDataIntArray(1);
                    int[] arrayNeeded = GetDataIntArray(2);
                    mobs = new Dictionary<MobType, MobKillInfo>();
                    for (int i = 0; i < arrayType.Length; i++) {
                        mobs.Add((MobType) arrayType[i], new MobKillInfo(arrayKilled[i], arrayNeeded[i]));
                    }
                }
                return this.mobs;
            }
            set {
                this.mobs = value;
                UpdateData();
            }
        }

        public KillMobSubType SubType {
            get {
                return (KillMobSubType) GetDataByte(3);
            }
            set {
                SetData(3, (byte) value);
            }
        }

        /// <summary>
        /// Writes the dictionary back in one enumeration, so index i of each of the three arrays
        /// describes the same mob.
        /// </summary>
        private void UpdateData() {
            int count = this.mobs.Count;
            byte[] arrayType = new byte[count];
            int[] arrayKilled = new int[count];
            int[] arrayNeeded = new int[count];
            int i = 0;
            foreach (KeyValuePair<MobType, MobKillInfo> small in this.mobs) {
                arrayType[i] = (byte) small.Key;
                arrayKilled[i] = small.Value.killed;
                arrayNeeded[i] = small.Value.needed;
                i++;
            }
            SetData(0, arrayType);
            SetData(1, arrayKilled);
            SetData(2, arrayNeeded);
        }

        protected override List<DataType> GetDataDescription() {
            return ByteParser.Create(DataType.ByteArray, DataType.IntArray, DataType.IntArray, DataType.Byte);
        }

        /// <summary>
        /// Example: two mobs with coefficients 1.0 and 1.5 average to 1.25, and SubType Count2
        /// multiplies that to 1.375. Reading Mobs first fills the cached field that the division
        /// uses.
        /// </summary>
        public float Coef {
            get {
                float coef = 0;
                foreach (MobType type in this.Mobs.Keys) {
                    coef += GameParams.MobTypeRewardCoef(type);
                }
                return (coef / this.mobs.Count) * GetSubTypeRewardCoef();
            }
        }

        #region implemented abstract members of BaseQuest

        public override int GetTextId() {
            // 10 per giver NPC value, so NPC value 3 gives 50030.
            return 50000 + 10 * (byte) Npc;
        }

        public override List<QuestRewardItem> GetReward() {
            List<QuestRewardItem> rewards = base.GetReward();
            float coef = this.Coef;
            int gold;
            int exp;

            // Uses the same location bands as the daily mission with smaller bases; Forest at
            // RewardLevel 5 gives gold 300 and experience 800, which a Coef of 1.1 scales to 330
            // and 880 before BaseHelper.Round.
            switch (GameParams.GetLocationType((LevelProgressType) this.RewardLevel)) {
            case LocationType.Forest:
                gold = 200 + (RewardLevel * 20);
                exp = 300 + (RewardLevel * 100);
                break;
            case LocationType.Desert:
                gold = 400 + ((RewardLevel - 7) * 30);
                exp = 1000 + ((RewardLevel - 7) * 200);
                break;
            case LocationType.Swamp:
                gold = 800 + ((RewardLevel - 15) * 50);
                exp = 2600 + ((RewardLevel - 15) * 320);
                break;
            case LocationType.Winter:
                gold = 1200 + ((RewardLevel - 24) * 60);
                exp = 5200 + ((RewardLevel - 24) * 360);
                break;
            default:
                gold = 0;
                exp = 0;
                break;
            }
            AddItem(rewards, QuestRewardType.Gold, BaseHelper.Round(gold * coef));
            return AddItem(rewards, QuestRewardType.Experience, BaseHelper.Round(exp * coef));
        }

        public override QuestRewardLevel GetRewardLevelType() {
            return QuestRewardLevel.MaxLevelProgress;
        }

        public override QuestType Type {
            get {
                return QuestType.OnceMonsterKill;
            }
        }

        public override bool IsForRandomHeroes { get { return true; } }

        private float GetSubTypeRewardCoef() {
            // Any subtype not listed falls back to a factor of 1.0.
            switch (this.SubType) {
            case KillMobSubType.Count1:
                return 1.0f;
            case KillMobSubType.Count2:
                return 1.1f;
            case KillMobSubType.Count3:
                return 1.2f;
            case KillMobSubType.Count4:
                return 1.15f;
            case KillMobSubType.Count5:
                return 1.25f;
            default:
                return 1.0f;
            }
        }

        public override string Name {
            get {
                if (ForHeroType != HeroType.Any) {
                    return Language.GetFormatted("Quests:Hero.KillMob.name", this.ForHeroType.Name());
                }
                return base.Name;
            }
        }

        public override string Description {
            get {
                if (ForHeroType != HeroType.Any) {
                    return Language.Get("Quests:Hero.KillMob.description");
                }
                return base.Description;
            }
        }

        public override string Objective {
            get {
                if (ForHeroType != HeroType.Any) {
                    return Language.GetFormatted("Quests:Hero.KillMob.objective", ForHeroType.NameColored());
                }
                return Language.Get("Quests:KillMob.objective");
            }
        }

        /// <summary>
        /// Sprite names are the mob enum names and the texts read "killed/needed", e.g. "40/100";
        /// both arrays are filled in the same enumeration, so their entries line up.
        /// </summary>
        public override VisualObjective VisualObjective {
            get {
            
                VisualObjective objective = new VisualObjective();
                objective.atlas = (UIAtlas) UnityEngine.Resources.Load("MissionDetailsAtlas", typeof(UIAtlas));
                objective.spriteNames = new string[Mobs.Count];
                objective.spriteText = new string[Mobs.Count];
                int i = 0;
                foreach (KeyValuePair<MobType, MobKillInfo> small in this.Mobs) {
                    objective.spriteNames[i] = small.Key.ToString();
                    objective.spriteText[i] = string.Format("{0}/{1}", small.Value.killed, small.Value.needed);
                    i++;
                }
                return objective;
            }
        }

        /// <summary>
        /// Takes incomplete mobs in dictionary order and returns the level of the first mission
        /// that lists that mob among its enemies; a mob found in no mission falls through to the
        /// next one. If MissionDetailsContainer is missing, or if every mob is complete or
        /// unmatched, it logs an error and routes to the Mage.
        /// </summary>
        protected override RoutingDestination GetDestinationInternal() {
            foreach (KeyValuePair<MobType, MobKillInfo> small in this.Mobs) {
                if (!small.Value.IsCompleted) {
                    if (MissionDetailsContainer.Instance == null) {
                        Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "MissionDetailsContainer is not present.");
                        return new RoutingDestination(NpcType.Mage);
                    }
                    foreach (MissionDetails missionDetails in MissionDetailsContainer.Missions) {
                        foreach (MissionDetails.EnemyDetails enemyDetails in missionDetails.enemies) {
                            if (enemyDetails.type == small.Key) {
                                return new RoutingDestination((LevelProgressType) missionDetails.levelNumber);
                            }
                        }
                    }
                }
            }
            Logger.WriteInfo(LevelType.ERROR, LogOperation.NONE, "Cannot find routed kill mob mission for: {0}.", this);
            return new RoutingDestination(NpcType.Mage);
        }

        #endregion
    }
}
