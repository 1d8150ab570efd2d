/// <summary>
/// Whether a log line is about a request, a reply or neither.
/// </summary>
public enum LogOperation
{
	NONE = 0,
	REQUEST = 1,
	RESPONSE = 2
}
