/*
 * Int NPC identifiers in bands: base NPCs 1 to 8, family 9 to 11, castle 50 to 54 and common 55 to
 * 60.
 */
namespace Epic.DataCommon.Types
{
	public enum NpcType
	{
		//baseLocal
		None = 0,
		Mage = 1,
		ChangeLeader = 2,
		Tavern = 3,
		ScrollTrader = 4,
		WeaponTrader = 5,
		ResourceTrader = 6,
		SkillUpgrade = 7,
		WeaponUpgrade = 8,
		//baseFamily
		Father = 9,
		Wife = 10,
		Kid = 11,
		//castleLocal
		CastleNpcStart = 49,
		Angel = 50,
		Elrond = 51,
		Griffon = 52,
		Lifter = 53,
		CastleScrollTrader = 54,
		//common
		RatingManager = 55,
		DragonValkyrieManager = 56,
		NazgulValkyrieManager = 57,
		ElevatorPlace = 58,
		LegendaryVendor = 59,
		Message = 60
	}
}
