/// <summary>
/// The category of a log line, in the order Logger tags them.
/// </summary>
public enum LevelType
{
	APP = 0,
	NET = 1,
	MONEY = 2,
	AUTH = 3,
	ACTION = 4,
	SOCIAL = 5,
	ERROR = 6
}
