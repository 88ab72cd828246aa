// Stand-in for Unity's 2D physics: Rigidbody2D, Collider2D, BoxCollider2D, the contact messages,
// OverlapBox and RaycastAll. Plain axis-aligned box contact: no friction, bounce or rotation.
// Collider and PhysicsMaterial2D stand in for the settings that the scripts only pass on.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum RigidbodyType2D { Dynamic, Kinematic, Static }
    public enum ForceMode2D { Force, Impulse }

    public class PhysicsMaterial2D : Object { }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public LayerMask includeLayers;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 linearVelocity;
        public float mass = 1f;
        public float gravityScale = 1f;
        public float linearDamping;
        public RigidbodyType2D bodyType;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            linearVelocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.deltaTime);
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public PhysicsMaterial2D sharedMaterial;
        public abstract Bounds bounds { get; }
        internal Rigidbody2D attachedRigidbody => GetComponentInParent<Rigidbody2D>();
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        public override Bounds bounds
        {
            get
            {
                var s = transform.lossyScale;
                return new Bounds(transform.TransformPoint(offset), new Vector3(System.Math.Abs(size.x * s.x), System.Math.Abs(size.y * s.y), 0));
            }
        }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        /// <summary>How near two boxes count as touching, as Unity's default contact offset.</summary>
        const float ContactOffset = 0.01f;
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly Dictionary<(Collider2D, Collider2D), bool> Contacts = new Dictionary<(Collider2D, Collider2D), bool>();

        internal static void Clear() => Contacts.Clear();

        static IEnumerable<Collider2D> All() => Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled);

        static bool Overlap(Bounds a, Bounds b, float margin) =>
            a.min.x < b.max.x + margin && b.min.x < a.max.x + margin && a.min.y < b.max.y + margin && b.min.y < a.max.y + margin;

        /// <summary>
        /// angle is ignored and the box stays axis-aligned, unlike Unity, which rotates the box by
        /// angle degrees.
        /// </summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle, int layerMask)
        {
            var box = new Bounds(point, size);
            return All().FirstOrDefault(c => (layerMask & (1 << c.gameObject.layer)) != 0 && Overlap(box, c.bounds, ContactOffset));
        }

        /// <summary>
        /// direction is ignored: only colliders containing origin are returned. Unity casts along
        /// direction and returns the hits sorted by distance.
        /// </summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction) =>
            All().Where(c => Overlap(new Bounds(origin, Vector3.zero), c.bounds, 0))
                 .Select(c => new RaycastHit2D { collider = c }).ToArray();

        internal static void Step(float dt)
        {
            var colliders = All().ToList();
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (body.bodyType == RigidbodyType2D.Static) continue;
                if (body.bodyType == RigidbodyType2D.Dynamic)
                {
                    body.linearVelocity += gravity * body.gravityScale * dt;
                    body.linearVelocity *= 1f / (1f + dt * body.linearDamping);
                }
                var own = body.gameObject.components.OfType<Collider2D>().Where(c => c.enabled && !c.isTrigger).ToList();
                var solids = body.bodyType == RigidbodyType2D.Dynamic && own.Count > 0
                    ? colliders.Where(c => !c.isTrigger && c.attachedRigidbody != body && !own.Any(o => Overlap(o.bounds, c.bounds, -1e-4f))).ToList()
                    : new List<Collider2D>();
                Move(body, own, solids, new Vector3(body.linearVelocity.x * dt, 0), 0);
                Move(body, own, solids, new Vector3(0, body.linearVelocity.y * dt), 1);
            }
            Contact(colliders);
        }

        /// <summary>Moves the body along one axis, stopping flush against the first solid in the way.</summary>
        static void Move(Rigidbody2D body, List<Collider2D> own, List<Collider2D> solids, Vector3 delta, int axis)
        {
            float d = axis == 0 ? delta.x : delta.y;
            if (d == 0) return;
            bool blocked = false;
            foreach (var o in own)
            {
                var b = o.bounds;
                var moved = new Bounds(b.center + delta, b.size);
                foreach (var s in solids)
                {
                    var sb = s.bounds;
                    if (!Overlap(moved, sb, -1e-4f)) continue;
                    float limit = axis == 0
                        ? (d > 0 ? sb.min.x - b.max.x : sb.max.x - b.min.x)
                        : (d > 0 ? sb.min.y - b.max.y : sb.max.y - b.min.y);
                    if (System.Math.Abs(limit) < System.Math.Abs(d)) { d = limit; blocked = true; }
                }
            }
            body.transform.position += axis == 0 ? new Vector3(d, 0) : new Vector3(0, d);
            if (!blocked) return;
            var v = body.linearVelocity;
            if (axis == 0) v.x = 0; else v.y = 0;
            body.linearVelocity = v;
        }

        /// <summary>Sends enter and exit messages for each pair that touches where one side has a body.</summary>
        static void Contact(List<Collider2D> all)
        {
            // Unlike Unity, no Stay messages are sent for pairs that keep touching.
            var now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider2D a = all[i], b = all[j];
                    var ra = a.attachedRigidbody; var rb = b.attachedRigidbody;
                    if ((ra is null && rb is null) || (ra is not null && ra == rb)) continue;
                    if (Overlap(a.bounds, b.bounds, ContactOffset)) now[(a, b)] = a.isTrigger || b.isTrigger;
                }
            foreach (var (pair, trigger) in Contacts.ToArray())
                if (!now.TryGetValue(pair, out var t) || t != trigger) Send(pair, trigger, "Exit");
            foreach (var (pair, trigger) in now)
                if (!Contacts.TryGetValue(pair, out var t) || t != trigger) Send(pair, trigger, "Enter");
            Contacts.Clear();
            foreach (var p in now) Contacts[p.Key] = p.Value;
        }

        static void Send((Collider2D a, Collider2D b) pair, bool trigger, string phase)
        {
            var (a, b) = pair;
            foreach (var (self, other) in new[] { (a, b), (b, a) })
            {
                if (self.destroyed || !self.gameObject.activeInHierarchy) continue;
                if (trigger) Engine.SendToObject(self.gameObject, "OnTrigger" + phase + "2D", other);
                else Engine.SendToObject(self.gameObject, "OnCollision" + phase + "2D", new Collision2D { collider = other });
            }
        }
    }
}
