/// <summary>
/// Where experience came from; a mission's is shared with the party.
/// </summary>
public enum ExperienceType
{
	None = 0,
	Mission = 1
}
