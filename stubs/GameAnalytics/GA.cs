// Stand-in for the GameAnalytics plugin (GA). Analytics is a service that is not rebuilt: the events and
// the settings go nowhere.
public static class GA
{
    public static class API
    {
        public static class Business
        {
            public static void NewEvent(string eventName, string currency, int amount)
            {
            }
        }

        public static class Design
        {
            public static void NewEvent(string eventName, float eventValue)
            {
            }
        }
    }

    public static class SettingsGA
    {
        public static string Build;

        public static void SetCustomArea(string area)
        {
        }

        public static void SetCustomUserID(string userId)
        {
        }
    }
}
