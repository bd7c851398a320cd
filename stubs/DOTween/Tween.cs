// Stand-in for DOTween's tween core (DG.Tweening): Tween, settings, eases, the update loop. Not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear }

    public enum PathType { Linear }

    public class Tween
    {
        internal object target;
        internal float duration;
        double elapsed;
        internal int loops = 1, loopsDone;
        internal bool active = true;
        internal TweenCallback onComplete;
        internal Func<Action<float>> setup; // captures start values when the tween starts, gives the setter
        Action<float> apply;

        void Finish()
        {
            apply ??= setup();
            apply(1);
            active = false;
            onComplete?.Invoke();
        }

        internal void Step(float dt)
        {
            if (!active) return;
            if (target is UnityEngine.Object o && o == null) { active = false; return; } // target destroyed: stop silently
            apply ??= setup();
            elapsed += dt;
            while (duration > 0 && elapsed + 1e-5 >= duration && loopsDone + 1 < loops) { elapsed -= duration; loopsDone++; }
            if (duration <= 0 || elapsed + 1e-5 >= duration) { loopsDone++; Finish(); return; }
            float k = (float)Math.Max(0, elapsed / duration);
            apply(k);
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        // Linear is the only ease, so every tween already moves at an even pace.
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener To(object target, float duration, Func<Action<float>> setup)
        {
            var t = new Tweener { target = target, duration = duration, setup = setup };
            tweens.Add(t);
            return t;
        }

        // Called once a frame by the engine, after coroutines and invokes.
        internal static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                try { t.Step(Time.deltaTime); }
                catch (Exception e) { t.active = false; Engine.Report(e); }
            }
            tweens.RemoveAll(t => !t.active);
        }

        internal static int KillWhere(Predicate<Tween> match)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray()) if (t.active && match(t)) { t.active = false; n++; }
            tweens.RemoveAll(t => !t.active);
            return n;
        }
    }
}
