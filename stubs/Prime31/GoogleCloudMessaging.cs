// Stand-in for the Prime31 Google Cloud Messaging plugin (GoogleCloudMessaging and its events in
// GoogleCloudMessagingManager). Push is a service that is not rebuilt: this host is no Android device
// with Google services, so a registration fails at once, and Push.io refuses a device.
using System;
using System.Collections.Generic;

public static class GoogleCloudMessaging
{
    public static void register(string gcmSenderId)
    {
        GoogleCloudMessagingManager.RegistrationFailed("no push service on this device");
    }

    public static void unRegister()
    {
    }

    public static void registerDeviceWithPushIO(string deviceId, string pushIOApiKey, List<string> pushIOCategories, Action<bool, string> completionHandler)
    {
        completionHandler(false, "no push service on this device");
    }
}

public static class GoogleCloudMessagingManager
{
    public static event Action<string> registrationFailedEvent;
    public static event Action<string> registrationSucceededEvent;

    internal static void RegistrationFailed(string error)
    {
        if (registrationFailedEvent != null)
        {
            registrationFailedEvent(error);
        }
    }
}
