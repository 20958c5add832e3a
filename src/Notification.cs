using UnityEngine;

/// <summary>
/// What NotificationCenter hands to each observer: who posted, and under which name.
/// </summary>
public class Notification
{
    public Component sender;
    public string name;

    public Notification(Component sender, string name)
    {
        this.sender = sender;
        this.name = name;
    }
}
