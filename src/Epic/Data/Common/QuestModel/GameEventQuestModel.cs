/*
 * A quest with four int values from the server (reputation, gold, crystal and teeth) that rewards
 * each positive amount. Its initial status is Completed, so once its AvailableTime has passed it
 * reads as completed and routes back to its own Npc. Its Objective and Description text come from
 * language keys built from TextId.
 */
using System;
using Epic.Data.Common.QuestModel;
using Epic.DataCommon;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;
using System.Collections.Generic;
using UnityEngine;
namespace Epic.Data.Common.QuestModel
{
    public class GameEventQuestModel : BaseQuest
    {
        public GameEventQuestModel()
            : base()
        {

        }

        /// <summary>
        /// Each property reads or writes the slot whose position matches the order in
        /// GetDataDescription. Setters only change the in-memory array until SaveBinary runs.
        /// </summary>
        public int Reputation
        {
            get { return GetDataInt(0); }
            set { SetData(0, value); }
        }

        public int Gold
        {
            get { return GetDataInt(1); }
            set { SetData(1, value); }
        }

        public int Crystal
        {
            get { return GetDataInt(2); }
            set { SetData(2, value); }
        }
        public int Teeth
        {
            get { return GetDataInt(3); }
            set { SetData(3, value); }
        }

        /// <summary>
        /// Appends in the order gold, crystal, reputation, teeth and skips any amount of zero or
        /// less. For example, Gold 50 and Teeth 3 give two items.
        /// </summary>
        public override List<QuestRewardItem> GetReward()
        {
            var r = base.GetReward();
            if (Gold > 0)
            {
                AddItem(r, QuestRewardType.Gold, Gold);
            }

            if (Crystal > 0)
            {
                AddItem(r, QuestRewardType.Crystal, Crystal);
            }

            if (Reputation > 0)
            {
                AddItem(r, QuestRewardType.Reputation, Reputation);
            }

            if (Teeth > 0)
            {
                AddItem(r, QuestRewardType.Teeth, Teeth);
            }

            return r;
        }

        /// <summary>
        /// Four int slots, matching the indices 0 to 3 that the properties use.
        /// </summary>
        protected override List<DataType> GetDataDescription()
        {
            List<DataType> des = new List<DataType>();
            des.Add(DataType.Int);
            des.Add(DataType.Int);
            des.Add(DataType.Int);
            des.Add(DataType.Int);
            return des;
        }

        public override QuestStatus GetInitialStatus()
        {
            return QuestStatus.Completed;
        }

        public override QuestRewardLevel GetRewardLevelType()
        {
            return QuestRewardLevel.None;
        }

        public override QuestType Type
        {
            get { return QuestType.GameEvent; }
        }

        public override NpcType GetNpc()
        {
            return NpcType.Elrond;
        }

        /// <summary>
        /// This value is separate from the TextId property, which the Objective and Description
        /// keys use.
        /// </summary>
        public override int GetTextId()
        {
            return 80000;
        }

        public override string Objective
        {
            get
            {
                return Language.Get(this.TextId + ".Objective", "Quests");
            }
        }

        /// <summary>
        /// Uses the regular description key even when completed. Because this quest's status is
        /// normally Completed, the base class would otherwise pick a random completed text.
        /// </summary>
        public override string Description
        {
            get
            {
                return Language.Get(this.TextId + ".description", "Quests");
            }
        }
    }
}
