/// <summary>
/// Item ids of the loot and of the potions used in a level, as BaseItemType numbers them.
/// </summary>
public enum ItemType : short
{
	Gold = -3000,
	Crystal = -4000,
	ArenaExp = -5000,
	Teeth = -7000,
	HealthPotion = 22,
	ManaPotion = 23
}
