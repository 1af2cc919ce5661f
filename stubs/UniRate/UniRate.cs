// Stand-in for UniRate: keeps the rating-prompt settings, labels and events; never opens a store, only logs.
using System;
using UnityEngine;

public enum UniRateMarketType { GooglePlay }

public class UniRate : MonoBehaviour
{
    public enum Error { NetworkError }

    public static UniRate Instance { get; private set; }

    public UniRateMarketType marketType;
    public int eventsUntilPrompt;
    public int daysUntilPrompt;
    public int usesUntilPrompt;
    public bool autoLocalization;
    public string messageTitle, message, cancelButtonLabel, remindButtonLabel, rateButtonLabel;

    /// <summary>
    /// None of these events is ever raised here; UniRate counts uses and events and shows the
    /// prompt.
    /// </summary>
    public event Action OnPromptedForRating;
    public event Action OnDetectAppUpdated;
    public event Action<Error> OnUniRateFaild;
    public event Action OnUserAttemptToRate;
    public event Action OnUserDeclinedToRate;
    public event Action OnUserWantReminderToRate;

    public string applicationVersion { get { return LORLEZAExternalPluginsWrapper.GetInfo(LORLEZAExternalPluginsWrapper.InfoType.BUNDLE_VERSION); } }

    void Awake() { Instance = this; }

    void Start()
    {
        Debug.Log("UniRate: " + marketType + ", prompt after " + eventsUntilPrompt + " events, version " + applicationVersion);
    }
}
