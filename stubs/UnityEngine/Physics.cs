// Stand-in for Unity's physics and cameras: colliders as boxes, a real ray test against the
// enabled ones (layer mask and distance honoured), trigger enter/exit for moving bodies, falling
// bodies that rest on the ground or on the top of a solid collider, and Camera rays through the
// screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
        public Vector3 relativeVelocity { get; internal set; }
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic, ContinuousSpeculative }
    public enum RigidbodyInterpolation { None, Interpolate, Extrapolate }
    [Flags] public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        protected abstract Vector3 LocalCenter { get; }
        protected abstract Vector3 LocalSize { get; }
        /// <summary>
        /// Rotation is not applied to the size, so a turned collider keeps its unturned box, while
        /// Unity's bounds enclose the rotated shape.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                Vector3 s = Vector3.Scale(transform.lossyScale, LocalSize);
                return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
            }
        }
        public Vector3 ClosestPoint(Vector3 p)
        {
            var b = bounds;
            return new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        protected override Vector3 LocalCenter => center;
        protected override Vector3 LocalSize => size;
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        protected override Vector3 LocalCenter => center;
        /// <summary>
        /// The sphere is handled as the cube around it in rays, overlaps and ClosestPoint, and a
        /// capsule as its box, unlike Unity, which tests the real shapes.
        /// </summary>
        protected override Vector3 LocalSize => Vector3.one * radius * 2;
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2;
        protected override Vector3 LocalCenter => center;
        protected override Vector3 LocalSize => new Vector3(radius * 2, height, radius * 2);
    }
    public class MeshCollider : Collider
    {
        public bool convex { get; set; }
        protected override Vector3 LocalCenter => Vector3.zero;
        /// <summary>
        /// The mesh is never read: a MeshCollider here is a unit box around its transform, scaled
        /// by it.
        /// </summary>
        protected override Vector3 LocalSize => Vector3.one;
    }

    public class Rigidbody : Component
    {
        /// <summary>A body at rest sleeps, as Unity's do, until a force or a velocity wakes it.</summary>
        internal bool sleeping = true;
        Vector3 v;
        public Vector3 velocity { get => v; set { v = value; if (value != Vector3.zero) sleeping = false; } }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1;
        /// <summary>
        /// Physics.Step reads none of drag, angularDrag, constraints or centerOfMass and never
        /// turns the body by angularVelocity, where Unity's physics applies them all.
        /// </summary>
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool detectCollisions { get; set; } = true;
        public Vector3 centerOfMass { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public CollisionDetectionMode collisionDetectionMode { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public void AddForce(Vector3 f) => AddForce(f, ForceMode.Force);
        public void AddForce(Vector3 f, ForceMode mode)
        {
            if (isKinematic) return;
            velocity += mode == ForceMode.Impulse ? f / mass : mode == ForceMode.VelocityChange ? f : mode == ForceMode.Acceleration ? f * Time.fixedDeltaTime : f / mass * Time.fixedDeltaTime;
        }
        public void AddTorque(Vector3 t) { if (!isKinematic) angularVelocity += t / mass * Time.fixedDeltaTime; }
        /// <summary>
        /// The force mode is dropped and the torque always acts as a force over one fixed step,
        /// where Unity honours the mode.
        /// </summary>
        public void AddTorque(Vector3 t, ForceMode mode) => AddTorque(t);
        public void AddRelativeForce(Vector3 f) => AddForce(transform.TransformDirection(f));
        public void AddRelativeForce(Vector3 f, ForceMode mode) => AddForce(transform.TransformDirection(f), mode);
        /// <summary>
        /// The transform moves at once here, where Unity moves the body at the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion q) => transform.rotation = q;
        public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; sleeping = true; }
        public void WakeUp() => sleeping = false;
        public bool IsSleeping() => sleeping;
    }

    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    public class CharacterController : Collider
    {
        public float height { get; set; } = 2;
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        public float stepOffset { get; set; } = 0.3f;
        public float slopeLimit { get; set; } = 45;
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; } = true;
        protected override Vector3 LocalCenter => center;
        protected override Vector3 LocalSize => new Vector3(radius * 2, height, radius * 2);
        /// <summary>Moves on a flat ground at the height it stands on.</summary>
        public CollisionFlags Move(Vector3 motion)
        {
            // Downward motion is dropped, nothing blocks the move and the controller always
            // reports itself grounded, unlike Unity's, which collides with colliders and follows
            // negative motion.
            motion.y = Math.Max(motion.y, 0);
            transform.position += motion;
            velocity = Time.deltaTime > 0 ? motion / Time.deltaTime : Vector3.zero;
            isGrounded = true;
            return CollisionFlags.Below;
        }
        /// <summary>
        /// speed.y is kept and no gravity is added, where Unity's SimpleMove ignores y and applies
        /// gravity; the result here is always true rather than isGrounded.
        /// </summary>
        public bool SimpleMove(Vector3 speed) { Move(speed * Time.deltaTime); return true; }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public const int AllLayers = ~0;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        static IEnumerable<Collider> Live() => Engine.FindAll<Collider>(false).Where(c => c.enabled);

        public static bool Raycast(Ray ray, out RaycastHit hit) => Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        /// <summary>
        /// The trigger option is dropped, so this ray hits triggers even with
        /// QueryTriggerInteraction.Ignore, which Unity honours.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask, QueryTriggerInteraction q) => Raycast(ray.origin, ray.direction, out hit, maxDistance, layerMask);
        public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray.origin, ray.direction, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit) => Raycast(origin, direction, out hit, float.PositiveInfinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) => Raycast(origin, direction, out hit, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = default;
            direction = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (Intersect(c.bounds, origin, direction, out float d) && d <= best)
                {
                    best = d; found = true;
                    // The normal faces back along the ray rather than out of the face that was
                    // hit, as Unity's does.
                    hit = new RaycastHit { collider = c, distance = d, point = origin + direction * d, normal = -direction };
                }
            }
            return found;
        }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Live())
                if ((layerMask & (1 << c.gameObject.layer)) != 0 && Intersect(c.bounds, ray.origin, ray.direction, out float d) && d <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) });
            return hits.ToArray();
        }
        public static Collider[] OverlapSphere(Vector3 p, float r) => OverlapSphere(p, r, AllLayers);
        public static Collider[] OverlapSphere(Vector3 p, float r, int layerMask) =>
            Live().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (c.ClosestPoint(p) - p).magnitude <= r).ToArray();

        /// <summary>As in Unity, a ray that starts inside a collider does not hit it.</summary>
        static bool Intersect(Bounds b, Vector3 o, Vector3 d, out float dist)
        {
            float tmin = 0, tmax = float.PositiveInfinity;
            dist = 0;
            if (b.Contains(o)) return false;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (o[i] < b.min[i] || o[i] > b.max[i]) return false; continue; }
                float t1 = (b.min[i] - o[i]) / d[i], t2 = (b.max[i] - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                tmin = Math.Max(tmin, t1); tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            dist = tmin;
            return true;
        }

        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(), colliding = new HashSet<(Collider, Collider)>();

        /// <summary>Moves the free rigidbodies and sends trigger enter/exit, collisions and particle collisions.</summary>
        internal static void Step()
        {
            foreach (var rb in Engine.FindAll<Rigidbody>(false).ToList())
            {
                if (rb.isKinematic) continue;
                var wheels = rb.GetComponentsInChildren<WheelCollider>().Where(w => w.enabled).ToArray();
                if (wheels.Length > 0) Drive(rb, wheels);
                else if (rb.sleeping) continue;
                if (rb.useGravity) rb.velocity += gravity * Time.fixedDeltaTime;
                var p = rb.transform.position + rb.velocity * Time.fixedDeltaTime;
                // A falling body comes to rest on the top of the solid collider under it, or on the
                // ground, the plane y = 0, unless it started below it.
                float rest = p.y < rb.transform.position.y ? Rest(rb, rb.transform.position, p) : float.NegativeInfinity;
                if (p.y < rest)
                {
                    p.y = rest;
                    // The ground's friction slows what lands or slides on it; wheels roll.
                    float grip = wheels.Length > 0 ? 1f : 0.8f;
                    rb.velocity = new Vector3(rb.velocity.x * grip, 0, rb.velocity.z * grip);
                    if (rb.velocity.magnitude < 0.05f && wheels.Length == 0) rb.Sleep();
                }
                rb.transform.position = p;
            }
            // A trigger meets another collider when either side moves as a body (a rigidbody or a
            // character controller) and they are not parts of the same body.
            var live = Live().ToList();
            var triggers = live.Where(c => c.isTrigger).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var t in triggers)
            {
                Component tb = Body(t);
                foreach (var c in live)
                {
                    if (c.isTrigger || c.gameObject == t.gameObject) continue;
                    Component cb = Body(c);
                    if ((tb != null || cb != null) && tb != cb && Overlap(c.bounds, t.bounds)) now.Add((c, t));
                }
            }
            foreach (var pair in now.Where(p => !touching.Contains(p)).ToList()) Send(pair, "OnTriggerEnter");
            // No OnTriggerStay is sent, where Unity sends it each physics step while a pair
            // overlaps.
            foreach (var pair in touching.Where(p => !now.Contains(p) || !p.Item1 || !p.Item2).ToList()) Send(pair, "OnTriggerExit");

            // A moving body that comes to touch another solid collider collides with it.
            var hitting = new HashSet<(Collider, Collider)>();
            foreach (var rb in Engine.FindAll<Rigidbody>(false).Where(r => !r.isKinematic && !r.sleeping).ToList())
                foreach (var mine in rb.GetComponentsInChildren<Collider>().Where(c => c.enabled && !c.isTrigger && !(c is WheelCollider)))
                    foreach (var c in live)
                        if (!c.isTrigger && !(c is WheelCollider) && Body(c) != rb && Overlap(mine.bounds, c.bounds)) hitting.Add((mine, c));
            // Only OnCollisionEnter is sent, never Stay or Exit, and the bodies are not pushed
            // apart; Unity sends all three and resolves the contact.
            foreach (var (mine, other) in hitting.Where(p => !colliding.Contains(p)).ToList())
            {
                var rb = mine.attachedRigidbody;
                foreach (var mb in mine.GetComponentsInParent<MonoBehaviour>()) if (mb.isActiveAndEnabled) Engine.Call(mb, "OnCollisionEnter", new Collision { collider = other, relativeVelocity = rb.velocity });
                foreach (var mb in other.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Engine.Call(mb, "OnCollisionEnter", new Collision { collider = mine, relativeVelocity = -rb.velocity });
            }
            colliding.Clear();
            colliding.UnionWith(hitting);

            // Playing particles leave their system in a stream that falls in an arc toward where the
            // view that holds it aims; they collide with the first solid thing under that arc.
            foreach (var ps in Engine.FindAll<ParticleSystem>(false).Where(p => p.isPlaying).ToList())
            {
                var receivers = ps.GetComponents<MonoBehaviour>().Where(m => m.isActiveAndEnabled && Engine.FindMethod(m.GetType(), "OnParticleCollision", 1) != null).ToList();
                if (receivers.Count == 0) continue;
                // The stream goes toward what the view aims at, or straight ahead of it.
                var view = ps.GetComponentInParent<Camera>()?.transform ?? ps.transform.root;
                var aim = Raycast(view.position, view.forward, out var aimed, 3f, DefaultRaycastLayers) ? aimed.point - ps.transform.position : view.forward;
                var ahead = new Vector3(aim.x, 0, aim.z).normalized;
                for (int angle = 0; angle <= 90; angle += 10)
                {
                    var dir = Quaternion.AngleAxis(angle, Vector3.Cross(Vector3.up, ahead)) * ahead;
                    if (!Raycast(ps.transform.position, dir, out var drop, 1.5f, DefaultRaycastLayers) || drop.collider.isTrigger) continue;
                    foreach (var mb in receivers) Engine.Call(mb, "OnParticleCollision", drop.collider.gameObject);
                    break;
                }
            }
            touching.Clear();
            touching.UnionWith(now);
        }

        /// <summary>
        /// A body on wheels, as a car without slip: the motor torque of the wheels that are not
        /// braked pushes it along its forward axis, the brakes and the rolling resistance hold it
        /// back, and the steered wheels turn it.
        /// </summary>
        static void Drive(Rigidbody rb, WheelCollider[] wheels)
        {
            const float wheelbase = 4f, rolling = 0.3f;
            float dt = Time.fixedDeltaTime, mass = Math.Max(rb.mass, 1f), radius = wheels[0].radius;
            Transform t = rb.transform;
            float v = Vector3.Dot(rb.velocity, t.forward);
            // A braked wheel holds: its motor torque does not turn it.
            v += wheels.Where(w => w.brakeTorque <= 0).Sum(w => w.motorTorque) / (mass * radius) * dt;
            float slow = (wheels.Sum(w => w.brakeTorque) / (mass * radius) + rolling) * dt;
            v = Math.Abs(v) <= slow ? 0 : v - Math.Sign(v) * slow;
            float steer = wheels.Where(w => w.steerAngle != 0).Select(w => w.steerAngle).DefaultIfEmpty(0).Average();
            t.rotation = Quaternion.AngleAxis(v * (float)Math.Tan(steer * Mathf.Deg2Rad) / wheelbase * Mathf.Rad2Deg * dt, Vector3.up) * t.rotation;
            rb.velocity = t.forward * v + Vector3.up * rb.velocity.y;
        }

        /// <summary>The height at which a body falling from `from` to `to` lands.</summary>
        static float Rest(Rigidbody rb, Vector3 from, Vector3 to)
        {
            float rest = from.y >= 0 ? 0 : float.NegativeInfinity;
            // A body on the ground (the RV, every step) has only the ground under it.
            if (from.y >= 0 && from.y <= 1e-3f) return rest;
            var mine = rb.GetComponentsInChildren<Collider>().Where(c => c.enabled && !c.isTrigger && !(c is WheelCollider)).ToList();
            float foot = mine.Count > 0 ? mine.Min(c => c.bounds.min.y) - from.y : 0;
            foreach (var c in Live())
            {
                if (c.isTrigger || c is WheelCollider || c is CharacterController || Body(c) == rb) continue;
                var b = c.bounds;
                if (to.x < b.min.x || to.x > b.max.x || to.z < b.min.z || to.z > b.max.z) continue;
                float top = b.max.y - foot;
                if (top <= from.y + 1e-3f && top > rest) rest = top;
            }
            return rest;
        }

        static Component Body(Collider c) => c is CharacterController ? c : (Component)c.attachedRigidbody;

        static void Send((Collider mover, Collider trigger) p, string message)
        {
            if (!p.mover || !p.trigger) return;
            foreach (var mb in p.trigger.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Engine.Call(mb, message, p.mover);
            foreach (var mb in p.mover.GetComponents<MonoBehaviour>()) if (mb.isActiveAndEnabled) Engine.Call(mb, message, p.trigger);
        }

        static bool Overlap(Bounds a, Bounds b) =>
            a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000;
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public bool orthographic { get; set; }
        /// <summary>
        /// Always the screen's ratio here; Unity's aspect can also be set.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;
        public RenderTexture targetTexture { get; set; }
        public Color backgroundColor { get; set; }
        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main => Engine.FindAll<Camera>(false).FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        public static Camera[] allCameras => Engine.FindAll<Camera>(false).Where(c => c.enabled).ToArray();

        public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(new Vector3(p.x / Screen.width, p.y / Screen.height, 0));
        /// <summary>
        /// orthographic and nearClipPlane are ignored: the ray always spreads by fieldOfView from
        /// the camera position, where Unity starts it on the near plane and makes parallel rays for
        /// an orthographic camera.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 v)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            var local = new Vector3((v.x * 2 - 1) * tan * aspect, (v.y * 2 - 1) * tan, 1);
            return new Ray(transform.position, transform.TransformDirection(local));
        }
        public Vector3 WorldToViewportPoint(Vector3 w)
        {
            var l = transform.InverseTransformDirection(w - transform.position);
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            if (Math.Abs(l.z) < 1e-6f) return new Vector3(0.5f, 0.5f, 0);
            return new Vector3(l.x / (l.z * tan * aspect) / 2 + 0.5f, l.y / (l.z * tan) / 2 + 0.5f, l.z);
        }
        public Vector3 WorldToScreenPoint(Vector3 w) { var v = WorldToViewportPoint(w); return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z); }
        public Vector3 ViewportToWorldPoint(Vector3 v) => ViewportPointToRay(v).GetPoint(v.z);
        public Vector3 ScreenToWorldPoint(Vector3 p) => ScreenPointToRay(p).GetPoint(p.z);
    }
}
