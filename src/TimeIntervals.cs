/// <summary>
/// Time units from the smallest up; TimeHelper indexes its texts by them.
/// </summary>
public enum TimeIntervals
{
	Minute = 0,
	Hour = 1,
	Day = 2,
	Week = 3
}
