/*
 * Base for NPC-given quests that start Available, plus a messenger quest that sends the player to
 * TargetNpc, stored as one Byte in slot 0. The reward reads RewardLevel as a reward type, and
 * CreateCompleted turns a quest into one handed in at the target NPC.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;
using Epic.DataCommon;

namespace Epic.Data.Common.QuestModel {

    public abstract class AbstractNpcQuest : BaseQuest {

        protected AbstractNpcQuest() : base() {
        }

        #region implemented abstract members of BaseQuest

        public override QuestStatus GetInitialStatus() {
            return QuestStatus.Available;
        }

        #endregion
    }

    public class NpcTalkQuestModel : AbstractNpcQuest {

        public NpcTalkQuestModel() {
        }

        public NpcType TargetNpc {
            get {
                return (NpcType) GetDataByte(0);
            }
            set {
                SetData(0, (byte) value);
            }
        }

        protected override List<DataType> GetDataDescription() {
            return ByteParser.Create(DataType.Byte);
        }

        #region implemented abstract members of BaseQuest

        public override int GetTextId() {
            // 10 per giver NPC value, so NPC value 4 gives 30040.
            return 30000 + 10 * (byte) Npc;
        }

        public override List<QuestRewardItem> GetReward() {
            List<QuestRewardItem> rewards = base.GetReward();
            // RewardLevel is read as a QuestRewardType, which matches the Custom reward level
            // type: a health or mana potion type gives one potion, Gold gives 250, and any other
            // value falls back to one health potion.
            switch ((QuestRewardType) RewardLevel) {
            case QuestRewardType.HealthPotion:
                AddItem(rewards, QuestRewardType.HealthPotion, 1);
                break;
            case QuestRewardType.ManaPotion:
                AddItem(rewards, QuestRewardType.ManaPotion, 1);
                break;
            case QuestRewardType.Gold:
                AddItem(rewards, QuestRewardType.Gold, 250);
                break;
            default:
                AddItem(rewards, QuestRewardType.HealthPotion, 1);
                break;
            }
            return rewards;
        }

        public override QuestType Type {
            get {
                return QuestType.OnceNpcTalk;
            }
        }

        public override QuestRewardLevel GetRewardLevelType() {
            return QuestRewardLevel.Custom;
        }

        public override string Objective {
            get {
                // Shows the target NPC's name and the title of the location that NPC belongs to.
                return Language.GetFormatted("Quests:Messanger.objective", this.TargetNpc.Name(), MissionDetails.GetTitle(this.TargetNpc.Location().ToString()));
            }
        }

        /// <summary>
        /// A single sprite, the target NPC's enum name in NPCAtlas, with empty text.
        /// </summary>
        public override VisualObjective VisualObjective {
            get {
                return new VisualObjective() {
                    atlas = (UIAtlas) UnityEngine.Resources.Load("NPCAtlas", typeof(UIAtlas)),
                    spriteNames = new string[] { this.TargetNpc.ToString() },
                    spriteText = new string[] { string.Empty }
                };
            }
        }

        protected override RoutingDestination GetDestinationInternal() {
            return new RoutingDestination(TargetNpc);
        }

        #endregion

        /// <summary>
        /// Builds a quest whose giver Npc is the old TargetNpc; it keeps Id, TextId, RewardLevel
        /// and data, and sets AvailableTime to -1.
        /// </summary>
        public static NpcTalkQuestModel CreateCompleted(NpcTalkQuestModel quest) {
            NpcTalkQuestModel result = new NpcTalkQuestModel() {
                Id = quest.Id,
                AvailableTime = -1,
                TextId = quest.TextId,
                Npc = quest.TargetNpc,
                RewardLevel = quest.RewardLevel,
                data = quest.data
            };
            return result;
        }
    }
}
