using Epic.DataCommon.Types;

namespace Epic.Data.Common.QuestModel
{
    /// <summary>
    /// A quest fulfilled by finishing one level.
    /// </summary>
    public interface IMissionQuest
    {
        LevelProgressType TargetMission { get; }
    }
}
