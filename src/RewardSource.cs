/// <summary>
/// Where funds the player received came from, for the statistics.
/// </summary>
public enum RewardSource
{
	Mission = 0,
	Quest = 1,
	DailyBonus = 2,
	FreeGift = 3,
	Events = 4,
	Promotion = 5,
	ResourcePackage = 6,
	Sell = 7
}
