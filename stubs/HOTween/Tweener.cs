// Stand-in for HOTween (Holoville.HOTween): one running tween that sets its target's fields or properties by reflection.
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public class Tweener
    {
        readonly object target;
        readonly float duration;
        readonly TweenParms parms;
        readonly object[] startValues;
        float elapsed;
        bool started;

        internal bool isComplete;

        internal Tweener(object target, float duration, TweenParms parms)
        {
            this.target = target;
            this.duration = duration;
            this.parms = parms;
            startValues = new object[parms.propNames.Count];
        }

        public CustomYieldInstruction WaitForCompletion() { return new WaitForTween(this); }

        // False once the tween has ended (or its target was destroyed).
        internal bool Advance(float deltaTime)
        {
            if (target is Object obj && obj == null) return false;
            elapsed += deltaTime;
            float time = elapsed - parms.delay;
            if (time < 0) return true;
            if (!started)
            {
                started = true;
                for (int i = 0; i < startValues.Length; i++)
                {
                    object value = Get(parms.propNames[i]);
                    startValues[i] = value is Quaternion q ? q.eulerAngles : value;
                }
            }
            bool done = time >= duration;
            float e = done ? 1 : Easing.Apply(parms.easeType, time / duration);
            for (int i = 0; i < startValues.Length; i++)
            {
                // Only Vector3 or Quaternion members can be tweened here, whereas HOTween also
                // tweens floats, colors and other types.
                Vector3 from = (Vector3)startValues[i];
                Vector3 to = (Vector3)parms.endValues[i];
                if (parms.relatives[i]) to += from;
                Vector3 value = done ? to : from + (to - from) * e;
                Set(parms.propNames[i], value);
            }
            return !done;
        }

        internal void Finish()
        {
            isComplete = true;
            if (parms.onComplete != null && !(target is Object obj && obj == null)) parms.onComplete();
        }

        object Get(string name)
        {
            PropertyInfo p = target.GetType().GetProperty(name);
            return p != null ? p.GetValue(target) : target.GetType().GetField(name).GetValue(target);
        }

        void Set(string name, Vector3 value)
        {
            PropertyInfo p = target.GetType().GetProperty(name);
            System.Type type = p != null ? p.PropertyType : target.GetType().GetField(name).FieldType;
            object boxed = type == typeof(Quaternion) ? Quaternion.Euler(value) : (object)value;
            if (p != null) p.SetValue(target, boxed);
            else target.GetType().GetField(name).SetValue(target, boxed);
        }

        class WaitForTween : CustomYieldInstruction
        {
            readonly Tweener tween;
            public WaitForTween(Tweener tween) { this.tween = tween; }
            public override bool keepWaiting { get { return !tween.isComplete; } }
        }
    }
}
