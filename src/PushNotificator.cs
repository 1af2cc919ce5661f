/*
 * Connects the Pushwoosh plugin to the game. Start subscribes to its lifecycle events, and each
 * handler logs a status message and sends a matching Push analytics event. The public methods pass
 * tagging, clearing and scheduling requests on to Pushwoosh.Instance.
 */
using UnityEngine;

public class PushNotificator : MonoBehaviour
{
    /// <summary>
    /// Holds only the latest status message. Each callback overwrites it before logging.
    /// </summary>
    private string notificationText = "PushNotificator - Pushwoosh is not initialized";

    /// <summary>
    /// Pushwoosh.Instance must exist by Start. Events raised before these subscriptions are not
    /// seen by this component.
    /// </summary>
    void Start( )
    {
        //listen to events
        Pushwoosh.Instance.OnInitialized += HandleOnInitialized;
        Pushwoosh.Instance.OnRegisteredForPushNotifications += onRegisteredForPushNotifications;
        Pushwoosh.Instance.OnFailedToRegisteredForPushNotifications += onFailedToRegisteredForPushNotifications;
        Pushwoosh.Instance.OnPushNotificationsReceived += onPushNotificationsReceived;
    }

    private void HandleOnInitialized( )
    {
        // Once the plugin is initialised, tags the device with the publisher name and resets the
        // app badge to zero.
        Pushwoosh.Instance.SetStringTag( "Publisher", en_Publisher.LORLEZA.ToString( ) );
        Pushwoosh.Instance.SetBadgeNumber( 0 );
        Debug.Log( "PushNotificator - Initialized" );
        AnalyticsGlobalScript.SendEvent( AnalyticsCategory.Push, AnalyticsAction.Initialised, 0 );
    }

    public void RegisterGSID( string id )
    {
        Pushwoosh.Instance.SetStringTag( "GSID", id );
    }
    
    /// <summary>
    /// Clears scheduled local notifications, shown notifications and stored push history, in that
    /// order.
    /// </summary>
    public void ClearAndCancelNotifications( )
    {
        Pushwoosh.Instance.ClearLocalNotifications( );
        Pushwoosh.Instance.ClearNotificationCenter( );
        Pushwoosh.Instance.ClearPushHistory( );
    }
    
    public void scheduleLocalNotification( string message, int time )
    {
        Pushwoosh.Instance.ScheduleLocalNotification( message, time );
    }

    private void onRegisteredForPushNotifications( string token )
    {
        notificationText = "PushNotificator - Received token: \n" + token;
        Debug.Log( notificationText );
        AnalyticsGlobalScript.SendEvent( AnalyticsCategory.Push, AnalyticsAction.Registered, 0 );
    }

    private void onFailedToRegisteredForPushNotifications( string error )
    {
        notificationText = "PushNotificator - Error ocurred while registering to push notifications: \n" + error;
        Debug.Log( notificationText );
        AnalyticsGlobalScript.SendEvent( AnalyticsCategory.Push, AnalyticsAction.Failed, 0 );
    }

    private void onPushNotificationsReceived( string payload )
    {
        //dispaly the notification payload
        notificationText = "PushNotificator - Received push notificaiton: \n" + payload;
        Debug.Log( notificationText );
        AnalyticsGlobalScript.SendEvent( AnalyticsCategory.Push, AnalyticsAction.Received, 0 );
    }
}
