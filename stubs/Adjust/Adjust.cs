// Stand-in for the Adjust SDK (com.adjust.sdk): no attribution server is reached; start is logged.
using System;
using UnityEngine;

namespace com.adjust.sdk
{
    public enum AdjustEnvironment { Sandbox, Production }

    public enum AdjustLogLevel { Debug, Info }

    public class Adjust : MonoBehaviour
    {
        public string appToken;
        public AdjustEnvironment environment;
        public AdjustLogLevel logLevel;
        /// <summary>
        /// Nothing in this stub reads these inspector fields, unlike the SDK's component, which
        /// starts Adjust from them in Awake unless startManually is set.
        /// </summary>
        public bool startManually;

        public static void start(AdjustConfig config)
        {
            string line = "Adjust start: token " + config.appToken + ", " + config.environment + ", log " + config.logLevel;
            if (config.logDelegate != null) config.logDelegate(line);
            else Debug.Log(line);
        }
    }

    public class AdjustConfig
    {
        public readonly string appToken;
        public readonly AdjustEnvironment environment;
        public AdjustLogLevel logLevel;
        internal Action<string> logDelegate;

        public AdjustConfig(string appToken, AdjustEnvironment environment)
        {
            this.appToken = appToken;
            this.environment = environment;
        }

        // No attribution server answers, so the delegate is never called.
        public void setAttributionChangedDelegate(Action<AdjustAttribution> attributionChangedDelegate, string sceneName = "Adjust") { }

        public void setLogDelegate(Action<string> logDelegate) { this.logDelegate = logDelegate; }
    }

    public class AdjustAttribution
    {
        public string network, campaign, adgroup, creative;
    }
}
