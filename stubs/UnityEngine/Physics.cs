// Stand-in for Unity's 2D physics: boxes only, rotation ignored. Written from how the game's
// scripts use it (velocity, gravity, pushing out of solid ground and walls, triggers, raycasts).
// Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public struct LayerMask
    {
        internal static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        internal static string[] names = BuiltIn();

        public int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = Array.IndexOf(names, name);
                if (layer >= 0 && name != "") mask |= 1 << layer;
            }
            return mask;
        }

        static string[] BuiltIn()
        {
            var all = new string[32];
            builtIn.CopyTo(all, 0);
            return all;
        }

        internal static void Reset() => names = BuiltIn();
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public float distance { get; internal set; }

        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;

        public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }

        /// <summary>Mass is 1: an impulse adds the force to the velocity.</summary>
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += mode == ForceMode2D.Impulse ? force : force * World.FrameTime;
    }

    public class Collider2D : Behaviour
    {
        static int count;
        internal readonly int id = ++count;

        public bool isTrigger;
        public Vector2 offset;

        internal virtual Vector2 Size => Vector2.zero;
        internal Vector2 Center => (Vector2)transform.position + offset;
        internal Vector2 Half => new Vector2(Math.Abs(Size.x) / 2, Math.Abs(Size.y) / 2);

        /// <summary>The Rigidbody2D on this object or the nearest parent, or null.</summary>
        internal Rigidbody2D Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                return null;
            }
        }

        /// <summary>How deep two boxes overlap on each axis; both positive when they overlap.</summary>
        internal Vector2 Overlap(Collider2D other) => new Vector2(
            Half.x + other.Half.x - Math.Abs(Center.x - other.Center.x),
            Half.y + other.Half.y - Math.Abs(Center.y - other.Center.y));
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override Vector2 Size => size;
    }

    public class Collision2D
    {
        public Collider2D collider { get; }

        internal Collision2D(Collider2D other) { collider = other; }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders() => World.Live().Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        /// <summary>The nearest enabled collider on a masked layer within the distance.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D();
            float length = MathF.Sqrt(direction.x * direction.x + direction.y * direction.y);
            if (length == 0) return best;
            Vector2 d = direction * (1 / length);
            foreach (Collider2D c in Colliders())
            {
                if ((layerMask >> c.gameObject.layer & 1) == 0) continue;
                float near = 0, far = distance;
                bool miss = false;
                for (int axis = 0; axis < 2 && !miss; axis++)
                {
                    float o = axis == 0 ? origin.x : origin.y, dir = axis == 0 ? d.x : d.y;
                    float min = (axis == 0 ? c.Center.x - c.Half.x : c.Center.y - c.Half.y);
                    float max = (axis == 0 ? c.Center.x + c.Half.x : c.Center.y + c.Half.y);
                    if (Math.Abs(dir) < 1e-9f)
                    {
                        miss = o < min || o > max;
                        continue;
                    }
                    float t1 = (min - o) / dir, t2 = (max - o) / dir;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (!miss && (best.collider == null || near < best.distance))
                    best = new RaycastHit2D { collider = c, distance = near };
            }
            return best;
        }

        /// <summary>
        /// One step: bodies move, are pushed out of solid colliders that have no body, and gain
        /// gravity; then contacts and trigger pairs get their messages.
        /// </summary>
        internal static void Step(float dt)
        {
            List<Collider2D> colliders = Colliders();
            // Only colliders with no body are solid. Two bodies never push each other apart here,
            // while Unity's dynamic bodies collide with one another.
            List<Collider2D> solid = colliders.Where(c => !c.isTrigger && c.Body == null).ToList();
            var contacts = new List<(Collider2D, Collider2D)>();
            foreach (Rigidbody2D body in World.Live().Where(o => o.activeInHierarchy)
                .Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                body.transform.position += (Vector3)(body.velocity * dt);
                foreach (Collider2D own in body.gameObject.components.OfType<Collider2D>().Where(c => c.enabled && !c.isTrigger))
                    foreach (Collider2D wall in solid)
                    {
                        Vector2 depth = own.Overlap(wall);
                        if (depth.x <= 0 || depth.y <= 0) continue;
                        if (depth.x < depth.y)
                        {
                            float side = own.Center.x < wall.Center.x ? -1 : 1;
                            body.transform.position += new Vector3(side * depth.x, 0);
                            if (body.velocity.x * side < 0) body.velocity.x = 0;
                        }
                        else
                        {
                            float side = own.Center.y < wall.Center.y ? -1 : 1;
                            body.transform.position += new Vector3(0, side * depth.y);
                            if (body.velocity.y * side < 0) body.velocity.y = 0;
                        }
                        contacts.Add((own, wall));
                    }
                body.velocity.y -= 9.81f * body.gravityScale * dt;
            }
            // Only OnCollisionStay2D is sent, to both objects, on every step that they overlap.
            // There is no OnCollisionEnter2D or OnCollisionExit2D as in Unity, and no message at
            // all between two bodies.
            foreach ((Collider2D a, Collider2D b) in contacts)
            {
                World.Send(a.gameObject, "OnCollisionStay2D", new Collision2D(b));
                World.Send(b.gameObject, "OnCollisionStay2D", new Collision2D(a));
            }

            var now = new HashSet<(Collider2D, Collider2D)>();
            foreach (Collider2D a in colliders)
                foreach (Collider2D b in colliders)
                {
                    // Each pair is checked once, ordered by id, and only when at least one of the
                    // two is a trigger. Pairs whose colliders share the same body, or that have no
                    // body at all, are skipped as in Unity.
                    if (a.id >= b.id || !a.isTrigger && !b.isTrigger) continue;
                    Rigidbody2D bodyA = a.Body, bodyB = b.Body;
                    if (bodyA == null && bodyB == null || bodyA == bodyB) continue;
                    Vector2 depth = a.Overlap(b);
                    if (depth.x > 0 && depth.y > 0) now.Add((a, b));
                }
            HashSet<(Collider2D, Collider2D)> before = touching;
            touching = now;
            foreach ((Collider2D a, Collider2D b) pair in now)
                Trigger(pair, before.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
            foreach ((Collider2D a, Collider2D b) pair in before)
                if (!now.Contains(pair)) Trigger(pair, "OnTriggerExit2D");
        }

        static void Trigger((Collider2D a, Collider2D b) pair, string message)
        {
            if (!pair.a.destroyed) World.Send(pair.a.gameObject, message, pair.b);
            if (!pair.b.destroyed) World.Send(pair.b.gameObject, message, pair.a);
        }

        internal static void Reset() => touching.Clear();
    }
}
