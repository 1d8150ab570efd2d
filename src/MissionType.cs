/// <summary>
/// The kind of a finished level, for the statistics.
/// </summary>
public enum MissionType
{
	SinglePlayer = 0,
	Raid = 1,
	InfiniteTower = 2
}
