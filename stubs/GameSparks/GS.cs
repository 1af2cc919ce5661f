// Stand-in for the GameSparks SDK's GS entry point: availability, sign-in state and the queue of requests.
using System;
using System.Collections.Generic;

namespace GameSparks.Core
{
    public static class GS
    {
        static readonly Queue<Action> pending = new Queue<Action>();

        // True once the platform component has started.
        public static bool Available { get; internal set; }

        public static bool Authenticated
        {
            get { return Backend.UserId != null; }
        }

        internal static void Enqueue(Action answer)
        {
            pending.Enqueue(answer);
        }

        // Answers the requests sent before this frame; those sent from their callbacks wait for the next one.
        internal static void Answer()
        {
            for (int n = pending.Count; n > 0; n--)
                pending.Dequeue()();
        }
    }
}
