using Epic.DataCommon.Helpers;
using Epic.DataCommon.Types;
using ExitGames.Client.Photon;

/// <summary>
/// A dungeon run. The dungeon, chosen on the map, is played at its current level; a won run raises
/// the level, and the server then lets the dungeon rest before the next run unless a restart is
/// paid (UIDungeon).
/// </summary>
public class LevelDungeonGameManager : BaseGameManager
{
    public static DungeonType CurrentType;

    /// <summary>Each dungeon's level and the time its next run may start, in DungeonLevelHelper.DungeonTypes' order.</summary>
    public static DungeonProgress[] Progress = DungeonLevelHelper.DefaultDungeonProgresses;

    public static DungeonProgress CurrentProgress
    {
        get { return Progress[DungeonLevelHelper.DungeonTypes.IndexOf(CurrentType)]; }
    }

    public static int LevelNumber
    {
        get { return CurrentProgress.LevelNumber; }
    }

    /// <summary>The level that the dungeon's loot is made for, as a mission's number is elsewhere.</summary>
    public static int MobLevel
    {
        get { return LevelNumber; }
    }

    /// <summary>Takes the dungeons' progress from a reply that carries it: a finished run or a paid restart.</summary>
    public static void UpdateDungeonProgress(OperationResponse response)
    {
        object info;
        if (response.Parameters.TryGetValue(ParameterCode.DungeonInfo, out info))
        {
            Progress = DungeonLevelHelper.GetDungeonInfo((byte[])info);
        }
    }
}
