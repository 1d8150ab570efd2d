namespace Epic.DataCommon.Types
{
	/// <summary>
	/// Int-backed, with None (0) as the unset slot value.
	/// </summary>
	public enum SlotType
	{
		None = 0,
		Weapon = 1,
		Armor = 2,
		Ring = 3,
		Scroll = 4,
		Wings = 5,
		Gem = 6,
		GemChest = 7,
		GearChest = 8,
		GeneralChest = 9,
		Elixir = 10,
		/// <summary>
		/// A shop's tab of every kind of item.
		/// </summary>
		All = 11
	}
}
