// Stand-in for HOTween (Holoville.HOTween): the settings of a tween.
using System;
using System.Collections.Generic;

namespace Holoville.HOTween
{
    public class TweenParms
    {
        internal readonly List<string> propNames = new List<string>();
        internal readonly List<object> endValues = new List<object>();
        internal readonly List<bool> relatives = new List<bool>();
        internal EaseType easeType = EaseType.EaseOutQuad;
        internal float delay;
        internal Action onComplete;
        internal string id;

        public TweenParms Prop(string propName, object endValue) { return Prop(propName, endValue, false); }

        public TweenParms Prop(string propName, object endValue, bool isRelative)
        {
            propNames.Add(propName);
            endValues.Add(endValue);
            relatives.Add(isRelative);
            return this;
        }

        public TweenParms Ease(EaseType easeType) { this.easeType = easeType; return this; }
        public TweenParms Delay(float delay) { this.delay = delay; return this; }
        public TweenParms OnComplete(Action function) { onComplete = function; return this; }
        /// <summary>
        /// The id is stored, but nothing in this stub reads it, while HOTween uses ids to find
        /// tweens for calls such as Kill or Pause.
        /// </summary>
        public TweenParms Id(string id) { this.id = id; return this; }
    }
}
