// Stand-in for part of the Unity engine: colliders, rigidbodies and the Physics queries, done
// plainly by geometry. Raycast and OverlapSphere test boxes, spheres and quads (a MeshCollider is
// the 1x1 quad of CreatePrimitive(Quad): local XY plane, facing -Z, hit from its front only).
// Each frame a non-kinematic Rigidbody falls with gravity and moves by its velocity; when one of
// its colliders starts to overlap another collider and either is a trigger, both objects get
// OnTriggerEnter once. There is no collision response: the host delivers OnCollisionEnter.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_Origin;
        Vector3 m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
        public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
        public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
    }

    public struct RaycastHit
    {
        internal Collider m_Collider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return m_Collider; } }
        public Transform transform { get { return m_Collider == null ? null : m_Collider.transform; } }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public bool Contains(Vector3 point)
        {
            Vector3 a = min, b = max;
            return point.x >= a.x && point.x <= b.x && point.y >= a.y && point.y <= b.y && point.z >= a.z && point.z <= b.z;
        }

        public bool Intersects(Bounds bounds)
        {
            Vector3 a = min, b = max, c = bounds.min, d = bounds.max;
            return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
        }
    }

    public class Collider : Component
    {
        internal bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_Parent)
                {
                    Rigidbody rb = t.m_GameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        // World shape: a box (center, rotation, half extents) or a sphere (Radius >= 0).
        internal virtual void Shape(out Vector3 center, out Quaternion rotation, out Vector3 half, out float radius)
        {
            center = transform.position;
            rotation = transform.rotation;
            half = Abs(transform.lossyScale) * 0.5f;
            radius = -1f;
        }

        internal static Vector3 Abs(Vector3 v) { return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z)); }

        public Bounds bounds
        {
            get
            {
                Vector3 c, h;
                Quaternion r;
                float radius;
                Shape(out c, out r, out h, out radius);
                if (radius >= 0f) return new Bounds(c, Vector3.one * radius * 2f);
                Vector3 e = Abs(r * new Vector3(h.x, 0f, 0f)) + Abs(r * new Vector3(0f, h.y, 0f)) + Abs(r * new Vector3(0f, 0f, h.z));
                return new Bounds(c, e * 2f);
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void Shape(out Vector3 c, out Quaternion rotation, out Vector3 half, out float radius)
        {
            c = transform.TransformPoint(center);
            rotation = transform.rotation;
            half = Abs(Vector3.Scale(size, transform.lossyScale)) * 0.5f;
            radius = -1f;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override void Shape(out Vector3 c, out Quaternion rotation, out Vector3 half, out float r)
        {
            Vector3 s = Abs(transform.lossyScale);
            c = transform.TransformPoint(center);
            rotation = transform.rotation;
            half = Vector3.zero;
            r = radius * Math.Max(s.x, Math.Max(s.y, s.z));
        }
    }

    public class MeshCollider : Collider
    {
        internal override void Shape(out Vector3 c, out Quaternion rotation, out Vector3 half, out float radius)
        {
            Vector3 s = Abs(transform.lossyScale);
            c = transform.position;
            rotation = transform.rotation;
            half = new Vector3(s.x * 0.5f, s.y * 0.5f, 0f);
            radius = -1f;
        }
    }

    /// <summary>
    /// Holds only velocity, gravity use and the kinematic flag, and Simulate moves the transform
    /// straight by velocity. Unity's Rigidbody also has mass, drag, angular velocity and
    /// constraints.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
    }

    /// <summary>
    /// Carries only the other collider. Unity's Collision also gives the contact points, relative
    /// velocity, impulse, rigidbody and the other game object.
    /// </summary>
    public class Collision
    {
        Collider m_Collider;

        internal Collision(Collider other) { m_Collider = other; }

        public Collider collider { get { return m_Collider; } }
    }

    /// <summary>
    /// Holds only bounciness. Unity's PhysicMaterial also has friction values and combine modes.
    /// </summary>
    public class PhysicMaterial : Object
    {
        public float bounciness { get; set; }

        public PhysicMaterial() { }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        struct Pair : IEquatable<Pair>
        {
            public Collider A;
            public Collider B;

            public bool Equals(Pair o) { return (ReferenceEquals(A, o.A) && ReferenceEquals(B, o.B)) || (ReferenceEquals(A, o.B) && ReferenceEquals(B, o.A)); }
            public override bool Equals(object o) { return o is Pair && Equals((Pair)o); }
            public override int GetHashCode() { return RuntimeHelpers.GetHashCode(A) ^ RuntimeHelpers.GetHashCode(B); }
        }

        static HashSet<Pair> s_Contacts = new HashSet<Pair>();

        internal static void ResetContacts() { s_Contacts = new HashSet<Pair>(); }

        static List<Collider> LiveColliders(int layerMask)
        {
            List<Collider> list = new List<Collider>();
            foreach (GameObject go in Runtime.LiveObjects())
            {
                if (!go.activeInHierarchy || ((1 << go.layer) & layerMask) == 0) continue;
                foreach (Component c in go.m_Components)
                {
                    Collider col = c as Collider;
                    if (col != null && col.m_Enabled && !col.m_Destroyed) list.Add(col);
                }
            }
            return list;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            bool any = false;
            float best = maxDistance;
            foreach (Collider col in LiveColliders(layerMask))
            {
                float d;
                Vector3 n;
                if (RayHit(ray, col, out d, out n) && d <= best)
                {
                    best = d;
                    any = true;
                    hitInfo.m_Collider = col;
                    hitInfo.distance = d;
                    hitInfo.point = ray.GetPoint(d);
                    hitInfo.normal = n;
                }
            }
            return any;
        }

        static bool RayHit(Ray ray, Collider col, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 c, h;
            Quaternion r;
            float radius;
            col.Shape(out c, out r, out h, out radius);
            if (radius >= 0f)
            {
                Vector3 oc = ray.origin - c;
                float b = Vector3.Dot(oc, ray.direction);
                float q = oc.sqrMagnitude - radius * radius;
                if (q <= 0f) return false;
                float disc = b * b - q;
                if (disc < 0f || b > 0f) return false;
                distance = -b - Mathf.Sqrt(disc);
                normal = (ray.GetPoint(distance) - c).normalized;
                return true;
            }
            Quaternion inv = Quaternion.Inverse(r);
            Vector3 o = inv * (ray.origin - c);
            Vector3 dir = inv * ray.direction;
            if (col is MeshCollider)
            {
                if (dir.z <= 1e-8f) return false;
                float t = -o.z / dir.z;
                if (t < 0f) return false;
                Vector3 p = o + dir * t;
                if (Math.Abs(p.x) > h.x || Math.Abs(p.y) > h.y) return false;
                distance = t;
                normal = r * new Vector3(0f, 0f, -1f);
                return true;
            }
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            int axis = 0;
            float sign = 1f;
            for (int i = 0; i < 3; i++)
            {
                float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
                float di = i == 0 ? dir.x : i == 1 ? dir.y : dir.z;
                float hi = i == 0 ? h.x : i == 1 ? h.y : h.z;
                if (Math.Abs(di) < 1e-8f)
                {
                    if (Math.Abs(oi) > hi) return false;
                    continue;
                }
                float t1 = (-hi - oi) / di, t2 = (hi - oi) / di;
                float s = -1f;
                if (t1 > t2)
                {
                    float tmp = t1; t1 = t2; t2 = tmp;
                    s = 1f;
                }
                if (t1 > tmin)
                {
                    tmin = t1;
                    axis = i;
                    sign = s;
                }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0f) return false;
            distance = tmin;
            normal = r * (axis == 0 ? new Vector3(sign, 0f, 0f) : axis == 1 ? new Vector3(0f, sign, 0f) : new Vector3(0f, 0f, sign));
            return true;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider col in LiveColliders(layerMask))
            {
                if (SphereOverlaps(position, radius, col)) found.Add(col);
            }
            return found.ToArray();
        }

        static bool SphereOverlaps(Vector3 p, float radius, Collider col)
        {
            Vector3 c, h;
            Quaternion r;
            float cr;
            col.Shape(out c, out r, out h, out cr);
            if (cr >= 0f) return (p - c).sqrMagnitude <= (radius + cr) * (radius + cr);
            Vector3 l = Quaternion.Inverse(r) * (p - c);
            Vector3 q = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
            return (l - q).sqrMagnitude <= radius * radius;
        }

        static bool Overlaps(Collider a, Collider b)
        {
            Vector3 ca, ha, cb, hb;
            Quaternion ra, rb;
            float sa, sb;
            a.Shape(out ca, out ra, out ha, out sa);
            b.Shape(out cb, out rb, out hb, out sb);
            if (sa >= 0f) return SphereOverlaps(ca, sa, b);
            if (sb >= 0f) return SphereOverlaps(cb, sb, a);
            // Two boxes, or a box and a quad, count as overlapping here as soon as their world
            // axis-aligned bounds meet, so rotated shapes can touch earlier than in Unity, which
            // tests the real shapes.
            return a.bounds.Intersects(b.bounds);
        }

        // One physics step: movement of the rigidbodies, then trigger entry.
        internal static void Simulate(float dt)
        {
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (GameObject go in Runtime.LiveObjects())
            {
                if (!go.activeInHierarchy) continue;
                Rigidbody rb = go.GetComponent<Rigidbody>();
                if (rb != null) bodies.Add(rb);
            }
            foreach (Rigidbody rb in bodies)
            {
                // Velocity is integrated once per rendered frame with the scaled frame time, not
                // in Unity's fixed physics steps, and colliding bodies are never pushed apart or
                // bounced.
                if (rb.isKinematic || dt == 0f) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
            }
            List<Collider> all = LiveColliders(AllLayers);
            HashSet<Pair> now = new HashSet<Pair>();
            List<Pair> entered = new List<Pair>();
            foreach (Rigidbody rb in bodies)
            {
                foreach (Collider a in all)
                {
                    if (a.attachedRigidbody != rb) continue;
                    foreach (Collider b in all)
                    {
                        if (b == a || b.attachedRigidbody == rb || (!a.isTrigger && !b.isTrigger)) continue;
                        Pair p = new Pair { A = a, B = b };
                        if (now.Contains(p) || !Overlaps(a, b)) continue;
                        now.Add(p);
                        if (!s_Contacts.Contains(p)) entered.Add(p);
                    }
                }
            }
            // The kept set serves only to find new overlaps: a pair that stops overlapping is
            // dropped without OnTriggerExit, and a lasting one gets no OnTriggerStay, while Unity
            // sends both.
            s_Contacts = now;
            foreach (Pair p in entered)
            {
                SendTrigger(p.A, p.B);
                SendTrigger(p.B, p.A);
            }
        }

        static void SendTrigger(Collider self, Collider other)
        {
            if (self.m_Destroyed || other.m_Destroyed) return;
            Runtime.SendToObject(self.gameObject, "OnTriggerEnter", other);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Runtime.SendToObject(rb.gameObject, "OnTriggerEnter", other);
        }
    }
}
