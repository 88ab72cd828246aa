// Stand-in for DOTween: DOTween.To on a Vector2 with SetEase (Linear, InOutExpo), OnComplete and
// SetUpdate; tweens advance once a frame in scaled or unscaled time and end on the end value.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public enum Ease { Linear, InOutExpo }

    public class Tween
    {
        internal Action<float> apply;
        internal float duration, elapsed;
        internal Ease ease = Ease.InOutExpo;
        internal bool unscaled;
        internal Action complete;

        public Tween SetEase(Ease e) { ease = e; return this; }
        public Tween OnComplete(Action action) { complete = action; return this; }
        public Tween SetUpdate(bool isIndependentUpdate) { unscaled = isIndependentUpdate; return this; }

        internal static float Evaluate(Ease e, float t)
        {
            if (e == Ease.Linear || t <= 0 || t >= 1) return t;
            return t < 0.5f ? 0.5f * MathF.Pow(2, 20 * t - 10) : 1 - 0.5f * MathF.Pow(2, -20 * t + 10);
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> Running = new List<Tween>();

        public static Tween To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            var start = getter();
            var tween = new Tween { duration = duration };
            tween.apply = t => setter(Vector2.Lerp(start, endValue, Tween.Evaluate(tween.ease, t)));
            Running.Add(tween);
            return tween;
        }

        internal static void Clear() => Running.Clear();

        internal static void Step()
        {
            foreach (var t in Running.ToArray())
            {
                t.elapsed += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                float p = t.duration <= 0 ? 1 : Math.Min(1, t.elapsed / t.duration);
                t.apply(p);
                if (p < 1) continue;
                Running.Remove(t);
                t.complete?.Invoke();
            }
        }
    }
}
