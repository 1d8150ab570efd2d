/*
 * Numbers the achievements as byte keys in tiered groups, each group running on from the last with
 * no gaps, 0 through 44.
 */
namespace Epic.DataCommon.Types
{
	/// <summary>
	/// Byte keys of the achievements dictionary that the server returns.
	/// </summary>
	public enum AchievementType : byte
	{
		/// <summary>
		/// Seven mob-kill tiers take 0 to 6; existing members must keep their numbers, since they
		/// are the keys the server returns.
		/// </summary>
		KillMob1 = 0,
		KillMob2 = 1,
		KillMob3 = 2,
		KillMob4 = 3,
		KillMob5 = 4,
		KillMob6 = 5,
		KillMob7 = 6,
		Quests1 = 7,
		Quests2 = 8,
		Quests3 = 9,
		Quests4 = 10,
		Quests5 = 11,
		Level1 = 12,
		Level2 = 13,
		Level3 = 14,
		Level4 = 15,
		Level5 = 16,
		Level6 = 17,
		Upgrade1 = 18,
		Upgrade2 = 19,
		Upgrade3 = 20,
		Upgrade4 = 21,
		Upgrade5 = 22,
		Buddies1 = 23,
		Buddies2 = 24,
		Buddies3 = 25,
		Buddies4 = 26,
		Buddies5 = 27,
		Ability1 = 28,
		Ability2 = 29,
		Ability3 = 30,
		Dragons1 = 31,
		Dragons2 = 32,
		Dragons3 = 33,
		Dragons4 = 34,
		Dragons5 = 35,
		Dragons6 = 36,
		Dragons7 = 37,
		Nazgulz1 = 38,
		Nazgulz2 = 39,
		Nazgulz3 = 40,
		Nazgulz4 = 41,
		Nazgulz5 = 42,
		Nazgulz6 = 43,
		Nazgulz7 = 44
	}
}
