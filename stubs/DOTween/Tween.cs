// Stand-in for DOTween's tween core (DG.Tweening): Tween, settings, eases, the update loop. Not DOTween's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce, Flash, InFlash, OutFlash, InOutFlash
    }

    public enum LoopType { Restart, Yoyo, Incremental }
    public enum PathType { Linear, CatmullRom }

    public class Tween
    {
        internal object target;
        internal float duration, delay;
        double elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad; // DOTween's default ease
        internal bool unscaled, active = true;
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
            apply(Eased(loopType == LoopType.Yoyo && loopsDone % 2 == 0 && loopsDone > 0 ? 0 : 1));
            active = false;
            onComplete?.Invoke();
        }

        internal void Step(float dt)
        {
            if (!active) return;
            if (target is UnityEngine.Object o && o == null) { active = false; return; } // target destroyed: stop silently
            if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; delay = 0; }
            apply ??= setup();
            elapsed += dt;
            while (duration > 0 && elapsed + 1e-5 >= duration && (loops < 0 || loopsDone + 1 < loops)) { elapsed -= duration; loopsDone++; }
            if (duration <= 0 || elapsed + 1e-5 >= duration) { loopsDone++; Finish(); return; }
            float k = (float)Math.Max(0, elapsed / duration);
            apply(Eased(loopType == LoopType.Yoyo && loopsDone % 2 == 1 ? 1 - k : k));
        }

        float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.Unset: case Ease.OutQuad: return Out(In2, t);
                case Ease.InQuad: return In2(t);
                case Ease.InOutQuad: return InOut(In2, t);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return Out(x => x * x * x, t);
                case Ease.InOutCubic: return InOut(x => x * x * x, t);
                case Ease.InQuart: case Ease.InQuint: case Ease.InExpo: return Pow(t, ease == Ease.InQuart ? 4 : ease == Ease.InQuint ? 5 : 8);
                case Ease.OutQuart: case Ease.OutQuint: case Ease.OutExpo: return Out(x => Pow(x, ease == Ease.OutQuart ? 4 : ease == Ease.OutQuint ? 5 : 8), t);
                case Ease.InSine: return 1 - Mathf.Cos(t * Mathf.PI / 2);
                case Ease.OutSine: return Mathf.Sin(t * Mathf.PI / 2);
                case Ease.InOutSine: return (1 - Mathf.Cos(t * Mathf.PI)) / 2;
                case Ease.InCirc: return 1 - Mathf.Sqrt(1 - t * t);
                case Ease.OutCirc: return Out(x => 1 - Mathf.Sqrt(1 - x * x), t);
                case Ease.InBack: return Back(t);
                case Ease.OutBack: return Out(Back, t);
                case Ease.InOutBack: return InOut(Back, t);
                default: // Elastic, Bounce, Flash and the rest: approximated by their quadratic counterpart
                    string n = ease.ToString();
                    return n.StartsWith("InOut") ? InOut(In2, t) : n.StartsWith("In") ? In2(t) : Out(In2, t);
            }
        }

        static float Pow(float t, int p) => Mathf.Pow(t, p);
        static float In2(float t) => t * t;
        static float Back(float t) => t * t * (2.70158f * t - 1.70158f);
        static float Out(Func<float, float> f, float t) => 1 - f(1 - t);
        static float InOut(Func<float, float> f, float t) => t < 0.5f ? f(2 * t) / 2 : 1 - f(2 - 2 * t) / 2;
    }

    public class Tweener : Tween { }

    public static class TweenExtensions
    {
        public static bool IsActive(this Tween t) => t != null && t.active;
        public static void Kill(this Tween t, bool complete = false) => t?.Kill(complete);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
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
                try { t.Step(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime); }
                catch (Exception e) { t.active = false; Engine.Report(e); }
            }
            tweens.RemoveAll(t => !t.active);
        }

        public static int Kill(object target, bool complete = false) => KillWhere(t => t.target == target, complete);
        public static int KillAll(bool complete = false) => KillWhere(t => true, complete);

        internal static int KillWhere(Predicate<Tween> match, bool complete)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray()) if (t.active && match(t)) { t.Kill(complete); n++; }
            tweens.RemoveAll(t => !t.active);
            return n;
        }
    }
}
