// Stand-in for the engine's physics (see README.md): plain 2D bodies, circle contacts and queries with
// no collision response, and the few 3D members that src/ calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public class Rigidbody2D : Component
    {
        RigidbodyType2D type;
        Vector2 v, force;

        public float angularVelocity;
        public float drag;

        public RigidbodyType2D bodyType
        {
            get => type;
            set
            {
                type = value;
                if (value == RigidbodyType2D.Static) { v = Vector2.zero; angularVelocity = 0; }
            }
        }

        public Vector2 velocity
        {
            get => v;
            set { if (type != RigidbodyType2D.Static) v = value; }
        }

        public void AddForce(Vector2 force) => this.force += force;

        public void AddRelativeForce(Vector2 relativeForce) => force += (Vector2)transform.TransformDirection(relativeForce);

        // One fixed step, with a mass of 1.
        internal void Step(float dt)
        {
            // No gravity and no angular drag are applied here, while Unity pulls Dynamic bodies
            // down by default and slows their spin with a default angular drag.
            if (type == RigidbodyType2D.Dynamic) v = (v + force * dt) * (1f / (1f + drag * dt));
            force = Vector2.zero;
            if (type == RigidbodyType2D.Static) return;
            transform.position += new Vector3(v.x, v.y) * dt;
            transform.rotation = Quaternion.AngleAxis(angularVelocity * dt, Vector3.forward) * transform.rotation;
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal virtual float Radius => 0;
        internal Vector2 Center => transform.position;
        internal float Scale => Mathf.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));

        internal bool HasBody
        {
            get
            {
                for (Transform t = transform; t is object; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is object) return true;
                return false;
            }
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float Radius => radius * Scale;
    }

    public class CapsuleCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(0.5f, 1);

        /// <summary>
        /// The capsule is treated as a circle whose radius is half its longer side, where Unity
        /// collides with the capsule's own shape.
        /// </summary>
        internal override float Radius => Mathf.Max(size.x, size.y) / 2 * Scale;
    }

    public class Collision2D
    {
        internal Collision2D(Collider2D other) { collider = other; }

        public Collider2D collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform => collider?.transform;

        public static implicit operator bool(RaycastHit2D hit) => hit.collider is object;
    }

    public static class Physics2D
    {
        static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static (Collider2D, Collider2D) Pair(Collider2D a, Collider2D b) => a.id < b.id ? (a, b) : (b, a);

        public static void IgnoreCollision(Collider2D collider1, Collider2D collider2, bool ignore = true)
        {
            if (ignore) ignored.Add(Pair(collider1, collider2));
            else ignored.Remove(Pair(collider1, collider2));
        }

        static List<T> Live<T>() where T : Component
        {
            var all = new List<T>();
            foreach (var g in Engine.objects)
                if (g.Live)
                    foreach (var c in g.components)
                        if (c is T t && !(t is Collider2D col && !col.enabled)) all.Add(t);
            return all;
        }

        static bool Overlap(Collider2D c, Vector2 point, float radius) => (c.Center - point).magnitude < c.Radius + radius;

        public static Collider2D OverlapCircle(Vector2 point, float radius) => Live<Collider2D>().Find(c => Overlap(c, point, radius));

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) => Live<Collider2D>().FindAll(c => Overlap(c, point, radius)).ToArray();

        // The nearest collider that the ray meets, leaving out one that holds the origin.
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            var hit = new RaycastHit2D();
            Vector2 d = direction.normalized;
            foreach (var c in Live<Collider2D>())
            {
                Vector2 m = origin - c.Center;
                float r = c.Radius, b = Vector2.Dot(m, d), disc = b * b - (m.sqrMagnitude - r * r);
                // Unity by default also reports a collider that holds the origin, as a hit at the
                // origin; here such a collider is skipped.
                if (m.sqrMagnitude <= r * r || disc < 0) continue;
                float t = -b - Mathf.Sqrt(disc);
                if (t < 0 || t > distance) continue;
                distance = t;
                hit = new RaycastHit2D { collider = c, point = origin + d * t };
            }
            return hit;
        }

        // One fixed step: bodies move, then each overlapping pair gets its contact messages.
        internal static void Step(float dt)
        {
            foreach (var body in Live<Rigidbody2D>()) body.Step(dt);
            var cols = Live<Collider2D>();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    if (a.gameObject == b.gameObject || !(a.HasBody || b.HasBody) || ignored.Contains(Pair(a, b))) continue;
                    if (Overlap(a, b.Center, b.Radius)) now.Add(Pair(a, b));
                }
            foreach (var (a, b) in now)
            {
                string phase = touching.Contains((a, b)) ? "Stay2D" : "Enter2D";
                if (a.isTrigger || b.isTrigger)
                {
                    Send(a.gameObject, "OnTrigger" + phase, b);
                    Send(b.gameObject, "OnTrigger" + phase, a);
                }
                else
                {
                    Send(a.gameObject, "OnCollision" + phase, new Collision2D(b));
                    Send(b.gameObject, "OnCollision" + phase, new Collision2D(a));
                }
            }
            // Only pairs with a trigger get an exit message here; colliding pairs that part send
            // no OnCollisionExit2D, which Unity would send.
            foreach (var (a, b) in touching)
                if (!now.Contains((a, b)) && (a.isTrigger || b.isTrigger) && a.gameObject.Live && b.gameObject.Live)
                {
                    Send(a.gameObject, "OnTriggerExit2D", b);
                    Send(b.gameObject, "OnTriggerExit2D", a);
                }
            touching = now;
        }

        static void Send(GameObject g, string message, object other)
        {
            foreach (var c in g.components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) Engine.Call(mb, message, other);
        }

        internal static void Reset()
        {
            ignored.Clear();
            touching.Clear();
        }
    }

    public enum ForceMode
    {
        VelocityChange
    }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7;
        public Vector3 angularVelocity;

        // Adds the torque in the body's own axes, then caps the spin at maxAngularVelocity.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity = angularVelocity + transform.TransformDirection(torque);
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }

    public class SphereCollider : Component
    {
        public float radius;
    }
}
