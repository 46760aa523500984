// Stand-in for the Unity engine's physics (Rigidbody, Collider, BoxCollider, Collision, Physics): a
// plain step with no gravity. Rigidbodies move by their velocity and drag slows them; overlapping
// world bounds give OnTriggerStay (either is a trigger) or OnCollisionEnter (when contact begins), and
// a moving body is pushed out of a static collider.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Every collider is treated as its world axis-aligned bounds, both for overlaps and for
    /// Raycast, so a rotated box reaches further here than its true shape does in Unity.
    /// </summary>
    public class Rigidbody : Component
    {
        Vector3 _velocity;
        internal Vector3 force;
        bool _sleeping;

        public float drag;
        public float mass = 1f;
        public bool isKinematic;

        public Vector3 velocity
        {
            get { return _velocity; }
            set { _velocity = value; _sleeping = false; }
        }

        public void AddForce(Vector3 f)
        {
            force += f;
            _sleeping = false;
        }

        public void Sleep()
        {
            _velocity = Vector3.zero;
            _sleeping = true;
        }


        internal void Step(float dt)
        {
            if (isKinematic || _sleeping)
            {
                force = Vector3.zero;
                return;
            }
            Vector3 v = _velocity + force / mass * dt;
            force = Vector3.zero;
            _velocity = v * Mathf.Clamp01(1f - drag * dt);
            transform.position += _velocity * dt;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The world axis-aligned box around the eight corners.</summary>
        public override Bounds bounds
        {
            get
            {
                Bounds b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                Vector3 e = size * 0.5f;
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -e.x : e.x, (i & 2) == 0 ? -e.y : e.y, (i & 4) == 0 ? -e.z : e.z);
                    b.Encapsulate(transform.TransformPoint(center + corner));
                }
                return b;
            }
        }
    }

    public class Collision
    {
        internal Collision(Collider collider, Vector3 relativeVelocity)
        {
            this.collider = collider;
            this.relativeVelocity = relativeVelocity;
        }

        public Collider collider { get; private set; }
        public Vector3 relativeVelocity { get; private set; }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        const float ContactSlop = 0.001f;
        static HashSet<(Collider, Collider)> _contacts = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (Collider c in ActiveColliders())
            {
                float distance;
                if (c.bounds.IntersectRay(ray, out distance) && distance <= maxDistance && (!hit || distance < hitInfo.distance))
                {
                    hit = true;
                    // Only point and distance are filled in. Unity's RaycastHit also gives the
                    // collider, transform and normal, which stay empty here.
                    hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance };
                }
            }
            return hit;
        }

        internal static void Reset() { _contacts.Clear(); }

        static List<Collider> ActiveColliders()
        {
            var list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled)
                    list.Add(c);
            return list;
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
                rb.Step(dt);

            List<Collider> colliders = ActiveColliders();
            var bodies = new Rigidbody[colliders.Count];
            for (int i = 0; i < colliders.Count; i++)
                bodies[i] = colliders[i].attachedRigidbody;

            var contacts = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    // Unity reports nothing between two static colliders or within one body.
                    if ((ra == null && rb == null) || (ra != null && ra == rb))
                        continue;
                    if (!a.enabled || !b.enabled || a.destroyed || b.destroyed)
                        continue;
                    Bounds ba = a.bounds, bb = b.bounds;
                    ba.extents += Vector3.one * ContactSlop;
                    if (!ba.Intersects(bb))
                        continue;
                    // Triggers get only OnTriggerStay, once for each step they overlap. Unity also
                    // sends OnTriggerEnter and OnTriggerExit, and this stub sends neither of
                    // those, nor OnCollisionStay or OnCollisionExit for solid contacts.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Notify(a, ra, "OnTriggerStay", b);
                        Notify(b, rb, "OnTriggerStay", a);
                        continue;
                    }
                    // A solid pair where neither body is dynamic, such as kinematic against static
                    // or two kinematic bodies, still gets OnCollisionEnter here. Unity sends
                    // collision messages only when one side has a non-kinematic Rigidbody.
                    contacts.Add((a, b));
                    Vector3 relative = (ra != null ? ra.velocity : Vector3.zero) - (rb != null ? rb.velocity : Vector3.zero);
                    PushApart(ra, a.bounds, rb, bb);
                    if (!_contacts.Contains((a, b)))
                    {
                        Notify(a, ra, "OnCollisionEnter", new Collision(b, relative));
                        Notify(b, rb, "OnCollisionEnter", new Collision(a, relative));
                    }
                }
            }
            _contacts = contacts;
        }

        static bool IsDynamic(Rigidbody rb) { return rb != null && !rb.isKinematic; }

        /// <summary>A moving body against a static one is pushed out along the axis of least overlap.</summary>
        static void PushApart(Rigidbody ra, Bounds a, Rigidbody rb, Bounds b)
        {
            // Two dynamic bodies return here and pass through each other, unlike in Unity, which
            // separates them too; only dynamic against kinematic or static is resolved.
            if (IsDynamic(ra) == IsDynamic(rb))
                return;
            Rigidbody body = IsDynamic(ra) ? ra : rb;
            Bounds moving = body == ra ? a : b, fixedOne = body == ra ? b : a;
            Vector3 overlap = new Vector3(
                Mathf.Min(moving.max.x, fixedOne.max.x) - Mathf.Max(moving.min.x, fixedOne.min.x),
                Mathf.Min(moving.max.y, fixedOne.max.y) - Mathf.Max(moving.min.y, fixedOne.min.y),
                Mathf.Min(moving.max.z, fixedOne.max.z) - Mathf.Max(moving.min.z, fixedOne.min.z));
            Vector3 push, axis;
            if (overlap.y <= overlap.x && overlap.y <= overlap.z)
            {
                axis = Vector3.up;
                push = axis * overlap.y;
            }
            else if (overlap.x <= overlap.z)
            {
                axis = Vector3.right;
                push = axis * overlap.x;
            }
            else
            {
                axis = Vector3.forward;
                push = axis * overlap.z;
            }
            if (Vector3.Dot(moving.center - fixedOne.center, axis) < 0)
            {
                push = -push;
                axis = -axis;
            }
            if (push.magnitude > 0)
                body.transform.position += push;
            float into = Vector3.Dot(body.velocity, axis);
            if (into < 0)
                body.velocity -= axis * into;
        }

        static void Notify(Collider collider, Rigidbody body, string message, object argument)
        {
            collider.gameObject.SendMessage(message, argument);
            if (body != null && body.gameObject != collider.gameObject)
                body.gameObject.SendMessage(message, argument);
        }
    }
}
