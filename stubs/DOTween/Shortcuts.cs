// Stand-in for DOTween's shortcut extensions (DG.Tweening) on Transform, SpriteRenderer and UI Graphic. Not DOTween's code.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 to, float duration) =>
            DOTween.To(t, duration, () => { Vector3 a = t.position; return k => t.position = Vector3.LerpUnclamped(a, to, k); });

        public static Tweener DOColor(this SpriteRenderer r, Color to, float duration) =>
            DOTween.To(r, duration, () => { Color a = r.color; return k => r.color = Color.LerpUnclamped(a, to, k); });

        // Moves from the current position through the points at constant speed.
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear) =>
            DOTween.To(t, duration, () =>
            {
                var pts = new List<Vector3> { t.position };
                pts.AddRange(path);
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

        // Kills tweens whose target is this component, its transform or its game object.
        public static int DOKill(this Component c) =>
            DOTween.KillWhere(tw => tw.target == (object)c || tw.target == (object)c.transform || tw.target == (object)c.gameObject);
    }
}
