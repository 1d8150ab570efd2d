/*
 * Describes a quest that carries one int data slot, the push notification type, and derives its
 * text id and rewards from it. For the StartGift type the reward is a fixed bundle. For other
 * types, gold and crystals come from OfflineBonusLibrary.GetFunds, and each is added only when
 * nonzero. The quest starts Accepted and reports no reward level.
 */
using System.Collections.Generic;
using Epic.DataCommon;
using Epic.DataCommon.Models.OffLine;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;

namespace Epic.Data.Common.QuestModel {
    public class OfflineQuestModel : BaseQuest {
        public PushNotificationType NotificationType {
            get { return (PushNotificationType)GetDataInt(0); }
            set { SetData(0, (int)value); }
        }

        protected override List<DataType> GetDataDescription() {
            var list = new List<DataType> { DataType.Int };
            return list;
        }

        public override int GetTextId() {
            // Example: a notification type with numeric value 3 gives text id 10003.
            return 10000 + (int)NotificationType;
        }

        public override QuestRewardLevel GetRewardLevelType() {
            return QuestRewardLevel.None;
        }

        public override QuestStatus GetInitialStatus() {
            return QuestStatus.Accepted;
        }

        public override List<QuestRewardItem> GetReward() {
            var list = base.GetReward();
            //для бонуса за первый запуск специальный список наград
            if (NotificationType == PushNotificationType.StartGift) {
                // Fixed bundle: 500 gold, one crystal, one health and one mana potion, and two
                // Item entries.
                AddItem(list, QuestRewardType.Gold, 500);
                AddItem(list, QuestRewardType.Crystal, 1);
                AddItem(list, QuestRewardType.HealthPotion, 1);
                AddItem(list, QuestRewardType.ManaPotion, 1);
                AddItem(list, QuestRewardType.Item, 182);
                AddItem(list, QuestRewardType.Item, 28);
            } else {
                var funds = OfflineBonusLibrary.GetFunds(NotificationType);
                // When GetFunds gives null, nothing is added and only the base rewards are
                // returned.
                if (funds != null) {
                    if (funds.NotZero(AmountType.Gold)) {
                        AddItem(list, QuestRewardType.Gold, funds.Get(AmountType.Gold));
                    }
                    if (funds.NotZero(AmountType.Crystal)) {
                        AddItem(list, QuestRewardType.Crystal, funds.Get(AmountType.Crystal));
                    }
                }
            }
            return list;
        }

        public override QuestType Type {
            get { return QuestType.OffLineBonus; }
        }
    }
}
