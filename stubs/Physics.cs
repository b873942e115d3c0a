// Stand-in for the Unity engine: plain physics with world-axis-aligned shapes (colliders, CharacterController,
// Rigidbody, casts, triggers) and the camera's projection and frustum planes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        internal bool disabled;
        public bool enabled { get => !disabled; set => disabled = !value; }
        public bool isTrigger;
        internal bool IsSphere => this is SphereCollider;
        internal virtual Vector3 Center => transform.position;
        /// <summary>Half the size of the world-axis-aligned box (a sphere's radius on each axis).</summary>
        internal virtual Vector3 Extents => Vector3.zero;
        internal Vector3 Min => Center - Extents;
        internal Vector3 Max => Center + Extents;
        internal Vector3 ClosestPoint(Vector3 p)
        {
            if (IsSphere) { var d = p - Center; return d.magnitude <= Extents.x ? p : Center + d.normalized * Extents.x; }
            return Vector3.Min(Vector3.Max(p, Min), Max);
        }
        internal bool Overlaps(Collider o)
        {
            if (IsSphere && o.IsSphere) return (Center - o.Center).magnitude < Extents.x + o.Extents.x;
            if (IsSphere || o.IsSphere)
            {
                var s = IsSphere ? this : o; var b = IsSphere ? o : this;
                return (b.ClosestPoint(s.Center) - s.Center).magnitude < s.Extents.x;
            }
            return BoxesOverlap(Min, Max, o.Min, o.Max);
        }
        internal static bool BoxesOverlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax) =>
            aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y && aMin.z < bMax.z && bMin.z < aMax.z;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 Center => transform.position + center;
        internal override Vector3 Extents => new Vector3(radius, radius, radius);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 Center => transform.position + center;
        internal override Vector3 Extents => size / 2;
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    /// <summary>An upright box of width 2 * radius and the given height.</summary>
    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2;
        public bool isGrounded { get; private set; }
        internal override Vector3 Center => transform.position + center;
        internal override Vector3 Extents => new Vector3(radius, Math.Max(height / 2, radius), radius);

        /// <summary>Moves, then pushes itself out of overlapping solid colliders along the shortest way.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            // The controller jumps straight to the new position and then pushes out of overlaps.
            // Unlike Unity's swept Move, it can pass through a collider thinner than one step, and
            // it has no step offset or slope limit.
            transform.position += motion;
            var flags = CollisionFlags.None;
            foreach (var other in Physics.Live().Where(c => !c.isTrigger && c.gameObject != gameObject).ToArray())
            {
                if (!BoxesOverlap(Min, Max, other.Min, other.Max)) continue;
                var outs = new[]
                {
                    new Vector3(other.Max.x - Min.x, 0, 0), new Vector3(other.Min.x - Max.x, 0, 0),
                    new Vector3(0, other.Max.y - Min.y, 0), new Vector3(0, other.Min.y - Max.y, 0),
                    new Vector3(0, 0, other.Max.z - Min.z), new Vector3(0, 0, other.Min.z - Max.z),
                };
                var push = outs.OrderBy(v => v.sqrMagnitude).First();
                transform.position += push;
                flags |= push.y > 0 ? CollisionFlags.Below : push.y < 0 ? CollisionFlags.Above : CollisionFlags.Sides;
            }
            isGrounded = (flags & CollisionFlags.Below) != 0;
            return flags;
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        /// <summary>No gravity and no collision: only velocity, moved into the position each frame.</summary>
        public void AddForce(Vector3 force) { velocity += force * Time.deltaTime / mass; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
        public Transform transform => collider == null ? null : collider.transform;
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static IEnumerable<Collider> Live() =>
            EngineLoop.components.OfType<Collider>().Where(c => !c.destroyed && !c.disabled && c.gameObject.activeInHierarchy);

        /// <summary>Sweeps a sphere (radius 0 for a ray) against every collider in the mask; a collider it starts inside has distance 0.</summary>
        static IEnumerable<(RaycastHit hit, bool inside)> Cast(Vector3 origin, float radius, Vector3 dir, float maxDistance, int mask)
        {
            dir = dir.normalized;
            foreach (var c in Live().Where(c => (mask & (1 << c.gameObject.layer)) != 0).ToArray())
            {
                float t;
                var normal = -dir;
                if (c.IsSphere)
                {
                    float r = c.Extents.x + radius;
                    var oc = origin - c.Center;
                    if (oc.magnitude < r - 1e-5f) { yield return (Hit(c, c.ClosestPoint(origin), normal, 0), true); continue; }
                    float b = Vector3.Dot(oc, dir), disc = b * b - (oc.sqrMagnitude - r * r);
                    if (disc < 0) continue;
                    t = -b - (float)Math.Sqrt(disc);
                    if (t < 0 || t > maxDistance) continue;
                    normal = (origin + dir * t - c.Center).normalized;
                }
                else
                {
                    var ext = new Vector3(radius, radius, radius);
                    Vector3 min = c.Min - ext, max = c.Max + ext;
                    if (BoxContains(min, max, origin)) { yield return (Hit(c, c.ClosestPoint(origin), normal, 0), true); continue; }
                    float tNear = float.NegativeInfinity, tFar = float.PositiveInfinity;
                    bool miss = false;
                    for (int a = 0; a < 3 && !miss; a++)
                    {
                        float o = Axis(origin, a), d = Axis(dir, a), lo = Axis(min, a), hi = Axis(max, a);
                        if (Math.Abs(d) < 1e-9f) { miss = o < lo || o > hi; continue; }
                        float t1 = (lo - o) / d, t2 = (hi - o) / d;
                        if (t1 > t2) (t1, t2) = (t2, t1);
                        if (t1 > tNear) { tNear = t1; normal = Vector3.zero; SetAxis(ref normal, a, d > 0 ? -1 : 1); }
                        tFar = Math.Min(tFar, t2);
                    }
                    if (miss || tNear > tFar || tNear < 0 || tNear > maxDistance) continue;
                    t = tNear;
                }
                yield return (Hit(c, c.ClosestPoint(origin + dir * t), normal, t), false);
            }
        }

        static bool BoxContains(Vector3 min, Vector3 max, Vector3 p) =>
            p.x > min.x + 1e-5f && p.x < max.x - 1e-5f && p.y > min.y + 1e-5f && p.y < max.y - 1e-5f && p.z > min.z + 1e-5f && p.z < max.z - 1e-5f;
        static float Axis(Vector3 v, int a) => a == 0 ? v.x : a == 1 ? v.y : v.z;
        static void SetAxis(ref Vector3 v, int a, float value) { if (a == 0) v.x = value; else if (a == 1) v.y = value; else v.z = value; }
        static RaycastHit Hit(Collider c, Vector3 point, Vector3 normal, float distance) =>
            new RaycastHit { collider = c, point = point, normal = normal, distance = distance };

        static bool Nearest(IEnumerable<(RaycastHit hit, bool inside)> hits, out RaycastHit hit)
        {
            var found = hits.Where(h => !h.inside).OrderBy(h => h.hit.distance).ToList();
            hit = found.FirstOrDefault().hit;
            return found.Count > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) =>
            Nearest(Cast(ray.origin, 0, ray.direction, maxDistance, layerMask), out hitInfo);

        /// <summary>
        /// The mask ~0 also hits the Ignore Raycast layer, which Unity's SphereCast without a mask
        /// leaves out.
        /// </summary>
        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo) =>
            Nearest(Cast(origin, radius, direction, float.PositiveInfinity, ~0), out hitInfo);

        /// <summary>
        /// A collider that the sweep starts inside comes back with distance 0 and the closest point
        /// on it as the hit point, whereas Unity's SphereCastAll gives the zero vector as the point
        /// for such hits.
        /// </summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask) =>
            Cast(origin, radius, direction, maxDistance, layerMask).Select(h => h.hit).ToArray();

        /// <summary>Sends OnTriggerEnter/OnTriggerExit to both objects when a trigger starts or stops overlapping another collider.</summary>
        internal static void SendTriggers()
        {
            // Any overlap involving a trigger counts here, whereas Unity sends trigger messages
            // only when at least one of the two objects has a Rigidbody.
            var live = Live().ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in live.Where(c => c.isTrigger))
                foreach (var b in live)
                    if (b.gameObject != a.gameObject && !now.Contains((b, a)) && a.Overlaps(b)) now.Add((a, b));
            foreach (var (a, b) in now.Where(p => !touching.Contains(p) && !touching.Contains((p.Item2, p.Item1))).ToList())
            { EngineLoop.Send(a.gameObject, "OnTriggerEnter", b); EngineLoop.Send(b.gameObject, "OnTriggerEnter", a); }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))).ToList())
            {
                if (!a.destroyed) EngineLoop.Send(a.gameObject, "OnTriggerExit", b);
                if (!b.destroyed) EngineLoop.Send(b.gameObject, "OnTriggerExit", a);
            }
            touching = now;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, nearClipPlane = 0.3f, farClipPlane = 1000;
        /// <summary>
        /// These stay at these fixed values unless code sets them. In Unity, pixelWidth and
        /// pixelHeight are read-only and follow the screen or render target.
        /// </summary>
        public int pixelWidth = 1920, pixelHeight = 1080;
        public float aspect => (float)pixelWidth / pixelHeight;

        /// <summary>The first active Camera on an object tagged "MainCamera".</summary>
        public static Camera main => EngineLoop.components.OfType<Camera>()
            .FirstOrDefault(c => !c.destroyed && c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"));

        internal float TanHalf => (float)Math.Tan(fieldOfView * Math.PI / 360);

        /// <summary>Pixels from the bottom left; z is the depth along the camera's forward.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = p.z * TanHalf, w = h * aspect;
            return new Vector3((p.x / w + 1) / 2 * pixelWidth, (p.y / h + 1) / 2 * pixelHeight, p.z);
        }
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;
        /// <summary>Points p on the plane have Dot(normal, p) + distance = 0.</summary>
        public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
    }

    public static class GeometryUtility
    {
        /// <summary>Left, right, bottom, top, near, far; each normal points into the frustum.</summary>
        public static Plane[] CalculateFrustumPlanes(Camera camera)
        {
            var rot = camera.transform.rotation;
            var pos = camera.transform.position;
            float v = camera.TanHalf, h = v * camera.aspect;
            var forward = rot * Vector3.forward;
            return new[]
            {
                new Plane(rot * new Vector3(1, 0, h), pos), new Plane(rot * new Vector3(-1, 0, h), pos),
                new Plane(rot * new Vector3(0, 1, v), pos), new Plane(rot * new Vector3(0, -1, v), pos),
                new Plane(forward, pos + forward * camera.nearClipPlane), new Plane(-forward, pos + forward * camera.farClipPlane),
            };
        }
    }
}
