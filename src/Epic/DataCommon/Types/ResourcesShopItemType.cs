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
		BigPackOfGolds,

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
		/// <summary>
		/// Promotion packages in fours (1 to 4, 5 to 8, 9 to 12), then the one-time promotions up
		/// to SaleZeroHealth and the daily ones up to SingleDiscountOnGetGoldEach4Hours; a
		/// promotion's bit in the user's promotion flags is its distance from the first of its kind.
		/// </summary>
		PromoPkg1,
		PromoPkg2,
		PromoPkg3,
		PromoPkg4,
		PromoPkg5,
		PromoPkg6,
		PromoPkg7,
		PromoPkg8,
		PromoPkg9,
		PromoPkg10,
		PromoPkg11,
		PromoPkg12,
		Promotion5to15Health,
		SaleZeroHealth,
		SingleDiscountOnGetGoldEach4Hours,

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
