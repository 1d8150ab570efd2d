// Stand-in for the Chartboost SDK (ChartboostSDK). Ads are a service that is not rebuilt: no
// interstitial is ever available, so caching or showing one reports at once that it failed to load.
using System;

namespace ChartboostSDK
{
    public enum CBImpressionError
    {
        NoAdFound
    }

    public sealed class CBLocation
    {
        public static readonly CBLocation Startup = new CBLocation();
    }

    public static class Chartboost
    {
        public static event Action<CBLocation, CBImpressionError> didFailToLoadInterstitial;
        public static event Action<CBLocation> didDismissInterstitial;
        public static event Action<CBLocation> didCloseInterstitial;
        public static event Action<CBLocation> didClickInterstitial;

        public static void cacheInterstitial(CBLocation location)
        {
            NoAd(location);
        }

        public static void showInterstitial(CBLocation location)
        {
            NoAd(location);
        }

        static void NoAd(CBLocation location)
        {
            if (didFailToLoadInterstitial != null)
            {
                didFailToLoadInterstitial(location, CBImpressionError.NoAdFound);
            }
        }
    }
}
