/// <summary>
/// Exposes three string constants, copied into calling code at compile time.
/// </summary>
public static class AndroidConfiguration
{
	public const string IAPKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

	public const string PushServerKey = "YOUR_PUSH_SERVER_KEY";
	public const string PushAppId = "YOUR_PUSH_SENDER_ID";
}
