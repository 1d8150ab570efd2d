/*
 * Short keys for stored settings, grouped by hundreds: packages 0 to 11, chest prices 100s and
 * 200s, mystery chests 300s, dungeon 400s, shop 500, network 600, packs 700s, and 800 onward.
 */
namespace Epic.DataCommon.Types
{
	public enum StorageKey : short
	{
		StackOfCrystalsPackage = 0,
		BagOfCrystalsPackage = 1,
		ChestOfCrystalsPackage = 2,
		CartOfCrystalsPackage = 3,
		ShipOfCrystalsPackage = 4,
		ZeppelinOfCrystalsPackage = 5,

		/// <summary>
		/// Gold keys follow the crystal keys in the same order, so each is its crystal counterpart
		/// plus 6, and 0 to 11 equal the matching ResourcesShopItemType values.
		/// </summary>
		StackOfGoldPackage = 6,
		BagOfGoldPackage = 7,
		ChestOfGoldPackage = 8,
		CartOfGoldPackage = 9,
		ShipOfGoldPackage = 10,
		ZeppelinOfGoldPackage = 11,

		GemChestRegularPrice = 100,
		GemChestCrystalPrice = 101,
		GearChestRegularPrice = 200,
		GearChestCrystalPrice =	201,
		GearChestLegendaryPrice = 202,
		MysteryChestCrystal = 300,
		MysteryChestGold = 301,
		MysteryChestLegendary = 302,
		//Dungeon
		DungeonDesertConst = 401,
		DungeonSwampConst = 402,
		CrystalShop = 500,
		/// <summary>
		/// Keys that only have default values (BaseStorageItem.DefaultObjects).
		/// </summary>
		NetworkSettings = 600,
		Pack0 = 700,
		Pack1 = 701,
		Seeds = 800,
		Boxes = 801,
		Keys = 802,
	}
}
