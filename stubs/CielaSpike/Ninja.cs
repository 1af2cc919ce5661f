// Stand-in for Thread Ninja (CielaSpike): "async" coroutines run on the main thread; the jump markers are plain frame yields.
using System.Collections;
using UnityEngine;

namespace CielaSpike
{
    public static class Ninja
    {
        public static readonly object JumpToUnity = null;
        public static readonly object JumpBack = null;

        public static Coroutine StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
        {
            return behaviour.StartCoroutine(routine);
        }
    }
}
