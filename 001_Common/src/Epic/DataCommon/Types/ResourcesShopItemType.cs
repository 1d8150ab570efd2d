namespace Epic.DataCommon.Types
{
	public enum ResourcesShopItemType : byte
	{
		StackOfCrystals = 0,
		BagOfCrystals,
		ChestOfCrystals,
		CartOfCrystals,
		ShipOfCrystals,
		ZeppelinOfCrystals,

		/// <summary>
		/// Values continue implicitly, so StackOfGold is 6 and ZeppelinOfGold is 11. These are the
		/// same numbers as StorageKey's gold package keys.
		/// </summary>
		StackOfGold,
		BagOfGold,
		ChestOfGold,
		CartOfGold,
		ShipOfGold,
		ZeppelinOfGold,

		EarthGear = 20,
		FierySet,
		KnightsAscension,
		KnightsEmbrace,
		KnightsVigilance,
		WarriorsCalling,
		WarriorsTenacity,
		WarriorsWrath,
		ArchersWish,
		ArchersGuidance,
		ArchersFervor,
		BattleRings,
		DefensiveRings,
		UniqueRings,
		AirForce,
		MagickSet,
		WizardsMind,
		WizardsPower,
		WizardsMiracles,
		MagePackage,

		GoldRush = 84,
		GoldMountains,
		RiversOfGold,
		GoldFever,
		CrystalMess,
		CrystalDesire,
		CrystalMadness,
		CrystalPower,
		PotionsThirst,
		WellbrewedElixirs,
		PotionMaster,
		AlchemistsWonder,

		/// <summary>
		/// SummerPkg is 96 and follows AlchemistsWonder at 95.
		/// </summary>
		SummerPkg,

		FreeGift = 148,
		FreeCrystals,
		StartPackage = 254,
		Invalid = 255
	}
}
