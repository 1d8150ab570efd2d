// Stand-in for Unity Ads (UnityEngine.Advertisements). Ads are a service that is not rebuilt: no ad is
// ever ready, and a show reports that the ad was skipped.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
        public string gamerSid;
    }

    public static class Advertisement
    {
        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isShowing
        {
            get { return false; }
        }

        public static void Initialize(string appId, bool testMode)
        {
        }

        public static bool isReady(string zoneId)
        {
            return false;
        }

        public static void Show(string zoneId, ShowOptions options)
        {
            if (options != null && options.resultCallback != null)
            {
                options.resultCallback(ShowResult.Skipped);
            }
        }
    }
}
