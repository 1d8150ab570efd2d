// ReSharper disable CheckNamespace
namespace Epic.DataCommon.Types
{
	/// <summary>
	/// Int rating categories, each with an explicit value, from Reputations at 0 to DarkTowerRaid
	/// at 9.
	/// </summary>
	public enum RatingType
	{
		Reputations = 0,
		MobKillers = 1,
		BossKillers = 2,
		DragonKillers = 3,
		NazgulKillers = 4,
		GoldMiners = 5,
		CrystalMiners = 6,
		Tower = 7,
		RaidBossKillers = 8,
		DarkTowerRaid = 9
	}
}
