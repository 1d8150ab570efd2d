/// <summary>
/// How far the player has seen an active promotion; stored by name.
/// </summary>
public enum PromotionStatus
{
	New = 0,
	Viewed = 1,
	Regenerated = 2
}
