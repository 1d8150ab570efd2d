/// <summary>
/// The kind of a bonus the player received, for the statistics.
/// </summary>
public enum BonusType
{
	Daily = 0,
	Gift = 1,
	FreeGift = 2,
	Offline = 3,
	TavernHire = 4
}
