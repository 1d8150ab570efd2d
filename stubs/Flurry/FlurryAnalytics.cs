// Stand-in for the Flurry analytics plugin (FlurryAnalytics). Analytics is a service that is not rebuilt:
// events are recorded here by name and sent nowhere.
using System.Collections.Generic;

public class FlurryAnalytics
{
    static readonly FlurryAnalytics instance = new FlurryAnalytics();

    public readonly List<string> loggedEvents = new List<string>();
    public string userId;

    public static FlurryAnalytics Instance()
    {
        return instance;
    }

    public void SetUserId(string userId)
    {
        this.userId = userId;
    }

    public void LogEvent(string eventName)
    {
        loggedEvents.Add(eventName);
    }

    public void LogEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
    {
        loggedEvents.Add(eventName);
    }

    public void LogTimedEvent(string eventName, Dictionary<string, string> parameters)
    {
        loggedEvents.Add(eventName);
    }

    public void EndTimedEvent(string eventName)
    {
    }
}
