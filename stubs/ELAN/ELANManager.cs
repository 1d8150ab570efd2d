// Stand-in for the ELAN local-notifications plugin (ELANManager). This host has no notification tray:
// a notification is only recorded as scheduled, and nothing is ever shown.
using System.Collections.Generic;

public static class ELANManager
{
    /// <summary>The notifications scheduled since the last cancel.</summary>
    public static readonly List<string> scheduled = new List<string>();

    public static void SendNotification(string title, string message, long delaySeconds)
    {
        scheduled.Add(title + ": " + message + " (in " + delaySeconds + " s)");
    }

    public static void CancelAllNotifications()
    {
        scheduled.Clear();
    }
}
