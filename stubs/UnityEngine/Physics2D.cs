// Stand-in for the Unity engine (not the engine itself): 2D circle and box colliders, bodies, the
// trigger callbacks between overlapping colliders, and the overlap queries the game calls.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A body: a trigger pair needs one on either side.</summary>
    public class Rigidbody2D : Component { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.gameObject.GetComponent<Rigidbody2D>() is Rigidbody2D r) return r;
                return null;
            }
        }
        internal Vector2 Center => (Vector2)transform.TransformPoint(offset);
        internal virtual float Reach => 0f;
        internal virtual bool Overlaps(Vector2 p, float r) => false;
        internal virtual bool Overlaps(Collider2D other) => false;
        internal bool Live => enabled && !destroyed && gameObject.activeInHierarchy && !gameObject.isAsset;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal float WorldRadius { get { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); } }
        internal override float Reach => WorldRadius;
        internal override bool Overlaps(Vector2 p, float r) => (p - Center).sqrMagnitude < (r + WorldRadius) * (r + WorldRadius);
        internal override bool Overlaps(Collider2D other) => other is CircleCollider2D ? other.Overlaps(Center, WorldRadius) : other.Overlaps(this);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal Vector2 Half { get { Vector3 s = transform.lossyScale; return new Vector2(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2); } }
        internal override float Reach => Half.magnitude;
        internal override bool Overlaps(Vector2 p, float r)
        {
            Vector2 c = Center, h = Half;
            float dx = Mathf.Max(Mathf.Abs(p.x - c.x) - h.x, 0), dy = Mathf.Max(Mathf.Abs(p.y - c.y) - h.y, 0);
            return dx * dx + dy * dy < r * r || (dx == 0 && dy == 0);
        }
        internal override bool Overlaps(Collider2D other)
        {
            if (other is CircleCollider2D c) return Overlaps(c.Center, c.WorldRadius);
            BoxCollider2D b = (BoxCollider2D)other;
            Vector2 d = Center - b.Center, s = Half + b.Half;
            return Mathf.Abs(d.x) < s.x && Mathf.Abs(d.y) < s.y;
        }
    }

    public static class Physics2D
    {
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>Every collider made in a scene, kept as components are added and destroyed.</summary>
        internal static readonly List<Collider2D> all = new List<Collider2D>();

        private static IEnumerable<Collider2D> Colliders(int layerMask) =>
            all.Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Live);

        public static int OverlapCircleNonAlloc(Vector2 point, float radius, Collider2D[] results, int layerMask = -1)
        {
            int n = 0;
            foreach (Collider2D c in Colliders(layerMask))
            {
                if (n == results.Length) break;
                if (c.Overlaps(point, radius)) results[n++] = c;
            }
            return n;
        }
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = -1) =>
            Colliders(layerMask).Where(c => c.Overlaps(point, radius)).ToArray();

        /// <summary>Sends OnTriggerEnter2D / Stay / Exit between overlapping colliders where one is a trigger
        /// and one has a Rigidbody2D, found through a grid of cells.</summary>
        internal static void Simulate()
        {
            List<Collider2D> live = Colliders(-1).ToList();
            const float cell = 128f;
            Dictionary<(int, int), List<Collider2D>> grid = new Dictionary<(int, int), List<Collider2D>>();
            foreach (Collider2D c in live)
            {
                Vector2 p = c.Center;
                float r = c.Reach;
                for (int x = Mathf.FloorToInt((p.x - r) / cell); x <= Mathf.FloorToInt((p.x + r) / cell); x++)
                    for (int y = Mathf.FloorToInt((p.y - r) / cell); y <= Mathf.FloorToInt((p.y + r) / cell); y++)
                    {
                        if (!grid.TryGetValue((x, y), out List<Collider2D> l)) grid[(x, y)] = l = new List<Collider2D>();
                        l.Add(c);
                    }
            }
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            foreach (List<Collider2D> l in grid.Values)
                for (int i = 0; i < l.Count; i++)
                    for (int j = i + 1; j < l.Count; j++)
                    {
                        Collider2D a = l[i], b = l[j];
                        if (a.GetHashCode() > b.GetHashCode()) (a, b) = (b, a);
                        if (now.Contains((a, b)) || !(a.isTrigger || b.isTrigger)) continue;
                        if (a.attachedRigidbody == null && b.attachedRigidbody == null) continue;
                        if (a.attachedRigidbody != null && a.attachedRigidbody == b.attachedRigidbody) continue;
                        if (a.Overlaps(b)) now.Add((a, b));
                    }
            foreach (var p in now) Send(p, touching.Contains(p) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach (var p in touching) if (!now.Contains(p) && p.Item1 && p.Item2) Send(p, "OnTriggerExit2D");
            touching = now;
        }

        private static void Send((Collider2D a, Collider2D b) p, string message)
        {
            Notify(p.a, p.b, message);
            if (p.a.Live && p.b.Live) Notify(p.b, p.a, message);
        }
        private static void Notify(Collider2D self, Collider2D other, string message)
        {
            foreach (MonoBehaviour m in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                if (m.isActiveAndEnabled && m.awoken) EngineLoop.Call(m, message, other);
        }
    }
}
