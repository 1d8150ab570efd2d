/// <summary>
/// Where the private chat was opened from, and where closing it returns to.
/// </summary>
public enum MessagesParentScreen
{
    PersonalMessages,
    Profile
}
