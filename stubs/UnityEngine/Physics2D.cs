// Stand-in for Unity's 2D physics (UnityEngine): axis-aligned boxes from transform and size, point queries along
// the view, rigidbodies with gravity, velocity, forces and constraints, blocking by solid boxes, and the
// trigger/collision messages of each fixed step.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents => size * 0.5f;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;
        /// <summary>
        /// Ignores z, while Unity's Bounds.Contains also requires the point to lie within the z
        /// extent.
        /// </summary>
        public bool Contains(Vector3 p) => p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
    }

    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezeRotation = 4, FreezePosition = 3, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        public RigidbodyConstraints2D constraints;
        public bool simulated = true;
        /// <summary>
        /// Assigning false still sets FreezeRotation here, while in Unity false clears that flag.
        /// </summary>
        public bool freezeRotation { get => (constraints & RigidbodyConstraints2D.FreezeRotation) != 0; set => constraints |= RigidbodyConstraints2D.FreezeRotation; }
        [NonSerialized] internal Vector2? moveTo;
        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
        public void MovePosition(Vector2 p) { moveTo = p; }
        public void AddForce(Vector2 f)
        {
            if (bodyType != RigidbodyType2D.Dynamic) return;
            velocity += f / mass * Time.fixedDeltaTime;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        internal virtual Vector2 LocalSize => Vector2.one;
        public Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
        public Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                Vector2 size = LocalSize;
                // Only a near quarter turn is handled, by swapping width and height, while Unity's
                // bounds enclose the rotated box at any angle.
                float z = Mathf.Abs(transform.eulerAngles.z % 180 - 90) < 45 ? 1 : 0; // a quarter turn swaps the sides
                float w = Math.Abs(size.x * s.x), h = Math.Abs(size.y * s.y);
                return new Bounds(transform.TransformPoint(offset), z == 1 ? new Vector3(h, w, 0) : new Vector3(w, h, 0));
            }
        }
        public bool OverlapPoint(Vector2 p) => bounds.Contains(p);
    }
    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
        internal override Vector2 LocalSize => size;
    }
    /// <summary>Counts as its box, given as size.</summary>
    public class PolygonCollider2D : BoxCollider2D { }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider?.transform;
        public static implicit operator bool(RaycastHit2D h) => h.collider != null;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        public const int AllLayers = -1;
        const float Touch = 0.01f;
        static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static List<Collider2D> Colliders()
            => UnityPlayer.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled && !c._destroyed).ToList();

        static bool Simulated(Collider2D c) { var rb = c.attachedRigidbody; return rb == null || rb.simulated; }

        /// <summary>The topmost collider at the point: nearest the camera, then highest sorting order, then the latest made.</summary>
        internal static Collider2D TopmostAt(Vector2 p, int mask = AllLayers)
            => Colliders().Where(c => (mask & 1 << c.gameObject.layer) != 0 && c.gameObject.layer != 2 && Simulated(c) && c.OverlapPoint(p))
                          .OrderBy(c => c.transform.position.z).ThenByDescending(SortingOrder).ThenByDescending(c => c._id).FirstOrDefault();

        static int SortingOrder(Collider2D c)
        {
            var r = c.GetComponent<Renderer>();
            if (r != null) return r.sortingOrder;
            var a = c.GetComponent<DragonBones.UnityArmatureComponent>();
            return a != null ? a.sortingOrder : 0;
        }

        public static Collider2D OverlapPoint(Vector2 p) => TopmostAt(p);
        public static Collider2D OverlapPoint(Vector2 p, int layerMask) => TopmostAt(p, layerMask);
        public static Collider2D[] OverlapPointAll(Vector2 p) => Colliders().Where(c => Simulated(c) && c.OverlapPoint(p)).ToArray();

        /// <summary>Along the view: the collider under the ray's point.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = AllLayers)
        {
            // Direction and distance are not used, while Unity's Raycast tests the segment from
            // origin along direction and returns the first collider it meets.
            var c = TopmostAt(origin, layerMask);
            return new RaycastHit2D { collider = c };
        }

        static bool Overlap(Bounds a, Bounds b, float tol)
            => a.min.x < b.max.x + tol && b.min.x < a.max.x + tol && a.min.y < b.max.y + tol && b.min.y < a.max.y + tol;

        static bool Solid(Collider2D c) => !c.isTrigger && Simulated(c);

        public static void Simulate(float dt)
        {
            var cols = Colliders();
            // every active body moves, as in Unity, whether or not it has a collider enabled
            var bodies = UnityPlayer.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).Where(b => b.simulated).ToList();
            foreach (var rb in bodies)
            {
                Vector2 delta;
                if (rb.bodyType == RigidbodyType2D.Dynamic)
                {
                    rb.velocity += gravity * rb.gravityScale * dt;
                    if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) rb.velocity.x = 0;
                    if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) rb.velocity.y = 0;
                    delta = rb.moveTo.HasValue ? rb.moveTo.Value - (Vector2)rb.transform.position : rb.velocity * dt;
                }
                else if (rb.bodyType == RigidbodyType2D.Kinematic)
                    delta = rb.moveTo.HasValue ? rb.moveTo.Value - (Vector2)rb.transform.position : rb.velocity * dt;
                else delta = rb.moveTo.HasValue ? rb.moveTo.Value - (Vector2)rb.transform.position : Vector2.zero;
                rb.moveTo = null;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) delta.x = 0;
                if ((rb.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) delta.y = 0;
                if (rb.bodyType == RigidbodyType2D.Dynamic) Move(rb, delta, cols);
                else rb.transform.position += (Vector3)delta;
            }
            Contacts(cols);
        }

        /// <summary>A dynamic body moves one axis at a time, stopping at the first solid box in its way, and is pushed out of any it is left in.</summary>
        static void Move(Rigidbody2D rb, Vector2 delta, List<Collider2D> cols)
        {
            var own = cols.Where(c => Solid(c) && c.attachedRigidbody == rb).ToList();
            var others = cols.Where(c => Solid(c) && c.attachedRigidbody != rb).ToList();
            for (int axis = 0; axis < 2; axis++)
            {
                float d = delta[axis];
                if (d == 0) continue;
                foreach (var c in own)
                {
                    Bounds a = c.bounds;
                    foreach (var o in others)
                    {
                        Bounds b = o.bounds;
                        int other = 1 - axis;
                        if (!(a.min[other] < b.max[other] - 1e-4f && b.min[other] < a.max[other] - 1e-4f)) continue;
                        if (d > 0 && a.max[axis] <= b.min[axis] + 1e-4f) d = Math.Min(d, b.min[axis] - a.max[axis]);
                        if (d < 0 && a.min[axis] >= b.max[axis] - 1e-4f) d = Math.Max(d, b.max[axis] - a.min[axis]);
                    }
                }
                Vector3 p = rb.transform.position;
                p[axis] += d;
                rb.transform.position = p;
                if (Math.Abs(d - delta[axis]) > 1e-5f) { Vector2 v = rb.velocity; v[axis] = 0; rb.velocity = v; }
            }
            // pushed out of boxes it overlaps (after turning solid inside one), on the axis of least depth
            foreach (var c in own)
                foreach (var o in others)
                {
                    Bounds a = c.bounds, b = o.bounds;
                    if (!Overlap(a, b, -1e-3f)) continue;
                    float px = Math.Min(a.max.x - b.min.x, b.max.x - a.min.x), py = Math.Min(a.max.y - b.min.y, b.max.y - a.min.y);
                    Vector3 p = rb.transform.position;
                    Vector2 v = rb.velocity;
                    if (py <= px) { p.y += a.center.y >= b.center.y ? b.max.y - a.min.y : b.min.y - a.max.y; v.y = 0; }
                    else { p.x += a.center.x >= b.center.x ? b.max.x - a.min.x : b.min.x - a.max.x; v.x = 0; }
                    rb.transform.position = p;
                    rb.velocity = v;
                }
        }

        static void Contacts(List<Collider2D> cols)
        {
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            var bodies = cols.Select(c => c.attachedRigidbody).ToArray();
            var boxes = cols.Select(c => c.bounds).ToArray();
            var simulated = cols.Select(Simulated).ToArray();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (bodies[i] is null && bodies[j] is null || ReferenceEquals(bodies[i], bodies[j]) || !simulated[i] || !simulated[j]) continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    // Solid pairs report collisions here whatever their body types, while by
                    // default Unity sends no collision messages between two kinematic bodies or
                    // between a kinematic body and a collider with no rigidbody.
                    if (Overlap(boxes[i], boxes[j], trigger ? 0 : Touch)) now[(a, b)] = trigger;
                }
            var old = contacts;
            contacts = now;
            foreach (var kv in now)
            {
                bool stay = old.TryGetValue(kv.Key, out bool wasTrigger) && wasTrigger == kv.Value;
                if (kv.Value) Trigger(kv.Key.Item1, kv.Key.Item2, stay ? "OnTriggerStay2D" : "OnTriggerEnter2D");
                else if (!stay) Collide(kv.Key.Item1, kv.Key.Item2, "OnCollisionEnter2D");
                else Collide(kv.Key.Item1, kv.Key.Item2, "OnCollisionStay2D");
            }
            foreach (var kv in old)
                if (!now.TryGetValue(kv.Key, out bool t) || t != kv.Value)
                {
                    if (kv.Value) Trigger(kv.Key.Item1, kv.Key.Item2, "OnTriggerExit2D");
                    else Collide(kv.Key.Item1, kv.Key.Item2, "OnCollisionExit2D");
                }
        }

        static IEnumerable<GameObject> Receivers(Collider2D c)
        {
            if (c._destroyed) yield break;
            yield return c.gameObject;
            var rb = c.attachedRigidbody;
            if (rb != null && rb.gameObject != c.gameObject) yield return rb.gameObject;
        }

        static void Trigger(Collider2D a, Collider2D b, string msg)
        {
            foreach (var g in Receivers(a).ToList()) UnityPlayer.Send(g, msg, b);
            foreach (var g in Receivers(b).ToList()) UnityPlayer.Send(g, msg, a);
        }

        static void Collide(Collider2D a, Collider2D b, string msg)
        {
            foreach (var g in Receivers(a).ToList())
                UnityPlayer.Send(g, msg, new Collision2D { collider = b });
            foreach (var g in Receivers(b).ToList())
                UnityPlayer.Send(g, msg, new Collision2D { collider = a });
        }
    }
}
