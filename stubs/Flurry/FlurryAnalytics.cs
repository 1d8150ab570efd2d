// Stand-in for the Flurry analytics plugin (FlurryAnalytics). Analytics is a service that is not rebuilt:
// the events and the user id go nowhere.
using System.Collections.Generic;

public class FlurryAnalytics
{
    static readonly FlurryAnalytics instance = new FlurryAnalytics();

    public static FlurryAnalytics Instance()
    {
        return instance;
    }

    public void SetUserId(string userId)
    {
    }

    public void LogEvent(string eventName)
    {
    }

    public void LogEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
    }

    public void LogTimedEvent(string eventName, Dictionary<string, string> parameters)
    {
    }

    public void EndTimedEvent(string eventName)
    {
    }
}
