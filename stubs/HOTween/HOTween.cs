// Stand-in for HOTween (Holoville.HOTween): tweens kept in a list and advanced each frame by a runner object.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
    public static class HOTween
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static HOTweenRunner runner;

        public static void Init()
        {
            if (runner != null) return;
            GameObject go = new GameObject("HOTween");
            Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<HOTweenRunner>();
        }

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Init();
            Tweener tween = new Tweener(target, duration, parms);
            tweens.Add(tween);
            return tween;
        }

        public static Tweener To(object target, float duration, string propName, object endValue)
        {
            return To(target, duration, new TweenParms().Prop(propName, endValue));
        }

        // Null when no tween runs.
        public static TweenInfo[] GetTweenInfos()
        {
            return tweens.Count == 0 ? null : tweens.ConvertAll(t => new TweenInfo()).ToArray();
        }

        public static List<Tweener> GetAllTweens() { return new List<Tweener>(tweens); }

        public static List<Tweener> GetAllPlayingTweens() { return new List<Tweener>(tweens); }

        internal static void Step(float deltaTime)
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                if (tween.Advance(deltaTime)) continue;
                tweens.Remove(tween);
                tween.Finish();
            }
        }
    }

    class HOTweenRunner : MonoBehaviour
    {
        void Update() { HOTween.Step(Time.deltaTime); }
    }

    /// <summary>
    /// The info carries no data, whereas HOTween's describes its tween.
    /// </summary>
    public class TweenInfo
    {
    }
}
