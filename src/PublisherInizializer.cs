/*
 * Creates, configures and keeps alive the game objects that host the outside service components.
 * Each Init method builds a named GameObject, adds one component and copies settings onto it, and
 * most mark the object DontDestroyOnLoad so it survives scene loads. The push and rating
 * components are also stored on the ProgressManager and AppManager singletons, so those must exist
 * first. The analytics and attribution setups look the object up by name first, so a repeat call
 * creates nothing.
 */
using UnityEngine;
using System;
using System.Collections;

class PublisherInizializer : MonoBehaviour
{
    public void Awake( )
    {
        // Only InitFlurry runs when this component wakes. The static initialisers run only when
        // something calls them.
        InitFlurry( );
    }

    public static void InitPushwoosh( )
    {
        var pushwooshGO = new GameObject( "_Pushwoosh_" );
        var pushNotificator = pushwooshGO.AddComponent< PushNotificator >( );
        // Stored on the ProgressManager singleton so other code can reach the notificator.
        // ProgressManager.Instance must already exist here.
        ProgressManager.Instance.pushNotificator = pushNotificator;
        DontDestroyOnLoad( pushwooshGO );
    }

    /// <summary>
    /// This is an iterator, so the body runs only when the enumerator is advanced, for example
    /// through StartCoroutine. All setup happens in that first step, before yield break ends it.
    /// </summary>
    public static IEnumerator InitUniRate( )
    {
        var uniRateGO = new GameObject( "_UniRate_" );

        var uniRateComponent = uniRateGO.AddComponent< UniRate >( );
        uniRateComponent.marketType = UniRateMarketType.GooglePlay;
        // With the day and use thresholds at zero, the event count of 10 is the only nonzero
        // threshold on the prompt.
        uniRateComponent.eventsUntilPrompt = 10;
        uniRateComponent.daysUntilPrompt = 0;
        uniRateComponent.usesUntilPrompt = 0;
        uniRateComponent.OnPromptedForRating += EventManager_OnPromptedForRating;
        uniRateComponent.OnDetectAppUpdated += EventManager_OnDetectAppUpdated;
        uniRateComponent.OnUniRateFaild += EventManager_OnUniRateFaild;
        uniRateComponent.OnUserAttemptToRate += EventManager_OnUserAttemptToRate;
        uniRateComponent.OnUserDeclinedToRate += EventManager_OnUserDeclinedToRate;
        uniRateComponent.OnUserWantReminderToRate += EventManager_OnUserWantReminderToRate;
        uniRateComponent.autoLocalization = false; // Managed here

        // Must be assigned before the language handler runs below, because that handler writes the
        // labels through AppManager.Instance.uniRate.
        AppManager.Instance.uniRate = uniRateComponent;

        // Subscribing keeps the labels in step with later language changes, and the direct call
        // fills them for the current language at once. Each run of this method adds one more
        // subscription.
        EventManager.onLanguageChanged += EventManager_onLanguageChanged;
        EventManager_onLanguageChanged( );

        DontDestroyOnLoad( uniRateGO );

        yield break;
    }

    /// <summary>
    /// The event value scores the outcome: 1 for a rate attempt, -0.5 for a decline, -1 for a
    /// failure and 0 for asking, updating or postponing.
    /// </summary>
    private static void EventManager_OnPromptedForRating( )
    {
        AnalyticsGlobalScript.SendEvent( AnalyticsCategory.RateApp, AnalyticsAction.AskedFor, string.Empty, 0f );
    }
    
    private static void EventManager_OnDetectAppUpdated( )
    {
        AnalyticsGlobalScript.SendEvent( AnalyticsCategory.RateApp, AnalyticsAction.AppUpdated, string.Empty, 0f );
        Debug.Log( "A new version is installed. Current version: " + UniRate.Instance.applicationVersion );
    }

    private static void EventManager_OnUniRateFaild( UniRate.Error error )
    {
        AnalyticsGlobalScript.SendEvent( AnalyticsCategory.RateApp, AnalyticsAction.Failed, string.Empty, -1f );
        Debug.Log( error );
    }

    private static void EventManager_OnUserAttemptToRate( )
    {
        AnalyticsGlobalScript.SendEvent( AnalyticsCategory.RateApp, AnalyticsAction.Rated, string.Empty, 1 );
        Debug.Log( "Yeh, great, user want to rate us!" );
    }

    private static void EventManager_OnUserDeclinedToRate( )
    {
        AnalyticsGlobalScript.SendEvent( AnalyticsCategory.RateApp, AnalyticsAction.Skipped, string.Empty, -0.5f );
        Debug.Log( "User declined the rate prompt." );
    }

    private static void EventManager_OnUserWantReminderToRate( )
    {
        AnalyticsGlobalScript.SendEvent( AnalyticsCategory.RateApp, AnalyticsAction.Postponed, string.Empty, 0f );
        Debug.Log( "User wants to be reminded later." );
    }

    private static void EventManager_onLanguageChanged( )
    {
        AppManager.Instance.uniRate.messageTitle = ProgressManager.Instance.GetLanguageValue( "RateIt.Window.Title", true );
        AppManager.Instance.uniRate.message = ProgressManager.Instance.GetLanguageValue( "RateIt.Window.Body", true );
        AppManager.Instance.uniRate.cancelButtonLabel = ProgressManager.Instance.GetLanguageValue( "RateIt.Window.No_thanks", true );
        AppManager.Instance.uniRate.remindButtonLabel = ProgressManager.Instance.GetLanguageValue( "RateIt.Window.Remind_later", true );
        AppManager.Instance.uniRate.rateButtonLabel = ProgressManager.Instance.GetLanguageValue( "RateIt.Window.Rate_now", true );
    }

    public static void InitFacebook( )
    {
        var facebookGO = new GameObject( "_Facebook_" );
        var facebookManager = facebookGO.AddComponent< FacebookManager >(  );
        DontDestroyOnLoad( facebookGO );
    }
  
    public static void InitGAv4( )
    {
        string GA_ObjectName = "_GAv4_";
        // The tracker is built only when GameObject.Find sees no object with this name. Find
        // ignores inactive objects.
        if( GameObject.Find( GA_ObjectName ) == null )
        {
            Debug.LogWarning( "InitGoogleAnalytics: " + GA_ObjectName + " gameobject does not exist." );
            var GA_objectGO = new GameObject( GA_ObjectName );

            var analytics = GA_objectGO.AddComponent< GoogleAnalyticsV4LORLEZA >(  );

            // Debug builds get empty tracking codes, so only release builds carry the configured
            // codes.
            if( Debug.isDebugBuild )
            {
                analytics.androidTrackingCode = string.Empty;
                analytics.IOSTrackingCode = string.Empty;
                analytics.otherTrackingCode = string.Empty;
            }
            else
            {
                analytics.androidTrackingCode = "UA-XXXXXXXX-X";
                analytics.IOSTrackingCode = "UA-XXXXXXXX-X";
                analytics.otherTrackingCode = "UA-XXXXXXXX-X";
            }

            analytics.logLevel = GoogleAnalyticsV4.DebugMode.VERBOSE;
            analytics.productName = "Nelly's Puzzle Jam";
            analytics.bundleIdentifier = AppManager.Instance.appName;
            Debug.Log( "APP VERSION: " + AppManager.Instance.appVersion );
            analytics.bundleVersion = AppManager.Instance.appVersion;
            analytics.enableAdId = true;
            // Called only after every field above is set, so the tracker starts with the final
            // codes, names and version.
            analytics.InitialiseTrackerPublic( );

            DontDestroyOnLoad( GA_objectGO );
            Debug.LogWarning( "InitGoogleAnalytics: " + GA_ObjectName + " gameobject created." );
        }

        // Repeats the lookup to report the outcome. After a creation, or on any later call, the
        // object is found and only the info line is logged.
        if( GameObject.Find( GA_ObjectName ) != null )
        {
            Debug.Log( "InitGoogleAnalytics: " + GA_ObjectName + " gameobject already exists." );
        }
        else
        {
            Debug.LogError( "InitGoogleAnalytics: " + GA_ObjectName + " gameobject does not exist." );
        }
    }
    public static void InitAdjust( )
    {
        #region ADJUST
        if( String.IsNullOrEmpty( "YOUR_ADJUST_APP_TOKEN" ) )
        {
            Debug.LogWarning( "InitAdjust: Token not set, skipping initialisation." );
            return;
        }

        string Adjust_ObjectName = "_Adjust_";
        // An existing _Adjust_ object means the SDK is not configured or started a second time.
        if( GameObject.Find( Adjust_ObjectName ) == null )
        {
            Debug.LogWarning( "InitAdjust: " + Adjust_ObjectName + " gameobject does not exist." );
            var Adjust_objectGO = new GameObject( Adjust_ObjectName );

            // Instantiate Adjust.
            var adjust = Adjust_objectGO.AddComponent< com.adjust.sdk.Adjust >();
            // Debug builds use the sandbox environment and release builds use production, with
            // matching Debug or Info log levels.
            var config = new com.adjust.sdk.AdjustConfig( "YOUR_ADJUST_APP_TOKEN", Debug.isDebugBuild ? com.adjust.sdk.AdjustEnvironment.Sandbox : com.adjust.sdk.AdjustEnvironment.Production );
            // Attribution updates go to the delegate held by AppManager, so AppManager.Instance
            // must exist before this call.
            config.setAttributionChangedDelegate( AppManager.Instance.adjustAttributionChangedDelegate, Adjust_ObjectName );
            config.logLevel = Debug.isDebugBuild ? com.adjust.sdk.AdjustLogLevel.Debug : com.adjust.sdk.AdjustLogLevel.Info;
#pragma warning disable 618
            // Warning 618 is suppressed here because setLogDelegate is marked obsolete. The
            // delegate sends SDK log messages to the Unity console.
            config.setLogDelegate( msg => Debug.Log( msg ) );
#pragma warning restore 618

            // The component's fields mirror the config. startManually leaves starting to the
            // explicit Adjust.start call below, which uses the config built above.
            adjust.appToken = config.appToken;
            adjust.environment = config.environment;
            adjust.logLevel = Debug.isDebugBuild ? com.adjust.sdk.AdjustLogLevel.Debug : com.adjust.sdk.AdjustLogLevel.Info;
            adjust.startManually = true;

            com.adjust.sdk.Adjust.start( config );

            DontDestroyOnLoad( Adjust_objectGO );
            Debug.LogWarning( "InitAdjust: " + Adjust_ObjectName + " gameobject created." );
        }

        if( GameObject.Find( Adjust_ObjectName ) != null )
        {
            Debug.Log( "InitAdjust: " + Adjust_ObjectName + " gameobject already exists." );
        }
        else
        {
            Debug.LogError( "InitAdjust: " + Adjust_ObjectName + " gameobject does not exist." );
        }
        #endregion
    }
    
    public void InitFlurry( )
    {
        // This object is not marked DontDestroyOnLoad, so it is removed with the scene that was
        // active when it was created.
        var flurryGO = new GameObject( "_Flurry_" );
        var flurry = flurryGO.AddComponent< FlurryMainScript >( );
        flurry.iOSApiKey = "YOUR_FLURRY_IOS_API_KEY";
        flurry.androidApiKey = "YOUR_FLURRY_ANDROID_API_KEY";
    }
}
