/*
 * Runs a character-given quest to finish one target mission, stored as an int in data slot 0.
 * Through AbstractNpcQuest it starts Available. The reward uses RewardLevel in per-location
 * formulas, then adds a gold bonus chosen by the target mission's own location. Hero-specific
 * quests use Hero text keys, and routing goes straight to the target mission.
 */
using System.Collections.Generic;
using Epic.DataCommon;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;

namespace Epic.Data.Common.QuestModel {

    /// <summary>
    /// Character quest to finish TargetMission, stored as an int in slot 0.
    /// </summary>
    public class NpcMissionQuestModel : AbstractNpcQuest, IMissionQuest {

        public NpcMissionQuestModel() : base() {
        }

        /// <summary>
        /// The int slot is cast to and from LevelProgressType, so a stored value outside the enum
        /// still casts without error.
        /// </summary>
        public LevelProgressType TargetMission {
            get {
                return (LevelProgressType) GetDataInt(0);
            }
            set {
                SetData(0, (int) value);
            }
        }

        protected override List<DataType> GetDataDescription() {
            return ByteParser.Create(DataType.Int);
        }

        #region implemented abstract members of BaseQuest

        /// <summary>
        /// Text ids come in blocks of 10 per giver Npc value, e.g. an Npc value of 3 gives 40030.
        /// </summary>
        public override int GetTextId() {
            return 40000 + 10 * (byte) Npc;
        }

        public override QuestRewardLevel GetRewardLevelType() {
            return QuestRewardLevel.MaxLevelProgress;
        }

        public override List<QuestRewardItem> GetReward() {
            List<QuestRewardItem> rewards = base.GetReward();
            int gold;
            int exp;
            // Same per-location formulas as the other reward tables at a lower scale, e.g. Swamp
            // level 17 gives 400 + 2*25 = 450 gold and 1300 + 2*160 = 1620 exp.
            switch (GameParams.GetLocationType((LevelProgressType) this.RewardLevel)) {
            // Forest is the first location and has no level offset, e.g. level 5 gives 150 gold
            // and 400 exp.
            case LocationType.Forest:
                gold = 100 + (RewardLevel * 10);
                exp = 150 + (RewardLevel * 50);
                break;
            case LocationType.Desert:
                gold = 200 + ((RewardLevel - 7) * 15);
                exp = 500 + ((RewardLevel - 7) * 100);
                break;
            case LocationType.Swamp:
                gold = 400 + ((RewardLevel - 15) * 25);
                exp = 1300 + ((RewardLevel - 15) * 160);
                break;
            case LocationType.Winter:
                gold = 600 + ((RewardLevel - 24) * 30);
                exp = 3000 + ((RewardLevel - 24) * 240);
                break;
            // With an unmatched location, gold and exp start at 0. Gold can still receive the
            // target-mission bonus below, and both items are added anyway.
            default:
                gold = 0;
                exp = 0;
                break;
            }

            // The bonus depends on the target mission's location, not the reward level, so a
            // Winter target adds 600 gold even at a Forest reward level.
            if (GameParams.GetLocationType(TargetMission) == LocationType.Desert) {
                // A Forest or unmatched target mission adds no bonus.
                gold = gold + 200;
            } else if (GameParams.GetLocationType(TargetMission) == LocationType.Swamp) {
                gold = gold + 400;
            } else if (GameParams.GetLocationType(TargetMission) == LocationType.Winter) {
                gold = gold + 600;
            }
            // Gold is appended before experience, onto the base list, and a zero amount still adds
            // its item.
            AddItem(rewards, QuestRewardType.Gold, gold);
            return AddItem(rewards, QuestRewardType.Experience, exp);
        }

        public override QuestType Type {
            get {
                return QuestType.OnceMission;
            }
        }

        public override bool IsForRandomHeroes { get { return true; } }

        public override string Name {
            get {
                if (ForHeroType != HeroType.Any) {
                    return Language.GetFormatted("Quests:Hero.NpcMission.name", ForHeroType.Name());
                }
                return base.Name;
            }
        }

        public override string Description {
            get {
                if (ForHeroType != HeroType.Any) {
                    return Language.Get("Quests:Hero.NpcMission.description");
                }
                return base.Description;
            }
        }

        /// <summary>
        /// Both branches look up TargetMission in MissionDetailsContainer for its title, so that
        /// mission must be present there.
        /// </summary>
        public override string Objective {
            get {
                if (ForHeroType != HeroType.Any) {
                    return Language.GetFormatted("Quests:Hero.NpcMission.objective", this.ForHeroType.NameColored(), MissionDetailsContainer.Get(TargetMission).Title);
                }
                return Language.GetFormatted("Quests:NpcMission.objective", MissionDetailsContainer.Get(TargetMission).Title);
            }
        }

        /// <summary>
        /// Routing ignores progress and always points at the stored target mission.
        /// </summary>
        protected override RoutingDestination GetDestinationInternal() {
            return new RoutingDestination(this.TargetMission);
        }

        #endregion
    }
}
