// Stand-in for DOTween's shortcut extensions (DG.Tweening) on Transform, SpriteRenderer and UI Graphic. Not DOTween's code.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 to, float duration, bool snapping = false) =>
            DOTween.To(t, duration, () => { Vector3 a = t.position; return k => t.position = Vector3.LerpUnclamped(a, to, k); });

        public static Tweener DOMoveX(this Transform t, float to, float duration, bool snapping = false) =>
            DOTween.To(t, duration, () => { float a = t.position.x; return k => { Vector3 p = t.position; p.x = Mathf.LerpUnclamped(a, to, k); t.position = p; }; });

        public static Tweener DOMoveY(this Transform t, float to, float duration, bool snapping = false) =>
            DOTween.To(t, duration, () => { float a = t.position.y; return k => { Vector3 p = t.position; p.y = Mathf.LerpUnclamped(a, to, k); t.position = p; }; });

        public static Tweener DOLocalMove(this Transform t, Vector3 to, float duration, bool snapping = false) =>
            DOTween.To(t, duration, () => { Vector3 a = t.localPosition; return k => t.localPosition = Vector3.LerpUnclamped(a, to, k); });

        public static Tweener DOScale(this Transform t, Vector3 to, float duration) =>
            DOTween.To(t, duration, () => { Vector3 a = t.localScale; return k => t.localScale = Vector3.LerpUnclamped(a, to, k); });

        public static Tweener DOScale(this Transform t, float to, float duration) => t.DOScale(new Vector3(to, to, to), duration);

        public static Tweener DOColor(this SpriteRenderer r, Color to, float duration) =>
            DOTween.To(r, duration, () => { Color a = r.color; return k => r.color = Color.LerpUnclamped(a, to, k); });

        public static Tweener DOColor(this Graphic g, Color to, float duration) =>
            DOTween.To(g, duration, () => { Color a = g.color; return k => g.color = Color.LerpUnclamped(a, to, k); });

        public static Tweener DOFade(this SpriteRenderer r, float to, float duration) =>
            DOTween.To(r, duration, () => { float a = r.color.a; return k => r.color.a = Mathf.LerpUnclamped(a, to, k); });

        public static Tweener DOFade(this Graphic g, float to, float duration) =>
            DOTween.To(g, duration, () => { float a = g.color.a; return k => g.color.a = Mathf.LerpUnclamped(a, to, k); });

        // Moves from the current position through the points at constant speed.
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear) =>
            DOTween.To(t, duration, () =>
            {
                var pts = new List<Vector3> { t.position };
                pts.AddRange(path);
                if (pathType == PathType.CatmullRom) pts = Smooth(pts);
                var along = new float[pts.Count];
                for (int i = 1; i < pts.Count; i++) along[i] = along[i - 1] + Vector3.Distance(pts[i - 1], pts[i]);
                return k =>
                {
                    float d = Mathf.Clamp01(k) * along[along.Length - 1];
                    int i = 1;
                    while (i < pts.Count - 1 && along[i] < d) i++;
                    float seg = i < pts.Count ? along[i] - along[i - 1] : 0;
                    t.position = seg <= 0 ? pts[Mathf.Min(i, pts.Count - 1)] : Vector3.Lerp(pts[i - 1], pts[i], (d - along[i - 1]) / seg);
                };
            });

        static List<Vector3> Smooth(List<Vector3> p)
        {
            var o = new List<Vector3> { p[0] };
            for (int i = 0; i + 1 < p.Count; i++)
            {
                Vector3 p0 = p[i > 0 ? i - 1 : i], p1 = p[i], p2 = p[i + 1], p3 = p[i + 2 < p.Count ? i + 2 : i + 1];
                for (int s = 1; s <= 10; s++)
                {
                    float u = s / 10f, u2 = u * u, u3 = u2 * u;
                    o.Add(0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * u2 + (3 * p1 - p0 - 3 * p2 + p3) * u3));
                }
            }
            return o;
        }

        // Kills tweens whose target is this component, its transform or its game object.
        public static int DOKill(this Component c, bool complete = false) =>
            DOTween.KillWhere(tw => tw.target == (object)c || tw.target == (object)c.transform || tw.target == (object)c.gameObject, complete);
    }
}
