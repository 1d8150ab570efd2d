/// <summary>
/// The rules of a party name: 3 to 12 letters or digits, none of the names that the game keeps for
/// itself, and no banned word (Autobanning).
/// </summary>
public static class UserHelper
{
    public const int MinNameLength = 3;
    public const int MaxNameLength = 12;

    /// <summary>
    /// None is a valid name; the callers also name it Valid and Succsess.
    /// </summary>
    public enum ErrorCode
    {
        None,
        Format,
        Reserved,
        Banned,
        Length,
        Valid = None,
        Succsess = None
    }

    public static ErrorCode IsValidUsername(string name)
    {
        if (string.IsNullOrEmpty(name) || name.Length < MinNameLength || name.Length > MaxNameLength)
        {
            return ErrorCode.Length;
        }
        foreach (char c in name)
        {
            if (!char.IsLetterOrDigit(c))
            {
                return ErrorCode.Format;
            }
        }
        if (Autobanning.IsProhibitedID(name))
        {
            return ErrorCode.Reserved;
        }
        if (Autobanning.FilterMessage(name) != name)
        {
            return ErrorCode.Banned;
        }
        return ErrorCode.None;
    }
}
