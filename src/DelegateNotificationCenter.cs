/*
 * Keeps one multicast delegate per notification name in a single, lazily made default center.
 * Adding combines a delegate into that name's entry, removing subtracts it, and posting calls the
 * combined delegate for the notification's name. AddObserver takes the observer first, but
 * RemoveObserver takes the name first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Passes named notifications to the delegates observing that name.
/// </summary>
public class DelegateNotificationCenter
{
    public delegate void Observer(NotificationCenter.Notification notification);

    private static DelegateNotificationCenter defaultCenter;

    private readonly Dictionary<string, Observer> observers = new Dictionary<string, Observer>();

    public static DelegateNotificationCenter DefaultCenter
    {
        get
        {
            if (defaultCenter == null)
            {
                defaultCenter = new DelegateNotificationCenter();
            }
            return defaultCenter;
        }
    }

    public void AddObserver(Observer observer, string name)
    {
        Observer current;
        observers.TryGetValue(name, out current);
        // With no entry, current stays null, and null plus the observer is just the observer;
        // adding the same observer twice makes it run twice per post.
        observers[name] = current + observer;
    }

    public void RemoveObserver(string name, Observer observer)
    {
        Observer current;
        if (observers.TryGetValue(name, out current))
        {
            // Removing the last observer leaves null under the name, which is why posting checks
            // for null.
            observers[name] = current - observer;
        }
    }

    public void PostNotification(Component sender, string name)
    {
        PostNotification(new NotificationCenter.Notification(sender, name));
    }

    public void PostNotification(Component sender, string name, Hashtable data)
    {
        PostNotification(new NotificationCenter.Notification(sender, name, data));
    }

    public void PostNotification(NotificationCenter.Notification notification)
    {
        Observer observer;
        if (observers.TryGetValue(notification.name, out observer) && observer != null)
        {
            // Observers run in the order they were added; if one throws, the later ones are not
            // called.
            observer(notification);
        }
    }

    /// <summary>
    /// Drops every observer; a scene's managers call it when they start.
    /// </summary>
    public void Clean()
    {
        observers.Clear();
    }
}
