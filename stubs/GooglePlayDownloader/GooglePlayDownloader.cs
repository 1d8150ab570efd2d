// Stand-in for the Google Play OBB downloader plugin: expansion files exist only on an Android device, and
// this host is not one, so there is no expansion storage, no main OBB and nothing to fetch.
using UnityEngine;

public static class GooglePlayDownloader
{
    public static bool RunningOnAndroid()
    {
        return Application.platform == RuntimePlatform.Android;
    }

    public static string GetExpansionFilePath()
    {
        return null;
    }

    public static string GetMainOBBPath(string expansionFilePath)
    {
        return null;
    }

    public static void FetchOBB()
    {
    }
}
