/*
 * Short category of a job's game content or offline bonus, with None at 0.
 */
namespace Epic.DataCommon.Types
{
	public enum JobSubType : short
	{
		None = 0,
		Dragon = 1,
		Mob = 2,
		Nazgul = 3,
		Tower = 4,
		DayOfflineBonus = 5,
		WeekOfflineBonus = 6,
		RegularOfflineBonus = 7,
		RaidBoss = 8,
		DarkTower = 9
	}
}
