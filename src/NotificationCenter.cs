using System.Collections;
using UnityEngine;

public class NotificationCenter
{
    /// <summary>
    /// A named message, the component that posted it and its optional data.
    /// </summary>
    public class Notification
    {
        public Component sender;
        public string name;
        public Hashtable data;

        public Notification(Component sender, string name)
            : this(sender, name, null)
        {
        }

        public Notification(Component sender, string name, Hashtable data)
        {
            this.sender = sender;
            this.name = name;
            this.data = data;
        }
    }
}
