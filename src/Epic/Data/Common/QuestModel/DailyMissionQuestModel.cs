/*
 * Models a daily patrol mission quest given by the Mage, where one extra SubType byte picks a gold
 * or a crystal patrol. SubType drives the text id, the localization keys for hero-bound quests and
 * the kind of reward. RewardLevel is mapped through GameParams to a location, and that location
 * selects the reward formula. The stored layout is the base mission layout plus one Byte appended
 * by GetDataDescription, which SubType reads and writes at index 1.
 */
using System.Collections.Generic;
using Epic.DataCommon;
using Epic.DataCommon.Helpers;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;

namespace Epic.Data.Common.QuestModel {
    public class DailyMissionQuestModel : MissionQuestModel {

        public DailyMissionQuestModel() : base() { }

        /// <summary>
        /// Index 1 must stay in step with the position of the Byte that GetDataDescription appends;
        /// changing one without the other makes SubType read a different slot.
        /// </summary>
        public DailyMissionSubType SubType {
            get {
                return (DailyMissionSubType) GetDataByte(1);
            }
            set {
                SetData(1, (byte) value);
            }
        }

        protected override List<DataType> GetDataDescription() {
            return ByteParser.Add(base.GetDataDescription(), DataType.Byte);
        }

        #region implemented abstract members of BaseQuest

        /// <summary>
        /// Adds a random base from Util.RandomRange(20000, 20003) to 100 per SubType value, so
        /// SubType 1 gives an id near 20100 and repeated calls may differ.
        /// </summary>
        public override int GetTextId() {
            return Util.RandomRange(20000, 20003) + ((byte) SubType * 100);
        }

        public override NpcType GetNpc() {
            return NpcType.Mage;
        }

        public override QuestStatus GetInitialStatus() {
            return QuestStatus.Available;
        }

        public override QuestRewardLevel GetRewardLevelType() {
            return QuestRewardLevel.MaxLevelProgress;
        }

        public override List<QuestRewardItem> GetReward() {
            List<QuestRewardItem> rewards = base.GetReward();
            // RewardLevel doubles as a level progress value, and its location picks the formula;
            // Desert, Swamp and Winter count levels above 7, 15 and 24. For example, a GoldPatrol
            // in the Desert at RewardLevel 10 gives gold 1000 + 3*75 = 1225 and experience 1500 +
            // 3*300 = 2400.
            LocationType locationType = GameParams.GetLocationType((LevelProgressType) this.RewardLevel);
            // Stays 0 for a location outside the four cases or a SubType other than the two
            // patrols, and the experience item is still added with that 0.
            int exp = 0;
            switch (SubType) {
            case DailyMissionSubType.GoldPatrol:
                int gold = 0;
                switch (locationType) {
                case LocationType.Forest:
                    gold = 500 + (RewardLevel * 50);
                    exp = 450 + (RewardLevel * 150);
                    break;
                case LocationType.Desert:
                    gold = 1000 + ((RewardLevel - 7) * 75);
                    exp = 1500 + ((RewardLevel - 7) * 300);
                    break;
                case LocationType.Swamp:
                    gold = 2000 + ((RewardLevel - 15) * 125);
                    exp = 3900 + ((RewardLevel - 15) * 480);
                    break;
                case LocationType.Winter:
                    gold = 3000 + ((RewardLevel - 24) * 150);
                    exp = 7800 + ((RewardLevel - 24) * 560);
                    break;
                default:
                    gold = 0;
                    break;
                }
                AddItem(rewards, QuestRewardType.Gold, gold);
                break;
            case DailyMissionSubType.CrystalPatrol:
                int crystal = 0;
                // The crystal count is fixed per location (3 to 6), while experience grows with
                // RewardLevel; a location outside the four cases leaves both at 0.
                switch (locationType) {
                case LocationType.Forest:
                    crystal = 3;
                    exp = 600 + (RewardLevel * 200);
                    break;
                case LocationType.Desert:
                    crystal = 4;
                    exp = 2000 + ((RewardLevel - 7) * 400);
                    break;
                case LocationType.Swamp:
                    crystal = 5;
                    exp = 5200 + ((RewardLevel - 15) * 640);
                    break;
                case LocationType.Winter:
                    crystal = 6;
                    exp = 11000 + ((RewardLevel - 24) * 750);
                    break;
                }
                AddItem(rewards, QuestRewardType.Crystal, crystal);
                break;
            }
            return AddItem(rewards, QuestRewardType.Experience, exp);
        }

        #endregion

        #region implemented abstract members of MissionQuestModel
        public override QuestType Type {
            get {
                return QuestType.DailyMission;
            }
        }

        #endregion

        #region implemented abstract members of BaseQuest
        public override bool CanRefuse {
            get {
                // initial authored daily patrol quests should be not refusable, cause they
                // are refreshed with daily engine
                return this.IsAccepted;
            }
        }

        public override bool IsForRandomHeroes { get { return true; } }

        /// <summary>
        /// For a quest bound to a hero type, the key embeds the numeric SubType, e.g.
        /// "Quests:Hero.DailyMission.1.name", and is filled with the hero name; otherwise the base
        /// name is used.
        /// </summary>
        public override string Name {
            get {
                if (ForHeroType != HeroType.Any) {
                    return Language.GetFormatted(string.Format("Quests:Hero.DailyMission.{0}.name", (int) (byte) SubType), this.ForHeroType.Name());
                }
                return base.Name;
            }
        }

        public override string Description {
            get {
                if (ForHeroType != HeroType.Any) {
                    return Language.Get(string.Format("Quests:Hero.DailyMission.{0}.description", (int) (byte) SubType));
                }
                return base.Description;
            }
        }
        public override string Objective {
            get {
                if (ForHeroType != HeroType.Any) {
                    // Both branches show the title of TargetMission from MissionDetailsContainer;
                    // the hero branch also inserts the colored hero name.
                    return Language.GetFormatted(string.Format("Quests:Hero.DailyMission.{0}.objective", (int) (byte) SubType), this.ForHeroType.NameColored(), MissionDetailsContainer.Get(TargetMission).Title);
                }
                return Language.GetFormatted("Quests:DailyMission.objective", MissionDetailsContainer.Get(TargetMission).Title);
            }
        }
        #endregion
    }
}
