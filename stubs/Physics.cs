// Stand-in for Unity's physics: not Unity's engine. Each fixed step bodies fall and move, are pushed
// out of solid colliders, and collision and trigger messages are sent; raycasts hit enabled
// colliders. Boxes are placed by position and scale, their rotation ignored.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

    public struct LayerMask
    {
        /// <summary>
        /// Unity's built-in layers (TransparentFX 1, Ignore Raycast 2, Water 4, UI 5) all give -1
        /// here, unlike Unity.
        /// </summary>
        static readonly string[] projectLayers = { "Player", "IgnoreGroundCheck" };

        /// <summary>"Default" is 0; the project's own layers are numbered from 8, as its layer table does.</summary>
        public static int NameToLayer(string layerName) =>
            layerName == "Default" ? 0 : Array.IndexOf(projectLayers, layerName) is int i && i >= 0 ? 8 + i : -1;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public Vector3 angularVelocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float maxAngularVelocity { get; set; } = 7;

        /// <summary>Spin in the body's own axes; only acceleration, as the scripts use it.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            // The mode is ignored. Impulse and VelocityChange are scaled by the fixed step like
            // the others, whereas Unity applies them whole.
            angularVelocity += transform.rotation * torque * Physics.FixedStep;
            if (angularVelocity.magnitude > maxAngularVelocity)
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }
    }

    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        /// <summary>World centre, half extents (zero for a sphere) and radius (zero for a box).</summary>
        internal abstract void Shape(out Vector3 centre, out Vector3 half, out float radius);
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override void Shape(out Vector3 centre, out Vector3 half, out float radius)
        {
            Vector3 scale = transform.lossyScale;
            centre = transform.TransformPoint(center);
            half = new Vector3(Math.Abs(scale.x * size.x), Math.Abs(scale.y * size.y), Math.Abs(scale.z * size.z)) / 2;
            radius = 0;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override void Shape(out Vector3 centre, out Vector3 half, out float r)
        {
            Vector3 scale = transform.lossyScale;
            centre = transform.TransformPoint(center);
            half = Vector3.zero;
            r = radius * Math.Max(Math.Abs(scale.x), Math.Max(Math.Abs(scale.y), Math.Abs(scale.z)));
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; }

        internal Collision(GameObject gameObject) { this.gameObject = gameObject; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform => collider.transform;
    }

    public static class Physics
    {
        internal const float FixedStep = Engine.FixedStep;
        const float Gravity = 9.81f, ContactSkin = 0.001f;

        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();

        internal static void Step(float dt)
        {
            List<Collider> colliders = Colliders();
            var touchingNow = new HashSet<(Collider, Collider)>();
            var overlappingNow = new HashSet<(Collider, Collider)>();
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                Transform transform = body.transform;
                if (!body.isKinematic)
                {
                    if (body.useGravity)
                        body.velocity += new Vector3(0, -Gravity * dt, 0);
                    transform.position += body.velocity * dt;
                    if (body.angularVelocity != Vector3.zero)
                        transform.rotation = Quaternion.AngleAxis(body.angularVelocity.magnitude * dt * Mathf.Rad2Deg, body.angularVelocity) * transform.rotation;
                }
                Collider own = body.GetComponent<Collider>();
                if (own == null || !own.enabled)
                    continue;
                foreach (Collider other in colliders)
                {
                    if (other.gameObject == body.gameObject)
                        continue;
                    float depth = Penetration(own, other, out Vector3 normal);
                    if (other.isTrigger || own.isTrigger)
                    {
                        if (depth > 0)
                            overlappingNow.Add((own, other));
                        continue;
                    }
                    if (depth <= -ContactSkin)
                        continue;
                    // This pair is recorded for a kinematic body too, so it gets collision
                    // messages against static colliders. Unity sends none between a kinematic body
                    // and a static collider.
                    touchingNow.Add((own, other));
                    if (body.isKinematic || depth <= 0)
                        continue;
                    // Pushed out, and the part of the velocity going into the surface removed.
                    transform.position += normal * depth;
                    float into = Vector3.Dot(body.velocity, normal);
                    if (into < 0)
                        body.velocity -= normal * into;
                }
            }
            // Unlike Unity, no OnTriggerExit, OnTriggerStay or OnCollisionStay is ever sent. When
            // two bodies with colliders touch, both (a, b) and (b, a) are recorded, so each object
            // is told OnCollisionEnter twice where Unity tells it once.
            Tell(overlappingNow.Where(p => !overlapping.Contains(p)), "OnTriggerEnter", other => other);
            Tell(touchingNow.Where(p => !touching.Contains(p)), "OnCollisionEnter", other => new Collision(other.gameObject));
            Tell(touching.Where(p => !touchingNow.Contains(p)), "OnCollisionExit", other => new Collision(other.gameObject));
            touching = touchingNow;
            overlapping = overlappingNow;
        }

        /// <summary>The message to the scripts of both objects of each pair, each told of the other.</summary>
        static void Tell(IEnumerable<(Collider, Collider)> pairs, string message, Func<Collider, object> about)
        {
            foreach (var (a, b) in pairs.ToList())
            {
                Engine.SendToScripts(a.gameObject, message, about(b));
                Engine.SendToScripts(b.gameObject, message, about(a));
            }
        }

        /// <summary>How deep a overlaps b (negative: the gap between them), and the way out of b.</summary>
        static float Penetration(Collider a, Collider b, out Vector3 normal)
        {
            a.Shape(out Vector3 ca, out Vector3 ha, out float ra);
            b.Shape(out Vector3 cb, out Vector3 hb, out float rb);
            Vector3 d = ca - cb, gap = Vector3.zero;
            for (int i = 0; i < 3; i++)
                gap[i] = Math.Sign(d[i]) * Math.Max(0, Math.Abs(d[i]) - ha[i] - hb[i]);
            if (gap != Vector3.zero)
            {
                normal = gap.normalized;
                return ra + rb - gap.magnitude;
            }
            // The cores overlap: out along the axis of least penetration.
            int axis = 0;
            float least = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float depth = ha[i] + hb[i] - Math.Abs(d[i]);
                if (depth < least)
                {
                    least = depth;
                    axis = i;
                }
            }
            normal = Vector3.zero;
            normal[axis] = d[axis] < 0 ? -1 : 1;
            return least + ra + rb;
        }

        /// <summary>Distance along the ray to where it enters the collider; false from inside or when missed.</summary>
        static bool Enter(Collider collider, Vector3 origin, Vector3 direction, out float distance)
        {
            collider.Shape(out Vector3 centre, out Vector3 half, out float radius);
            distance = 0;
            if (collider is SphereCollider)
            {
                Vector3 offset = origin - centre;
                float b = Vector3.Dot(offset, direction), c = Vector3.Dot(offset, offset) - radius * radius;
                if (c <= 0 || b * b - c < 0)
                    return false;
                distance = -b - (float)Math.Sqrt(b * b - c);
                return distance >= 0;
            }
            float near = float.MinValue, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float low = centre[i] - half[i] - origin[i], high = centre[i] + half[i] - origin[i];
                if (Math.Abs(direction[i]) < 1e-7f)
                {
                    if (low > 0 || high < 0)
                        return false;
                    continue;
                }
                float t1 = low / direction[i], t2 = high / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near >= 0 && near <= far;
        }

        /// <summary>
        /// Unity's default mask leaves out the Ignore Raycast layer; -1 here includes every layer.
        /// </summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask = -1)
        {
            direction = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider collider in Colliders())
                if ((layerMask & (1 << collider.gameObject.layer)) != 0 && Enter(collider, origin, direction, out float distance) && distance <= maxDistance)
                    hits.Add(new RaycastHit { collider = collider, distance = distance });
            // Hits come back sorted nearest first; Unity's RaycastAll gives no order.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
    }
}
