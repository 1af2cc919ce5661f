// Stand-in for the Pushwoosh push-notification plugin: no push service is reached; each request is logged.
using System;
using UnityEngine;

public class Pushwoosh
{
    public static Pushwoosh Instance { get; } = new Pushwoosh();

    /// <summary>
    /// No event here is ever raised, so registration never completes as it would with Pushwoosh.
    /// </summary>
    public event Action OnInitialized;
    public event Action<string> OnRegisteredForPushNotifications;
    public event Action<string> OnFailedToRegisteredForPushNotifications;
    public event Action<string> OnPushNotificationsReceived;

    public void SetStringTag(string tagName, string tagValue) { Debug.Log("Pushwoosh: tag " + tagName + "=" + tagValue); }
    public void SetBadgeNumber(int number) { Debug.Log("Pushwoosh: badge " + number); }
    public void ClearLocalNotifications() { Debug.Log("Pushwoosh: clear local notifications"); }
    public void ClearNotificationCenter() { Debug.Log("Pushwoosh: clear notification center"); }
    public void ClearPushHistory() { Debug.Log("Pushwoosh: clear push history"); }
    public void ScheduleLocalNotification(string text, int seconds) { Debug.Log("Pushwoosh: local notification in " + seconds + " s: " + text); }
}
