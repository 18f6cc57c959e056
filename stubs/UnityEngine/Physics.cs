// Stand-in for the Unity engine's 2D physics: Rigidbody2D integration each physics step, circle /
// box / polygon colliders tested by their bounds, trigger and collision messages, a simple push-apart
// response, and Physics2D.Raycast. Rigidbody (3D) only carries freezeRotation.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody : Component { public bool freezeRotation; }

    public class Rigidbody2D : Component
    {
        public float mass = 1f, drag, angularDrag = 0.05f, gravityScale;
        public bool isKinematic, fixedAngle;
        public Vector2 velocity;
        public float angularVelocity;
        internal Vector2 force;
        public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
        public float rotation
        {
            get { float z = transform.eulerAngles.z; return z > 180f ? z - 360f : z; }
            set { Vector3 e = transform.eulerAngles; transform.eulerAngles = new Vector3(e.x, e.y, value); }
        }
        public void AddForce(Vector2 f) { force += f; }
        public void AddForce(Vector2 f, ForceMode2D mode) { if (mode == ForceMode2D.Impulse) velocity += f / mass; else force += f; }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;
        public Rigidbody2D attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody2D>(); if (rb != null) return rb; } return null; }
        }
        /// <summary>World shape: a circle (radius > 0) or an axis-aligned box around the rotated outline.</summary>
        internal virtual void Shape(out Vector2 center, out float radius, out Vector2 min, out Vector2 max)
        {
            center = transform.TransformPoint(offset); radius = 0.5f; min = max = center;
        }
        internal void Bounds(IEnumerable<Vector2> local, out Vector2 center, out float radius, out Vector2 min, out Vector2 max)
        {
            var pts = local.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToList();
            if (pts.Count == 0) pts.Add(transform.position);
            min = new Vector2(pts.Min(p => p.x), pts.Min(p => p.y));
            max = new Vector2(pts.Max(p => p.x), pts.Max(p => p.y));
            center = (min + max) * 0.5f; radius = 0;
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override void Shape(out Vector2 center, out float r, out Vector2 min, out Vector2 max)
        {
            center = transform.TransformPoint(offset);
            Vector3 s = transform.lossyScale;
            r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            min = center - new Vector2(r, r); max = center + new Vector2(r, r);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        internal override void Shape(out Vector2 center, out float r, out Vector2 min, out Vector2 max)
        {
            Vector2 h = size * 0.5f;
            // Box and polygon colliders are tested only by the axis-aligned box around their
            // transformed corners, so a rotated box or a triangle overlaps and blocks rays over a
            // larger area than Unity, which tests the exact shape.
            Bounds(new[] { new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y), new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }, out center, out r, out min, out max);
        }
    }

    public class PolygonCollider2D : Collider2D
    {
        public Vector2[] points = { new Vector2(-0.5f, -0.5f), new Vector2(0.5f, -0.5f), new Vector2(0, 0.5f) };
        /// <summary>
        /// The index is ignored and the whole outline is replaced; in Unity, SetPath sets only the
        /// path at that index of a collider that can hold several paths.
        /// </summary>
        public void SetPath(int index, Vector2[] path) { if (path != null) points = (Vector2[])path.Clone(); }
        internal override void Shape(out Vector2 center, out float r, out Vector2 min, out Vector2 max) { Bounds(points, out center, out r, out min, out max); }
        internal override void AfterClone(Func<object, object> remap) { points = (Vector2[])points.Clone(); }
    }

    public class Collision2D
    {
        public Collider2D collider;
        public Rigidbody2D rigidbody;
        public Vector2 relativeVelocity;
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;
        public float distance;
        public Transform transform { get { return collider != null ? collider.transform : null; } }
        public Rigidbody2D rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
        public static implicit operator bool(RaycastHit2D h) { return h.collider != null; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = Vector2.zero;
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        static List<Collider2D> Colliders()
        {
            var res = new List<Collider2D>();
            foreach (GameObject g in Engine.Live())
                if (g.activeInHierarchy) res.AddRange(g.components.OfType<Collider2D>().Where(c => c.enabled && !c.destroyed));
            return res;
        }

        static bool Overlap(Collider2D a, Collider2D b, out Vector2 normal, out float depth)
        {
            a.Shape(out Vector2 ca, out float ra, out Vector2 mina, out Vector2 maxa);
            b.Shape(out Vector2 cb, out float rb, out Vector2 minb, out Vector2 maxb);
            normal = (cb - ca).normalized; depth = 0;
            if (normal.magnitude == 0) normal = new Vector2(0, 1);
            if (ra > 0 && rb > 0) { depth = ra + rb - (cb - ca).magnitude; return depth > 0; }
            if (ra > 0 || rb > 0)
            {
                bool aCircle = ra > 0;
                Vector2 c = aCircle ? ca : cb, mn = aCircle ? minb : mina, mx = aCircle ? maxb : maxa; float r = aCircle ? ra : rb;
                Vector2 q = new Vector2(Mathf.Clamp(c.x, mn.x, mx.x), Mathf.Clamp(c.y, mn.y, mx.y));
                float d = (c - q).magnitude;
                depth = r - d;
                if (d > 1e-4f) normal = aCircle ? (q - c).normalized : (c - q).normalized;
                return depth > 0;
            }
            float ox = Math.Min(maxa.x, maxb.x) - Math.Max(mina.x, minb.x), oy = Math.Min(maxa.y, maxb.y) - Math.Max(mina.y, minb.y);
            if (ox <= 0 || oy <= 0) return false;
            if (ox < oy) { depth = ox; normal = new Vector2(cb.x >= ca.x ? 1 : -1, 0); }
            else { depth = oy; normal = new Vector2(0, cb.y >= ca.y ? 1 : -1); }
            return true;
        }

        internal static void Step(float dt)
        {
            foreach (GameObject g in Engine.Live())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Rigidbody2D rb in g.components.OfType<Rigidbody2D>().ToList())
                {
                    if (!rb.isKinematic)
                    {
                    rb.velocity += (rb.force / rb.mass + gravity * rb.gravityScale) * dt;
                    rb.velocity *= 1f / (1f + rb.drag * dt);
                    rb.angularVelocity *= 1f / (1f + rb.angularDrag * dt);
                    }
                    rb.force = Vector2.zero;
                    rb.position += rb.velocity * dt;
                    if (!rb.fixedAngle) rb.rotation += rb.angularVelocity * dt;
                }
            }
            var cols = Colliders();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var events = new List<Action>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count; j++)
                {
                    Collider2D a = cols[i], b = cols[j];
                    Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
                    if ((ra == null && rb == null) || (ra != null && ra == rb)) continue;
                    if (!Overlap(a, b, out Vector2 n, out float depth)) continue;
                    var key = (a, b);
                    now.Add(key);
                    bool isNew = !touching.Contains(key);
                    if (a.isTrigger || b.isTrigger)
                    {
                        string m = isNew ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                        events.Add(() => { Messages.Send(a.gameObject, m, b); Messages.Send(b.gameObject, m, a); });
                        continue;
                    }
                    bool da = ra != null && !ra.isKinematic, db = rb != null && !rb.isKinematic;
                    Vector2 rel = (rb != null ? rb.velocity : Vector2.zero) - (ra != null ? ra.velocity : Vector2.zero);
                    if (da || db)
                    {
                        float wa = da ? (db ? rb.mass / (ra.mass + rb.mass) : 1f) : 0f, wb = db ? 1f - wa : 0f;
                        if (da) ra.position -= n * (depth * wa);
                        if (db) rb.position += n * (depth * wb);
                        float vn = Vector2.Dot(rel, n);
                        // The bounce uses a fixed restitution of 0.3 and applies no friction,
                        // while Unity takes bounciness and friction from the physics material,
                        // whose defaults are 0 and 0.4.
                        if (vn < 0)
                        {
                            float ma = da ? ra.mass : float.PositiveInfinity, mb = db ? rb.mass : float.PositiveInfinity;
                            float jimp = -(1f + 0.3f) * vn / ((da ? 1f / ma : 0) + (db ? 1f / mb : 0));
                            if (da) ra.velocity -= n * (jimp / ma);
                            if (db) rb.velocity += n * (jimp / mb);
                        }
                    }
                    // Only the first overlapping step sends OnCollisionEnter2D, and no
                    // OnCollisionStay2D is ever sent, unlike Unity, which sends Stay on each
                    // physics step while the contact lasts.
                    if (isNew)
                        events.Add(() =>
                        {
                            Messages.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b, rigidbody = rb, relativeVelocity = rel });
                            Messages.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a, rigidbody = ra, relativeVelocity = -rel });
                        });
                }
            foreach (var key in touching)
                if (!now.Contains(key) && !key.Item1.destroyed && !key.Item2.destroyed)
                {
                    Collider2D a = key.Item1, b = key.Item2;
                    // OnCollisionExit2D gets the other Collider2D as its argument here, while
                    // Unity passes a Collision2D, so a handler declared with a Collision2D
                    // parameter may not match this call.
                    string m = a.isTrigger || b.isTrigger ? "OnTriggerExit2D" : "OnCollisionExit2D";
                    events.Add(() => { Messages.Send(a.gameObject, m, b); Messages.Send(b.gameObject, m, a); });
                }
            touching = now;
            foreach (Action e in events) e();
        }

        /// <summary>The first solid collider along the ray; triggers and colliders holding the origin are passed through.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, float.PositiveInfinity); }
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
        {
            Vector2 d = direction.normalized;
            RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
            if (d.magnitude == 0) return new RaycastHit2D();
            foreach (Collider2D c in Colliders())
            {
                // Triggers and colliders that hold the origin are always skipped, with no layer
                // mask, while Unity by default hits triggers and reports a collider around the
                // origin at distance 0. The hit carries no normal or fraction.
                if (c.isTrigger) continue;
                c.Shape(out Vector2 ctr, out float r, out Vector2 mn, out Vector2 mx);
                float t;
                if (r > 0)
                {
                    Vector2 o = origin - ctr;
                    float bq = Vector2.Dot(o, d), cq = Vector2.Dot(o, o) - r * r;
                    if (cq <= 0) continue;
                    float disc = bq * bq - cq;
                    if (disc < 0) continue;
                    t = -bq - (float)Math.Sqrt(disc);
                }
                else
                {
                    if (origin.x >= mn.x && origin.x <= mx.x && origin.y >= mn.y && origin.y <= mx.y) continue;
                    float t0 = 0, t1 = float.PositiveInfinity;
                    bool miss = false;
                    for (int k = 0; k < 2 && !miss; k++)
                    {
                        float o = k == 0 ? origin.x : origin.y, dd = k == 0 ? d.x : d.y, lo = k == 0 ? mn.x : mn.y, hi = k == 0 ? mx.x : mx.y;
                        if (Math.Abs(dd) < 1e-8f) { if (o < lo || o > hi) miss = true; continue; }
                        float a1 = (lo - o) / dd, a2 = (hi - o) / dd;
                        t0 = Math.Max(t0, Math.Min(a1, a2)); t1 = Math.Min(t1, Math.Max(a1, a2));
                        if (t0 > t1) miss = true;
                    }
                    if (miss) continue;
                    t = t0;
                }
                if (t >= 0 && t <= distance && t < best.distance) best = new RaycastHit2D { collider = c, distance = t, point = origin + d * t };
            }
            return best.collider != null ? best : new RaycastHit2D();
        }
    }
}
