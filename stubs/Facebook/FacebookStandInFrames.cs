// Stand-in for the Facebook SDK's main-thread dispatch: runs the SDK's answers on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

class FacebookStandInFrames : MonoBehaviour
{
    static FacebookStandInFrames runner;
    static readonly Queue<Action> queue = new Queue<Action>();

    internal static void Later(Action action)
    {
        if (runner == null)
        {
            GameObject go = new GameObject("FacebookStandIn");
            DontDestroyOnLoad(go);
            runner = go.AddComponent<FacebookStandInFrames>();
        }
        queue.Enqueue(action);
    }

    void Update()
    {
        for (int n = queue.Count; n > 0; n--) queue.Dequeue()();
    }
}
