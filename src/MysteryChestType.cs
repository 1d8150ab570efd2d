/// <summary>
/// The mystery chests of the shop.
/// </summary>
public enum MysteryChestType
{
	Common = 0,
	Epic = 1,
	Legendary = 2
}
