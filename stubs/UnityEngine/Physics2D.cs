// Stand-in of the Unity engine for running the game under .NET (not Unity's code):
// plain 2D physics: bodies moved by velocity (gravity and forces on non-kinematic ones),
// raycasts against PolygonCollider2D shapes (a ray that starts on an edge hits it at distance 0), layers.
// Triggers, plainly: an enabled trigger Collider2D is a point at its transform's position; when it comes
// inside another object's enabled PolygonCollider2D, its GameObject gets OnTriggerEnter2D(that collider),
// once until it has left that shape again. No collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force = 0, Impulse = 1 }

    public class Rigidbody2D : Component
    {
        internal Vector2 force;
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity += force / mass;
            else this.force += force;
        }
    }

    public class Collider2D : Behaviour
    {
        public float friction { get; set; } = 0.4f;
        public bool isTrigger { get; set; }
    }

    public class PolygonCollider2D : Collider2D
    {
        Vector2[] pts = new Vector2[0];
        public Vector2[] points { get => (Vector2[])pts.Clone(); set => pts = (Vector2[])(value ?? new Vector2[0]).Clone(); }
        internal Vector2[] WorldPoints() => pts.Select(p => (Vector2)transform.TransformPoint(p)).ToArray();
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
        public Vector2 point { get; set; }
        public Vector2 normal { get; set; }
        public float distance { get; set; }
    }

    public struct LayerMask
    {
        /// <summary>
        /// Layer names are a fixed table, whereas in Unity they come from the project's layer
        /// settings.
        /// </summary>
        static readonly string[] names = new string[32];
        static LayerMask()
        {
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast";
            names[4] = "Water"; names[5] = "UI"; names[8] = "Najazd"; names[9] = "Stok";
        }
        int mask;
        public int value { get => mask; set => mask = value; }
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int v) => new LayerMask { mask = v };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector2 gravity { get; set; } = new Vector2(0f, -9.81f);
        internal static HashSet<(Collider2D, PolygonCollider2D)> touching = new HashSet<(Collider2D, PolygonCollider2D)>();

        internal static void Simulate(float dt)
        {
            foreach (var g in EngineHost.Scene.Where(g => g.activeInHierarchy))
                foreach (var rb in g.comps.OfType<Rigidbody2D>().ToList())
                {
                    if (!rb.isKinematic) rb.velocity += (gravity * rb.gravityScale + rb.force / rb.mass) * dt;
                    rb.force = Vector2.zero;
                    rb.transform.position += (Vector3)(rb.velocity * dt);
                }
            Triggers();
        }

        static void Triggers()
        {
            var active = EngineHost.Scene.Where(g => g.activeInHierarchy).ToList();
            var shapes = active.SelectMany(g => g.comps.OfType<PolygonCollider2D>()).Where(pc => pc.enabled)
                .Select(pc => (shape: pc, points: pc.WorldPoints())).Where(s => s.points.Length >= 3).ToList();
            var now = new HashSet<(Collider2D, PolygonCollider2D)>();
            // No Rigidbody2D is needed on either object, whereas Unity sends trigger messages only
            // when at least one of the two has one.
            foreach (var trigger in active.SelectMany(g => g.comps.OfType<Collider2D>()).Where(c => c.enabled && c.isTrigger).ToList())
                foreach (var (shape, points) in shapes)
                    if (shape.go != trigger.go && Inside(trigger.transform.position, points)) now.Add((trigger, shape));
            // Only entering sends a message: no OnTriggerStay2D or OnTriggerExit2D, which Unity
            // also sends, and the object that owns the shape gets nothing.
            var entered = now.Where(pair => !touching.Contains(pair)).ToList();
            touching = now;
            foreach (var (trigger, shape) in entered)
                if (!trigger.destroyed && trigger.go.activeInHierarchy) EngineHost.SendMessage(trigger.go, "OnTriggerEnter2D", shape, true, false);
        }

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => Raycast(origin, direction, float.PositiveInfinity, DefaultRaycastLayers);
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance) => Raycast(origin, direction, distance, DefaultRaycastLayers);

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            var best = new RaycastHit2D { distance = float.PositiveInfinity };
            if (direction.sqrMagnitude < 1e-12f) return default;
            var d = direction.normalized;
            foreach (var g in EngineHost.Scene.Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0))
                foreach (var pc in g.comps.OfType<PolygonCollider2D>())
                {
                    if (!pc.enabled) continue;
                    var p = pc.WorldPoints();
                    if (p.Length < 2) continue;
                    if (p.Length >= 3 && Inside(origin, p))
                    {
                        if (best.distance > 0) best = new RaycastHit2D { collider = pc, point = origin, normal = -d, distance = 0 };
                        continue;
                    }
                    for (int i = 0; i < p.Length; i++)
                    {
                        Vector2 a = p[i], e = p[(i + 1) % p.Length] - a, w = a - origin;
                        float den = Cross(d, e);
                        if (Math.Abs(den) < 1e-12f) continue;
                        float t = Cross(w, e) / den, u = Cross(w, d) / den;
                        if (t < -1e-3f || t > distance || u < 0 || u > 1) continue;
                        t = Math.Max(t, 0); // a hit a hair behind the origin (rounding) is on the edge it starts on
                        if (t >= best.distance) continue;
                        var n = new Vector2(-e.y, e.x).normalized;
                        if (Vector2.Dot(n, d) > 0) n = -n;
                        best = new RaycastHit2D { collider = pc, point = origin + d * t, normal = n, distance = t };
                    }
                }
            return best.collider == null ? default : best;
        }

        static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;

        static bool Inside(Vector2 q, Vector2[] p)
        {
            bool inside = false;
            for (int i = 0, j = p.Length - 1; i < p.Length; j = i++)
                if ((p[i].y > q.y) != (p[j].y > q.y) && q.x < (p[j].x - p[i].x) * (q.y - p[i].y) / (p[j].y - p[i].y) + p[i].x)
                    inside = !inside;
            return inside;
        }
    }
}
