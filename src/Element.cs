/// <summary>
/// A hero's element; its colours are indexed by the value.
/// </summary>
public enum Element
{
	Earth = 0,
	Fire = 1,
	Wind = 2,
	Water = 3
}
