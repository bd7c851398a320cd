// Stand-in for DOTween's tween core (DG.Tweening): Tween, settings, eases, the update loop. Not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear, OutQuad
    }

    public enum PathType { Linear }

    public class Tween
    {
        internal object target;
        internal float duration;
        double elapsed;
        internal int loops = 1, loopsDone;
        internal Ease ease = Ease.OutQuad; // DOTween's default ease
        internal bool active = true;
        internal TweenCallback onComplete;
        internal Func<Action<float>> setup; // captures start values when the tween starts, gives the setter
        Action<float> apply;

        internal void Kill(bool complete)
        {
            if (!active) return;
            if (complete) Finish(); else active = false;
        }

        void Finish()
        {
            apply ??= setup();
            apply(Eased(1));
            active = false;
            onComplete?.Invoke();
        }

        internal void Step(float dt)
        {
            if (!active) return;
            if (target is UnityEngine.Object o && o == null) { active = false; return; } // target destroyed: stop silently
            apply ??= setup();
            elapsed += dt;
            while (duration > 0 && elapsed + 1e-5 >= duration && (loops < 0 || loopsDone + 1 < loops)) { elapsed -= duration; loopsDone++; }
            if (duration <= 0 || elapsed + 1e-5 >= duration) { loopsDone++; Finish(); return; }
            float k = (float)Math.Max(0, elapsed / duration);
            apply(Eased(k));
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                default: return Out(In2, t); // OutQuad
            }
        }

        static float In2(float t) => t * t;
        static float Out(Func<float, float> f, float t) => 1 - f(1 - t);
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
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

        internal static int KillWhere(Predicate<Tween> match, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray()) if (t.active && match(t)) { t.Kill(complete); n++; }
            tweens.RemoveAll(t => !t.active);
            return n;
        }
    }
}
