// Stand-in for the Unity engine's 2D physics queries and collision messages (UnityEngine); boxes only, no dynamics. Not Unity's code.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public class Collider2D : Behaviour
    {
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        internal bool Counts(int mask) => !destroyed && enabled && go.activeInHierarchy && (mask & (1 << go.layer)) != 0;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        /// <summary>
        /// The box is axis-aligned at the transform's position: rotation is ignored and there is no
        /// offset, unlike Unity's BoxCollider2D, whose box turns with the object and can be offset.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Bounds(transform.position, new Vector3(size.x * Mathf.Abs(s.x), size.y * Mathf.Abs(s.y), 0));
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Collision2D(Collider2D collider) { this.collider = collider; }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D
    {
        public const int AllLayers = ~0;
        internal static readonly HashSet<long> contacts = new HashSet<long>();

        static List<BoxCollider2D> Live(int mask)
        {
            var list = new List<BoxCollider2D>();
            foreach (BoxCollider2D b in Engine.boxes) if (b.Counts(mask)) list.Add(b);
            return list;
        }

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = AllLayers)
        {
            Collider2D[] all = OverlapCircleAll(point, radius, layerMask);
            return all.Length > 0 ? all[0] : null;
        }

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = AllLayers)
        {
            var hits = new List<Collider2D>();
            foreach (BoxCollider2D b in Live(layerMask))
            {
                Bounds bo = b.bounds;
                Vector2 near = new Vector2(Mathf.Clamp(point.x, bo.min.x, bo.max.x), Mathf.Clamp(point.y, bo.min.y, bo.max.y));
                if ((near - point).sqrMagnitude <= radius * radius) hits.Add(b);
            }
            return hits.ToArray();
        }

        public static Collider2D OverlapPoint(Vector2 point, int layerMask = AllLayers) => OverlapCircle(point, 0, layerMask);

        // A zero direction or zero distance is a point test at the origin; otherwise the nearest box along the ray.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = AllLayers)
        {
            var best = new RaycastHit2D { distance = float.MaxValue };
            if (direction.sqrMagnitude < 1e-12f || distance == 0)
            {
                Collider2D c = OverlapPoint(origin, layerMask);
                return c != null ? new RaycastHit2D { collider = c } : default;
            }
            Vector2 d = direction.normalized;
            foreach (BoxCollider2D b in Live(layerMask))
            {
                Bounds bo = b.bounds;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, dir = axis == 0 ? d.x : d.y;
                    float lo = axis == 0 ? bo.min.x : bo.min.y, hi = axis == 0 ? bo.max.x : bo.max.y;
                    if (Mathf.Abs(dir) < 1e-9f) { miss = o < lo || o > hi; continue; }
                    float t1 = (lo - o) / dir, t2 = (hi - o) / dir;
                    if (t1 > t2) (t1, t2) = (t2, t1);
                    if (t1 > enter) enter = t1;
                    exit = Mathf.Min(exit, t2);
                }
                if (miss || enter > exit || exit < 0) continue;
                if (enter < 0) enter = 0;
                if (enter > distance || enter >= best.distance) continue;
                best = new RaycastHit2D { collider = b, distance = enter };
            }
            return best.collider != null ? best : default;
        }

        // After the tweens: boxes that begin to overlap send OnCollisionEnter2D to every MonoBehaviour of both objects.
        internal static void Step()
        {
            // Every newly overlapping pair of boxes is sent OnCollisionEnter2D, whatever their
            // layers and without a Rigidbody2D, and no Stay or Exit message follows; Unity sends
            // collision messages only where a Rigidbody2D is involved and the layers are set to
            // collide.
            List<BoxCollider2D> live = Live(AllLayers);
            var bounds = live.ConvertAll(b => b.bounds);
            var now = new HashSet<long>();
            var enters = new List<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Bounds a = bounds[i], b = bounds[j];
                    if (a.min.x >= b.max.x || b.min.x >= a.max.x || a.min.y >= b.max.y || b.min.y >= a.max.y) continue;
                    Transform ta = live[i].transform, tb = live[j].transform;
                    if (ta.IsChildOf(tb) || tb.IsChildOf(ta)) continue; // one body: a compound of colliders does not touch itself
                    int lo = Mathf.Min(live[i].id, live[j].id), hi = Mathf.Max(live[i].id, live[j].id);
                    long key = ((long)lo << 32) | (uint)hi;
                    now.Add(key);
                    if (!contacts.Contains(key)) enters.Add((live[i], live[j]));
                }
            contacts.Clear();
            contacts.UnionWith(now);
            foreach (var (a, b) in enters) { Notify(a, b); Notify(b, a); }
        }

        static void Notify(Collider2D self, Collider2D other)
        {
            var collision = new Collision2D(other);
            foreach (MonoBehaviour mb in self.gameObject.GetComponents<MonoBehaviour>()) Engine.Send(mb, "OnCollisionEnter2D", collision);
        }
    }
}
