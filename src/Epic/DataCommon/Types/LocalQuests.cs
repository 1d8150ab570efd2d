/*
 * Byte local quest ids numbered implicitly from ChangeLeader at 0 to Elevator at 18, so inserting
 * a member shifts every later value.
 */
namespace Epic.DataCommon.Types
{
	public enum LocalQuests : byte
	{
		ChangeLeader = 0,
		UpgradeAxe,
		UpgradeSword,
		UpgradeBow,
		BuyScroll,
		BuyRing1,
		BuyRing3,
		BuyRing5,
		BuyRing7,
		BuyArmorWarrior,
		BuyArmorSwordsman,
		BuyArmorArcher,
		BuyAxe,
		BuySword,
		BuyBow,
		UpgradeSkillAxeman,
		UpgradeSkillSwordsman,
		UpgradeSkillArcher,
		Elevator
	}
}
