// Stand-in for HOTween (Holoville.HOTween): the easing curves the game uses.
using System;

namespace Holoville.HOTween
{
    public enum EaseType { Linear, EaseOutQuad, EaseOutQuart, EaseInBack, EaseOutBack, EaseInOutBack }

    static class Easing
    {
        const float S = 1.70158f;

        // Position along the way (0 at start, 1 at end) at time fraction t.
        public static float Apply(EaseType type, float t)
        {
            switch (type)
            {
                case EaseType.EaseOutQuad: return t * (2 - t);
                case EaseType.EaseOutQuart: return 1 - (float)Math.Pow(1 - t, 4);
                case EaseType.EaseInBack: return t * t * ((S + 1) * t - S);
                case EaseType.EaseOutBack: t -= 1; return t * t * ((S + 1) * t + S) + 1;
                case EaseType.EaseInOutBack:
                    const float s = S * 1.525f;
                    t *= 2;
                    if (t < 1) return 0.5f * t * t * ((s + 1) * t - s);
                    t -= 2;
                    return 0.5f * (t * t * ((s + 1) * t + s) + 2);
                default: return t;
            }
        }
    }
}
