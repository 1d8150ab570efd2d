using System;
using Epic.Data.Common.QuestModel;

/// <summary>
/// The quest that the player follows on the map: it sorts first among the quests, and the map marks
/// its destination; the map is told when the player follows another one.
/// </summary>
public static class QuestRouter
{
    private static BaseQuest routedQuest;

    public static Action<BaseQuest> changeQuestCallBack;

    public static BaseQuest RoutedQuest
    {
        get { return routedQuest; }
        set
        {
            routedQuest = value;
            if (changeQuestCallBack != null)
            {
                changeQuestCallBack(value);
            }
        }
    }
}
