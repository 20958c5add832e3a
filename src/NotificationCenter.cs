using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One shared center: a posted name goes to every live observer registered for it, as a call to
/// the observer's method of that name through SendMessage.
/// </summary>
public class NotificationCenter
{
    private static NotificationCenter defaultCenter;
    private readonly Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>>();

    public static NotificationCenter DefaultCenter()
    {
        if (defaultCenter == null)
        {
            defaultCenter = new NotificationCenter();
        }
        return defaultCenter;
    }

    public void AddObserver(Component observer, string name)
    {
        if (!observers.ContainsKey(name))
        {
            observers[name] = new List<Component>();
        }
        observers[name].Add(observer);
    }

    public void PostNotification(Component sender, string name)
    {
        if (!observers.ContainsKey(name))
        {
            return;
        }
        // An observer whose object was destroyed compares equal to null and is dropped.
        observers[name].RemoveAll(observer => observer == null);
        Notification notification = new Notification(sender, name);
        foreach (Component observer in observers[name].ToArray())
        {
            observer.SendMessage(name, notification, SendMessageOptions.DontRequireReceiver);
        }
    }
}
