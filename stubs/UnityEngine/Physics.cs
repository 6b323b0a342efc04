// Stand-in for the Unity engine's physics, kept plain: colliders are axis-aligned boxes, rays find
// the nearest box, triggers report overlaps, and the character controller walks through walls
// (reporting them) and lands on what is below it. Rigidbodies keep their fields and are not simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotation = 112
    }

    public class Collider : Component
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        public Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody r) return r;
                return null;
            }
        }

        internal virtual Vector3 Size => size;
        /// <summary>
        /// Box bounds ignore rotation and the parents' scale, using only the object's own
        /// localScale. Unity's colliders turn with the object and scale with its lossy scale.
        /// </summary>
        internal Vector3 Min => transform.position + Vector3.Scale(center - Size / 2, transform.localScale);
        internal Vector3 Max => transform.position + Vector3.Scale(center + Size / 2, transform.localScale);

        internal bool Overlaps(Collider o, bool ignoreY = false) =>
            Min.x < o.Max.x && o.Min.x < Max.x && Min.z < o.Max.z && o.Min.z < Max.z && (ignoreY || Min.y < o.Max.y && o.Min.y < Max.y);
    }

    public class CharacterController : Collider
    {
        public float height = 2;
        public float radius = 0.5f;
        public bool isGrounded { get; private set; }
        public Vector3 velocity { get; private set; }
        internal override Vector3 Size => new Vector3(radius * 2, height, radius * 2);

        public void Move(Vector3 motion)
        {
            if (!enabled) return;
            var start = transform.position;
            var horizontal = new Vector3(motion.x, 0, motion.z);
            var solid = Physics.Colliders().Where(c => !c.isTrigger && c.transform.root != transform.root).ToList();
            var hits = new List<(Collider, Vector3)>();
            transform.position = start + horizontal;
            if (horizontal != Vector3.zero) hits.AddRange(solid.Where(c => Overlaps(c)).Select(c => (c, horizontal.normalized)));
            isGrounded = false;
            float dy = motion.y;
            if (motion.y < 0)
            {
                float bottom = Min.y;
                var ground = solid.Where(c => c.Overlaps(this, true) && c.Max.y <= bottom + 0.1f && c.Max.y >= bottom + motion.y)
                    .OrderByDescending(c => c.Max.y).FirstOrDefault();
                if (ground)
                {
                    dy = ground.Max.y - bottom;
                    isGrounded = true;
                    hits.Add((ground, -Vector3.up));
                }
            }
            transform.position += new Vector3(0, dy, 0);
            velocity = Time.deltaTime > 0 ? (transform.position - start) / Time.deltaTime : Vector3.zero;
            foreach (var (c, direction) in hits)
                foreach (var m in gameObject.components.OfType<MonoBehaviour>().ToList())
                    Engine.Message(m, "OnControllerColliderHit", new ControllerColliderHit { collider = c, moveDirection = direction, point = transform.position });
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
        public Vector3 moveDirection { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public bool freezeRotation;
        public RigidbodyConstraints constraints;
        public Vector3 velocity;
        /// <summary>
        /// The force goes straight into velocity, with no mass or time step, and nothing then moves
        /// the body. Unity's default mode applies the force over the physics step, divided by mass.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force;
    }

    public class FixedJoint : Component { public Rigidbody connectedBody; }
    public class HingeJoint : Component { public Vector3 axis; }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider.transform;
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
    }

    public static class Physics
    {
        internal static List<Collider> Colliders() =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Collider>().Where(c => c.enabled && c).ToList();

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance);

        /// <summary>The nearest enabled collider within the distance and mask; a ray does not hit a box it starts in.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask = -1)
        {
            hit = default;
            var d = direction.normalized;
            float best = maxDistance;
            foreach (var c in Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                Vector3 lo = c.Min, hi = c.Max;
                float near = 0, far = float.MaxValue;
                bool inside = true;
                for (int axis = 0; axis < 3 && near <= far; axis++)
                {
                    float o = axis == 0 ? origin.x : axis == 1 ? origin.y : origin.z, v = axis == 0 ? d.x : axis == 1 ? d.y : d.z;
                    float min = axis == 0 ? lo.x : axis == 1 ? lo.y : lo.z, max = axis == 0 ? hi.x : axis == 1 ? hi.y : hi.z;
                    inside &= o > min && o < max;
                    if (Math.Abs(v) < 1e-6f) { if (o < min || o > max) far = -1; continue; }
                    float t1 = (min - o) / v, t2 = (max - o) / v;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (!inside && near <= far && near <= best)
                {
                    best = near;
                    hit = new RaycastHit { collider = c, distance = near, point = origin + d * near };
                }
            }
            return hit.collider != null;
        }

        /// <summary>Tells both sides when a trigger overlaps a collider of an object with a Rigidbody or CharacterController.</summary>
        internal static void Triggers()
        {
            var all = Colliders();
            var bodies = all.Where(c => c is CharacterController || c.GetComponent<Rigidbody>() != null || c.GetComponent<CharacterController>() != null).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var t in all.Where(t => t.isTrigger))
                foreach (var b in bodies.Where(b => b.gameObject != t.gameObject && t.Overlaps(b)))
                {
                    now.Add((t, b));
                    bool entered = !Engine.touching.Contains((t, b));
                    foreach (var (side, other) in new[] { (t, b), (b, t) })
                        foreach (var m in side.gameObject.components.OfType<MonoBehaviour>().Where(m => m.awoken).ToList())
                        {
                            if (entered) Engine.Message(m, "OnTriggerEnter", other);
                            Engine.Message(m, "OnTriggerStay", other);
                        }
                }
            // Pairs that stop overlapping are dropped without notice: no OnTriggerExit is sent,
            // though Unity would send it.
            Engine.touching.Clear();
            Engine.touching.UnionWith(now);
        }
    }
}
