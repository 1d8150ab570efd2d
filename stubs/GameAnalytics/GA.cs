// Stand-in for the GameAnalytics plugin (GA). Analytics is a service that is not rebuilt: events and
// settings are recorded here and sent nowhere.
using System.Collections.Generic;

public static class GA
{
    public static readonly List<string> sentEvents = new List<string>();

    public static class API
    {
        public static class Business
        {
            public static void NewEvent(string eventName, string currency, int amount)
            {
                sentEvents.Add(eventName);
            }
        }

        public static class Design
        {
            public static void NewEvent(string eventName, float eventValue)
            {
                sentEvents.Add(eventName);
            }
        }
    }

    public static class SettingsGA
    {
        public static string Build;
        public static string customArea;
        public static string customUserId;

        public static void SetCustomArea(string area)
        {
            customArea = area;
        }

        public static void SetCustomUserID(string userId)
        {
            customUserId = userId;
        }
    }
}
