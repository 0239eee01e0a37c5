// Stand-in for Unity's physics and cameras: colliders as axis-aligned boxes, raycasts, the
// CharacterController's move with its hits, trigger enter/exit, and a plain perspective camera.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags] public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public struct Bounds
    {
        public Vector3 min, max;
        public Bounds(Vector3 center, Vector3 size) { min = center - size * 0.5f; max = center + size * 0.5f; }
        public Vector3 center { get { return (min + max) * 0.5f; } }
        public Vector3 size { get { return max - min; } }
        public Vector3 extents { get { return size * 0.5f; } }
        public bool Contains(Vector3 p)
        {
            return p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;
        }
        public bool Intersects(Bounds b)
        {
            // Boxes must overlap by more than this margin on every axis, so boxes that only touch
            // do not intersect here; Unity's Bounds.Intersects counts touching boxes as
            // intersecting.
            const float e = 1e-4f;
            return min.x < b.max.x - e && max.x > b.min.x + e && min.y < b.max.y - e && max.y > b.min.y + e
                && min.z < b.max.z - e && max.z > b.min.z + e;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        protected virtual Vector3 LocalSize { get { return Vector3.one; } }
        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }

        // The box around the collider's eight corners in the world.
        public Bounds bounds
        {
            get
            {
                var h = LocalSize * 0.5f;
                var t = transform;
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
                for (int i = 0; i < 8; i++)
                {
                    var p = t.TransformPoint(center + new Vector3((i & 1) == 0 ? -h.x : h.x, (i & 2) == 0 ? -h.y : h.y, (i & 4) == 0 ? -h.z : h.z));
                    min = Vector3.Min(min, p);
                    max = Vector3.Max(max, p);
                }
                return new Bounds { min = min, max = max };
            }
        }
        internal bool Live { get { return enabled && !destroyed && gameObject.activeInHierarchy; } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        protected override Vector3 LocalSize { get { return size; } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// The sphere is treated as a cube whose side is the diameter, so a radius of 0.5 gives a 1
        /// by 1 by 1 box; Unity collides against the real sphere.
        /// </summary>
        protected override Vector3 LocalSize { get { return Vector3.one * radius * 2; } }
    }

    /// <summary>
    /// This stub holds no mesh, so it keeps the base unit box around center; Unity's MeshCollider
    /// collides with its mesh.
    /// </summary>
    public class MeshCollider : Collider { }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public Vector3 velocity;
        public float mass = 1;
    }

    public class ConstantForce : Component
    {
        public Vector3 force, relativeForce;
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
        public Rigidbody rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
    }

    public class ControllerColliderHit
    {
        public CharacterController controller;
        public Collider collider;
        public Vector3 point, normal, moveDirection;
        public float moveLength;
        public Transform transform { get { return collider.transform; } }
        public GameObject gameObject { get { return collider.gameObject; } }
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// slopeLimit and stepOffset are never read in this stub, and the controller is a box
        /// rather than Unity's capsule, so it does not climb steps or slopes the way Unity's
        /// controller does.
        /// </summary>
        public float height = 2, radius = 0.5f, slopeLimit = 45, stepOffset = 0.3f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        public CollisionFlags collisionFlags { get; private set; }
        protected override Vector3 LocalSize { get { return new Vector3(radius * 2, height, radius * 2); } }

        // Moves axis by axis (y, then x, then z), stopping at the solid boxes met on the way.
        public CollisionFlags Move(Vector3 motion)
        {
            var t = transform;
            var start = t.position;
            var solids = Physics.Colliders().Where(c => !c.isTrigger && c != this && !c.transform.IsChildOf(t)).ToList();
            var flags = CollisionFlags.None;
            var touched = new List<KeyValuePair<Collider, Vector3>>();
            foreach (int axis in new[] { 1, 0, 2 })
            {
                float d = motion[axis];
                if (d == 0) continue;
                var before = bounds;
                var p = t.position; p[axis] += d; t.position = p;
                var after = bounds;
                float allowed = d;
                foreach (var c in solids)
                {
                    var b = c.bounds;
                    if (!after.Intersects(b) || before.Intersects(b)) continue;
                    float a = d > 0 ? b.min[axis] - before.max[axis] : b.max[axis] - before.min[axis];
                    if (Math.Abs(a) < Math.Abs(allowed)) allowed = a;
                    var point = before.center; point[axis] = d > 0 ? b.min[axis] : b.max[axis];
                    touched.Add(new KeyValuePair<Collider, Vector3>(c, point));
                }
                if (allowed != d)
                {
                    p = t.position; p[axis] += allowed - d; t.position = p;
                    flags |= axis != 1 ? CollisionFlags.Sides : d < 0 ? CollisionFlags.Below : CollisionFlags.Above;
                }
            }
            velocity = Time.deltaTime > 0 ? (t.position - start) / Time.deltaTime : Vector3.zero;
            collisionFlags = flags;
            isGrounded = (flags & CollisionFlags.Below) != 0;
            // The hits sent here leave normal at zero, while Unity fills in the surface normal of
            // what was hit.
            foreach (var hit in touched)
                SendMessage("OnControllerColliderHit", new ControllerColliderHit
                {
                    controller = this, collider = hit.Key, point = hit.Value, moveDirection = motion.normalized, moveLength = motion.magnitude
                }, SendMessageOptions.DontRequireReceiver);
            return flags;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> Colliders()
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.Live);
        }

        /// <summary>
        /// These overloads pass -1, so colliders on every layer can be hit, while Unity's defaults
        /// use DefaultRaycastLayers, which leaves out the Ignore Raycast layer.
        /// </summary>
        public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(origin, direction, out h, float.PositiveInfinity, -1); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, -1); }
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { RaycastHit h; return Raycast(origin, direction, out h, maxDistance, layerMask); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) { return Raycast(origin, direction, out hit, float.PositiveInfinity, -1); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast(origin, direction, out hit, maxDistance, -1); }
        public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray.origin, ray.direction, out h, float.PositiveInfinity, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray.origin, ray.direction, out hit, maxDistance, -1); }
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) { return Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask); }

        // The nearest solid box the ray enters within maxDistance; boxes it starts inside are passed over.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit { distance = float.PositiveInfinity };
            var dir = direction.normalized;
            foreach (var c in Colliders())
            {
                // Triggers are always skipped here; Unity's raycasts hit triggers unless
                // queriesHitTriggers is turned off or the query asks otherwise.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var b = c.bounds;
                if (b.Contains(origin)) continue;
                float near = 0, far = maxDistance;
                int entryAxis = -1;
                bool miss = false;
                for (int a = 0; a < 3 && !miss; a++)
                {
                    if (Math.Abs(dir[a]) < 1e-8f) { miss = origin[a] < b.min[a] || origin[a] > b.max[a]; continue; }
                    float t1 = (b.min[a] - origin[a]) / dir[a], t2 = (b.max[a] - origin[a]) / dir[a];
                    if (t1 > t2) { var s = t1; t1 = t2; t2 = s; }
                    if (t1 > near) { near = t1; entryAxis = a; }
                    far = Math.Min(far, t2);
                    miss = near > far || far <= 0;
                }
                if (miss || near >= hit.distance) continue;
                var n = Vector3.zero;
                if (entryAxis >= 0) n[entryAxis] = dir[entryAxis] > 0 ? -1 : 1;
                hit = new RaycastHit { distance = near, point = origin + dir * near, normal = n, collider = c };
            }
            return hit.collider != null;
        }

        // Colliders of a hierarchy holding a CharacterController or Rigidbody against all others, one of them a trigger.
        internal static void CheckTriggers()
        {
            var all = Colliders().ToList();
            var boxes = all.ToDictionary(c => c, c => c.bounds);
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in all)
            {
                var body = Body(a);
                if (body == null) continue;
                foreach (var b in all)
                {
                    if (a == b || !(a.isTrigger || b.isTrigger) || b.transform.IsChildOf(body)) continue;
                    if (!boxes[a].Intersects(boxes[b])) continue;
                    if (Body(b) != null && now.Contains((b, a))) continue;
                    now.Add((a, b));
                }
            }
            foreach (var p in now.Where(p => !touching.Contains(p) && !touching.Contains((p.Item2, p.Item1))).ToList())
                Notify(p, "OnTriggerEnter");
            foreach (var p in touching.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))).ToList())
                if (p.Item1.Live && p.Item2.Live) Notify(p, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static Transform Body(Collider c)
        {
            for (var t = c.transform; t != null; t = t.parent)
                if (t.GetComponent<CharacterController>() != null || t.GetComponent<Rigidbody>() != null) return t;
            return null;
        }

        static void Notify((Collider, Collider) p, string message)
        {
            if (p.Item1.Live && p.Item2.Live) p.Item1.gameObject.SendMessage(message, p.Item2, SendMessageOptions.DontRequireReceiver);
            if (p.Item1.Live && p.Item2.Live) p.Item2.gameObject.SendMessage(message, p.Item1, SendMessageOptions.DontRequireReceiver);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000, orthographicSize = 5;
        public bool orthographic;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // The first enabled camera tagged MainCamera on an active object.
        public static Camera main
        {
            get
            {
                return Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        float Focal { get { return 1 / (float)Math.Tan(fieldOfView * Math.PI / 360); } }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            if (orthographic)
                return new Vector3((l.x / (orthographicSize * aspect) + 1) / 2, (l.y / orthographicSize + 1) / 2, l.z);
            float z = Math.Abs(l.z) < 1e-6f ? 1e-6f : l.z;
            return new Vector3((l.x * Focal / aspect / z + 1) / 2, (l.y * Focal / z + 1) / 2, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var v = WorldToViewportPoint(p);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            float nx = v.x * 2 - 1, ny = v.y * 2 - 1;
            var l = orthographic ? new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, v.z)
                : new Vector3(nx * aspect * v.z / Focal, ny * v.z / Focal, v.z);
            return transform.position + transform.rotation * l;
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        }
        public Ray ScreenPointToRay(Vector3 s)
        {
            if (orthographic) return new Ray(ScreenToWorldPoint(new Vector3(s.x, s.y, 0)), transform.forward);
            // The ray starts at the camera position; Unity starts it on the near clip plane.
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(s.x, s.y, 1)) - transform.position);
        }
    }
}
