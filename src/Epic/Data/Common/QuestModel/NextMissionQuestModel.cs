/*
 * A mission quest that starts accepted and rewards progress to its target mission. Its rewards,
 * text id and name come from the location that GameParams assigns to that mission. The name is
 * numbered within its location, and the first quest of a location has no number.
 */
using Epic.Data.Common.QuestModel;
using System.Collections.Generic;
using Obravel.ClientServerAPI.Utils.Parser;
using Epic.DataCommon.Types;
using Epic.DataCommon.Helpers;
using GameParams = Epic.DataCommon.GameParams;
using System;
using UnityEngine;

namespace Epic.Data.Common.QuestModel
{
    public class NextMissionQuestModel : MissionQuestModel
    {
        public NextMissionQuestModel()
            : base()
        {

        }

        /// <summary>
        /// Adds to whatever the base mission reward returns. Winter missions add 100 teeth; other
        /// locations add 1 plus the location's numeric value in crystals. For TargetMission 4, gold
        /// is (1+4)*100 = 500 and reputation is 4*5+5 = 25.
        /// </summary>
        public override List<QuestRewardItem> GetReward()
        {
            var r = base.GetReward();
            var location = GameParams.GetLocationType(TargetMission);

            if (location == LocationType.Winter)
            {
                AddItem(r, QuestRewardType.Teeth, 100);
            }
            else
            {
                AddItem(r, QuestRewardType.Crystal, 1 + (byte)location);
            }

            AddItem(r, QuestRewardType.Gold, (1 + (int)TargetMission) * 100);

            AddItem(r, QuestRewardType.Reputation, (int)TargetMission * 5 + 5);

            return r;
        }

        public override QuestRewardLevel GetRewardLevelType()
        {
            return QuestRewardLevel.None;
        }

        public override QuestType Type
        {
            get { return QuestType.NextMission; }
        }

        public override NpcType GetNpc()
        {
            return NpcType.Mage;
        }

        public override int GetTextId()
        {
            return (int)GameParams.GetLocationType(TargetMission);
        }

        /// <summary>
        /// Starting as Accepted means Status reads Accepted once the time has passed, and CanRefuse
        /// stays false.
        /// </summary>
        public override QuestStatus GetInitialStatus()
        {
            return QuestStatus.Accepted;
        }

        public override string Objective
        {
            get
            {
                return Language.GetFormatted("Quests:0.objective", MissionDetailsContainer.Get(TargetMission).Title);
            }
        }


        /// <summary>
        /// Numbers missions within their location by subtracting a fixed offset per location from
        /// TargetMission + 1. For example, TargetMission 9 in a Desert location gives 10 - 7 = 3. A
        /// result of 1 passes an empty string into the base name format, and Trim removes the space
        /// left behind; other results are converted by Util.ToRoman.
        /// </summary>
        public override string Name
        {
            get
            {
                int number = (int)TargetMission + 1;
                switch (GameParams.GetLocationType(TargetMission))
                {
                    case LocationType.Desert:
                        number -= 7;
                        break;
                    case LocationType.Swamp:
                        number -= 15;
                        break;
                    case LocationType.Winter:
                        number -= 24;
                        break;
                }
                return string.Format(base.Name, number == 1 ? string.Empty : Util.ToRoman(number)).Trim();
            }
        }
    }
}
