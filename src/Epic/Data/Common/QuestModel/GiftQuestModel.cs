/*
 * Describes a free gift quest whose payload sits in four base quest data slots: a title string, a
 * message string, and two parallel int arrays of item kinds and amounts. GetReward walks the two
 * arrays together and adds one reward entry per pair to the list the base class returns. The quest
 * reports no reward level and starts already Completed, so it needs no progress before its reward
 * is offered.
 */
using System.Collections.Generic;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;

namespace Epic.Data.Common.QuestModel {
    public class GiftQuestModel : BaseQuest {
        public string Title {
            get { return GetDataString( 0 ); }
            set { SetData( 0, value ); }
        }

        public string Message {
            get { return GetDataString( 1 ); }
            set { SetData( 1, value ); }
        }

        /// <summary>
        /// Slot order must match the indexes the accessors read: 0 and 1 for Title and Message, 2
        /// and 3 for the key and value arrays used in GetReward.
        /// </summary>
        protected override List<DataType> GetDataDescription() {
            var list = new List<DataType>
                {
                    DataType.String,
                    DataType.String,
					DataType.IntArray,
					DataType.IntArray
                };
            return list;
        }

		public override QuestRewardLevel GetRewardLevelType()
		{
			return QuestRewardLevel.None;
        }

        public override QuestStatus GetInitialStatus()
		{
			return QuestStatus.Completed;
		}

		public override List<QuestRewardItem> GetReward()
		{
			var list = base.GetReward();

			var giftKeys = GetDataIntArray(2);
			var giftValues = GetDataIntArray(3);

			// giftValues is read with the same index, so it must be at least as long as giftKeys.
			// Example: keys [Gold, Crystals] with values [100, 2] add Gold 100 and Crystal 2.
			for(var i = 0; i < giftKeys.Length; i++)
			{
				switch((BaseItemType)giftKeys[i])
				{
					case BaseItemType.LifePotion:
					{
						AddItem(list, QuestRewardType.HealthPotion, giftValues[i]);
						break;
					}
					case BaseItemType.ManaPotion:
					{
						AddItem(list, QuestRewardType.ManaPotion, giftValues[i]);
						break;
					}
					case BaseItemType.Reputation:
					{
						AddItem(list, QuestRewardType.Reputation, giftValues[i]);
						break;
					}
					case BaseItemType.Experience:
					{
						AddItem(list, QuestRewardType.Experience, giftValues[i]);
						break;
					}
					case BaseItemType.Gold:
					{
						AddItem(list, QuestRewardType.Gold, giftValues[i]);
						break;
					}
					case BaseItemType.Crystals:
					{
						AddItem(list, QuestRewardType.Crystal, giftValues[i]);
						break;
					}
					case BaseItemType.Teeth:
					{
						AddItem(list, QuestRewardType.Teeth, giftValues[i]);
						break;
					}
					// Any key not matched above becomes an Item reward, and only giftValues[i] is
					// passed on, not the key itself.
					default:
					{
						AddItem(list, QuestRewardType.Item, giftValues[i]);
						break;
					}
				}
			}

			return list;
		}

		public override QuestType Type
		{
			get { return QuestType.FreeGift; }
		}
    }
}
