// Stand-in for the Flurry analytics SDK: sessions and events are logged, nothing is sent.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Analytics
{
    public class Flurry : MonoSingleton<Flurry>
    {
        public void StartSession(string iOSApiKey, string androidApiKey) { Debug.Log("Flurry session start: " + androidApiKey); }

        public void LogUserID(string userID) { Debug.Log("Flurry user: " + userID); }

        public void LogEvent(string eventName, Dictionary<string, string> parameters)
        {
            Debug.Log("Flurry event: " + eventName + " " + string.Join(" ", parameters.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
