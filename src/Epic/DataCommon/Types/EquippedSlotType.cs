namespace Epic.DataCommon.Types
{
	/// <summary>
	/// Where an item is worn; None (0) is an item in the bag.
	/// </summary>
	public enum EquippedSlotType : byte
	{
		None = 0,
		Weapon = 1,
		Armor = 2,
		Ring1 = 3,
		Ring2 = 4,
		Ring3 = 5,
		Ring4 = 6,
		Scroll1 = 7,
		Scroll2 = 8,
		Scroll3 = 9,
		Scroll4 = 10,
		Wings = 11
	}
}
