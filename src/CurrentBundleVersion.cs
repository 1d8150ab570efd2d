/// <summary>
/// The constants that the build writes for each bundle: its version (the game version sent on
/// connecting), its store identifier, and the suffix of the server settings that it connects with; null
/// lets the chosen region pick them (CustomNetwork.Connect).
/// </summary>
public static class CurrentBundleVersion
{
    public const string version = "1.0";
    public const string identifier = "com.example.game";
    public static readonly string settingsSufix = null;
}
