// Stand-in for the Prime31 Google in-app billing plugin's events (GoogleIABManager): IAP.init reports
// billing as supported at once.
using System;

public static class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    public static event Action<string> billingNotSupportedEvent;

    internal static void BillingSupported()
    {
        if (billingSupportedEvent != null)
        {
            billingSupportedEvent();
        }
    }
}
