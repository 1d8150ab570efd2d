/// <summary>
/// Fetches the asset bundles of the scenes that a build doesn't carry. This build carries every scene,
/// so each one's bundle is complete.
/// </summary>
public class DownloadManager
{
    private static readonly DownloadManager instance = new DownloadManager();

    public static DownloadManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// How much of these scenes' bundles is downloaded, from 0 to 1.
    /// </summary>
    public float ProgressOfBundles(string[] sceneNames)
    {
        return 1f;
    }
}
