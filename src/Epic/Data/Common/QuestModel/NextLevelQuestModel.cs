/*
 * Quest for bringing a given hero type to a given level; it starts accepted and has no reward
 * level. Its data holds the hero type as a Byte in slot 0 and the level as an Int in slot 1, and
 * the text id, name, reward and routing all come from these two values.
 */
using Epic.DataCommon;
using Epic.DataCommon.Helpers;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;
using System;
using System.Collections.Generic;

namespace Epic.Data.Common.QuestModel {
    public class NextLevelQuestModel : BaseQuest {

        public NextLevelQuestModel() : base() {
        }

        public HeroType HeroType {
            get {
                return (HeroType) GetDataByte(0);
            }
            set {
                SetData(0, (byte) value);
            }
        }

        public int HeroLevel {
            get {
                return GetDataInt(1);
            }
            set {
                SetData(1, value);
            }
        }

        protected override List<DataType> GetDataDescription() {
            return ByteParser.Create(DataType.Byte, DataType.Int);
        }

        #region implemented abstract members of BaseQuest

        public override NpcType GetNpc() {
            return NpcType.Mage;
        }

        public override QuestType Type {
            get {
                return QuestType.NextLevel;
            }
        }

        public override int GetTextId() {
            // Groups levels in tens: hero value 2 at level 15 gives 10000 + 200 + 14/10 = 10201,
            // and levels 1 to 10 share one id.
            return 10000 + ((byte) HeroType * 100) + ((HeroLevel - 1) / 10);
        }

        public override QuestStatus GetInitialStatus() {
            return QuestStatus.Accepted;
        }

        public override List<QuestRewardItem> GetReward() {
            List<QuestRewardItem> rewards = base.GetReward();
            // Gold is 50 per level plus 50, so level 15 yields 800; levels above 30 add 50 teeth,
            // even levels give an amulet and odd levels a sword.
            AddItem(rewards, QuestRewardType.Gold, 50 * (this.HeroLevel + 1));
            if (this.HeroLevel > 30) {
                AddItem(rewards, QuestRewardType.Teeth, 50);
            }
            return AddItem(rewards, (HeroLevel % 2 == 0) ? QuestRewardType.Amulet : QuestRewardType.Sword, 1);
        }

        public override QuestRewardLevel GetRewardLevelType() {
            return QuestRewardLevel.None;
        }

        public override string Name {
            get {
                // base.Name serves as a format string: level 13 gives "III" and level 20 gives
                // "X", while levels 1, 11 and 21 pass an empty string, and Trim strips whitespace
                // at the edges.
                int level = this.HeroLevel % 10;
                if (level == 0) {
                    level = 10;
                }
                return string.Format(base.Name, level == 1 ? string.Empty : Util.ToRoman(level)).Trim();
            }
        }

        public override string Objective {
            get {
                return Language.GetFormatted("Quests:NextLevel.objective", HeroType.NameGenitive(), this.HeroLevel);
            }
        }

        protected override RoutingDestination GetDestinationInternal() {
            // Routes to the leader-change NPC while a different hero is active; otherwise routes
            // to the finished level, raised to 0 if it is negative.
            if (HeroType != AccountState.CurrentHero.Type) {
                return new RoutingDestination(NpcType.ChangeLeader);
            }
            int finished = Math.Max(0, AccountState.FinishedLevel);
            return new RoutingDestination((LevelProgressType) finished);
        }

        #endregion
    }
}
