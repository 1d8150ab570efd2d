using System.Linq;
using Epic.Data.Common.QuestModel;
using Epic.DataCommon.Types;
using UnityEngine;
using Xunit;
using static Game.Tests.Screens.ScreensWorld;

namespace Game.Tests.Screens
{
    /// <summary>The quest screen lists the player's quests under its tab.</summary>
    public class QuestListTests : HomeTest
    {
        [Fact]
        public void QuestScreenListsEachQuestByNameAndObjective()
        {
            BaseQuest quest = Quest<DailyBonusQuestModel>(78, QuestType.DailyBonus, (byte)2, 0);
            ScreenController.LoadScreen(NPC.ScreenNames.Quests);
            EngineHost.RunFor(1);

            string[] rows = Find<QuestList>().GetComponentsInChildren<UILabel>().Select(label => label.text).ToArray();
            Assert.Equal(AccountState.Quests.Count(), rows.Length);
            Assert.Contains(quest.Name + "\n" + quest.Objective, rows);
        }
    }
}
