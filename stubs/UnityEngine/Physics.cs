// A plain stand-in for the Unity engine: physics on axis-aligned boxes, no gravity.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;

        internal virtual Vector3 min => transform.position;
        internal virtual Vector3 max => transform.position;
    }

    public class BoxCollider : Collider
    {
        public Vector3 size;

        /// <summary>
        /// The box ignores rotation, scale and any center offset, unlike Unity's BoxCollider, which
        /// applies all three.
        /// </summary>
        internal override Vector3 min => transform.position - size * 0.5f;
        internal override Vector3 max => transform.position + size * 0.5f;
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh;

        /// <summary>
        /// Bounds come from the mesh's vertex extremes, offset by position only; Unity's
        /// MeshCollider follows the rotated, scaled mesh shape.
        /// </summary>
        internal override Vector3 min => sharedMesh.vertices.Aggregate(Vector3.Min) + transform.position;
        internal override Vector3 max => sharedMesh.vertices.Aggregate(Vector3.Max) + transform.position;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        /// <summary>
        /// Moves the transform at once, while Unity applies MovePosition during the next physics
        /// step.
        /// </summary>
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();

        static bool Touch(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax, float margin)
        {
            for (int i = 0; i < 3; i++)
            {
                if (aMin[i] > bMax[i] + margin || bMin[i] > aMax[i] + margin)
                {
                    return false;
                }
            }
            return true;
        }

        static bool HasBody(Collider c)
        {
            return c.GetComponent<Rigidbody>() != null;
        }

        internal static void Simulate(float dt)
        {
            var colliders = Object.FindObjectsOfType<Collider>();
            var solids = colliders.Where(s => !s.isTrigger && !HasBody(s)).ToList();
            foreach (var rb in Object.FindObjectsOfType<Rigidbody>())
            {
                rb.transform.position += rb.velocity * dt;
                foreach (var c in colliders.Where(c => c.gameObject == rb.gameObject && !c.isTrigger))
                {
                    foreach (var s in solids)
                    {
                        var o = Vector3.Min(c.max, s.max) - Vector3.Max(c.min, s.min);
                        if (o.x <= 0 || o.y < -0.001f || o.z <= 0)
                        {
                            continue;
                        }
                        int k = o.x < o.y ? (o.x < o.z ? 0 : 2) : (o.y < o.z ? 1 : 2);
                        float dir = (c.min + c.max)[k] < (s.min + s.max)[k] ? -1 : 1;
                        var p = rb.transform.position;
                        p[k] += dir * Math.Max(o[k], 0);
                        rb.transform.position = p;
                        var v = rb.velocity;
                        if (v[k] * dir < 0)
                        {
                            v[k] = 0;
                        }
                        if (k == 1 && dir > 0)
                        {
                            v.x = 0;
                            v.z = 0;
                        }
                        rb.velocity = v;
                    }
                }
            }

            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in colliders)
            {
                foreach (var b in colliders)
                {
                    if (a.gameObject != b.gameObject && (HasBody(a) || HasBody(b)) && Touch(a.min, a.max, b.min, b.max, 0.001f))
                    {
                        now.Add((a, b));
                    }
                }
            }
            foreach (var (a, b) in now.Except(contacts))
            {
                Send(a, b, "Enter");
            }
            foreach (var (a, b) in contacts.Except(now).Where(p => p.Item1.gameObject.activeInHierarchy && p.Item2.gameObject.activeInHierarchy))
            {
                Send(a, b, "Exit");
            }
            contacts = now;
        }

        static void Send(Collider a, Collider b, string phase)
        {
            foreach (var m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (a.isTrigger || b.isTrigger)
                {
                    m.Send("OnTrigger" + phase, b);
                }
                else
                {
                    m.Send("OnCollision" + phase, new Collision { collider = b });
                }
            }
        }

        /// <summary>
        /// Tests the box around the capsule rather than the capsule itself, so the corners of that
        /// box count as hits where Unity's would not.
        /// </summary>
        public static bool CheckCapsule(Vector3 start, Vector3 end, float radius, int layerMask)
        {
            var r = new Vector3(radius, radius, radius);
            return Object.FindObjectsOfType<Collider>().Any(c => (layerMask & 1 << c.gameObject.layer) != 0
                && Touch(c.min, c.max, Vector3.Min(start, end) - r, Vector3.Max(start, end) + r, 0));
        }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction)
        {
            var r = new Vector3(radius, radius, radius);
            return Object.FindObjectsOfType<Collider>().Where(c => OnRay(origin, direction, c.min - r, c.max + r))
                .Select(c => new RaycastHit { transform = c.transform }).ToArray();
        }

        static bool OnRay(Vector3 origin, Vector3 direction, Vector3 min, Vector3 max)
        {
            float near = 0;
            float far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (direction[i] == 0)
                {
                    if (origin[i] < min[i] || origin[i] > max[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t0 = (min[i] - origin[i]) / direction[i];
                float t1 = (max[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t0, t1));
                far = Math.Min(far, Math.Max(t0, t1));
            }
            return near <= far;
        }
    }
}
