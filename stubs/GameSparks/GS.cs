// Stand-in for the GameSparks SDK's GS entry point: availability, sign-in state and the queue of requests, answered after a round trip.
using System;
using System.Collections.Generic;

namespace GameSparks.Core
{
    public static class GS
    {
        // A server round trip: each answer comes this many seconds after its request.
        const float Latency = 0.3f;
        static readonly Queue<KeyValuePair<float, Action>> pending = new Queue<KeyValuePair<float, Action>>();

        // True once the platform component has started.
        public static bool Available { get; internal set; }

        public static bool Authenticated
        {
            get { return Backend.UserId != null; }
        }

        internal static void Enqueue(Action answer)
        {
            pending.Enqueue(new KeyValuePair<float, Action>(UnityEngine.Time.realtimeSinceStartup + Latency, answer));
        }

        // Answers the requests whose round trip is over; those sent from their callbacks wait for theirs.
        internal static void Answer()
        {
            for (int n = pending.Count; n > 0 && pending.Peek().Key <= UnityEngine.Time.realtimeSinceStartup; n--)
                pending.Dequeue().Value();
        }
    }
}
