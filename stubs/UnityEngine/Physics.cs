// Stand-in for the Unity engine: 2D physics. Bodies move under gravity and forces each fixed
// step; box colliders that touch send trigger or collision messages, once a step for each pair of
// shapes (a body's child colliders count for the body); a body is stopped by a collider that has
// no body (no bounce).
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>
        /// Fixed at (0, -9.81, 0) with no setter in this stub, unlike Unity, where Physics.gravity
        /// can be set.
        /// </summary>
        public static Vector3 gravity => new Vector3(0, -9.81f, 0);
    }

    public class Rigidbody2D : Component
    {
        public float mass = 1, drag, angularDrag = 0.05f, gravityScale = 1, angularVelocity;
        public Vector2 velocity;
        public bool isKinematic;
        Vector2 force;
        float torque;

        public float rotation
        {
            get => transform.eulerAngles.z;
            set => transform.eulerAngles = new Vector3(0, 0, value);
        }

        public void AddForce(Vector2 f) => force += f;
        public void AddTorque(float t) => torque += t;

        internal void Step(float dt)
        {
            if (!isKinematic)
            {
                float m = mass < 0.0001f ? 0.0001f : mass; // the engine keeps a body's mass at 0.0001 or more
                velocity += (Physics2D.gravity * gravityScale + force / m) * dt;
                velocity *= 1 / (1 + drag * dt);
                angularVelocity += torque / m * dt;
                angularVelocity *= 1 / (1 + angularDrag * dt);
                transform.position += (Vector3)(velocity * dt);
                if (angularVelocity != 0) rotation += angularVelocity * dt;
            }
            force = Vector2.zero;
            torque = 0;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>The box's size before the object's scale, set by the host.</summary>
        public Vector2 size = new Vector2(1, 1);

        internal Rigidbody2D body;

        /// <summary>
        /// The box is axis-aligned, sized by size and lossyScale, so rotation is ignored in this
        /// stub, unlike a Unity BoxCollider2D, which turns with its transform.
        /// </summary>
        internal Vector2 Half
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return new Vector2(Mathf.Abs(size.x * s.x) / 2, Mathf.Abs(size.y * s.y) / 2);
            }
        }
    }

    public class Collision2D
    {
        public GameObject gameObject { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Fixed with no setter in this stub, unlike Unity, where Physics2D.gravity can be changed
        /// while running.
        /// </summary>
        public static Vector2 gravity => new Vector2(0, -9.81f);
        // Touching pairs of shapes: a body with all its colliders is one shape, a collider without a body another.
        internal static readonly HashSet<(Object, Object)> contacts = new HashSet<(Object, Object)>();

        static (Object, Object) Pair(Collider2D a, Collider2D b)
        {
            Object x = a.body != null ? a.body : a, y = b.body != null ? b.body : b;
            return RuntimeHelpers.GetHashCode(x) < RuntimeHelpers.GetHashCode(y) ? (x, y) : (y, x);
        }

        static Rigidbody2D BodyOf(Transform t)
        {
            for (; t != null; t = t.parent)
                if (t.GetComponent<Rigidbody2D>() is Rigidbody2D b) return b;
            return null;
        }

        internal static void Step()
        {
            foreach (var b in EngineHost.Live<Rigidbody2D>())
                b.Step(Time.fixedDeltaTime);
            var colliders = EngineHost.Live<Collider2D>();
            foreach (var c in colliders) c.body = BodyOf(c.transform);
            var touching = new HashSet<(Object, Object)>();
            for (int i = 0; i < colliders.Length; i++)
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.body == b.body || !Overlap(a, b, out Vector2 push)) continue;
                    var pair = Pair(a, b);
                    if (!touching.Add(pair)) continue;
                    bool entered = !contacts.Contains(pair);
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = entered ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                        a.gameObject.SendMessage(message, b);
                        b.gameObject.SendMessage(message, a);
                        continue;
                    }
                    // For collisions only Enter is sent, and no Exit message follows for any pair,
                    // unlike Unity, which also sends OnCollisionStay2D and the Exit messages.
                    if (entered)
                    {
                        a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = (b.body != null ? b.body.gameObject : b.gameObject) });
                        b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = (a.body != null ? a.body.gameObject : a.gameObject) });
                    }
                    if (b.body == null) Stop(a.body, push);
                    if (a.body == null) Stop(b.body, push * -1);
                }
            contacts.Clear();
            contacts.UnionWith(touching);
        }

        // The shortest move that takes a out of b.
        static bool Overlap(Collider2D a, Collider2D b, out Vector2 push)
        {
            Vector2 d = (Vector2)(a.transform.position - b.transform.position), ha = a.Half, hb = b.Half;
            float ox = ha.x + hb.x - Mathf.Abs(d.x), oy = ha.y + hb.y - Mathf.Abs(d.y);
            push = ox < oy ? new Vector2(d.x < 0 ? -ox : ox, 0) : new Vector2(0, d.y < 0 ? -oy : oy);
            return ox > 0 && oy > 0;
        }

        static void Stop(Rigidbody2D body, Vector2 push)
        {
            if (body == null || body.isKinematic) return;
            body.transform.position += (Vector3)push;
            if (push.x != 0 && body.velocity.x * push.x < 0) body.velocity.x = 0;
            if (push.y != 0 && body.velocity.y * push.y < 0) body.velocity.y = 0;
        }
    }
}
