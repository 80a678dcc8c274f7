// Stand-in for Unity's UnityEngine.Collider, BoxCollider, SphereCollider, CapsuleCollider, MeshCollider and CharacterController (engine not available here): called members only.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        internal bool IsLive
        {
            get { return enabled && gameObject != null && gameObject.activeInHierarchy; }
        }

        public Bounds bounds
        {
            get
            {
                var t = transform;
                if (!IsLive || t == null)
                {
                    return new Bounds(t != null ? t.position : Vector3.zero, Vector3.zero);
                }
                return WorldBounds(t);
            }
        }

        internal virtual Bounds WorldBounds(Transform t)
        {
            return new Bounds(t.position, Vector3.zero);
        }

        internal static Bounds TransformBox(Transform t, Vector3 center, Vector3 size)
        {
            Vector3 half = size * 0.5f;
            var result = new Bounds(t.TransformPoint(center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3(
                    (i & 1) == 0 ? -half.x : half.x,
                    (i & 2) == 0 ? -half.y : half.y,
                    (i & 4) == 0 ? -half.z : half.z);
                result.Encapsulate(t.TransformPoint(center + corner));
            }
            return result;
        }

        internal static float MaxAbsScale(Transform t)
        {
            Vector3 s = t.lossyScale;
            return Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
        }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            var t = transform;
            if (!IsLive || t == null)
            {
                return false;
            }
            return RaycastShape(t, ray, maxDistance, ref hitInfo);
        }

        internal virtual bool RaycastShape(Transform t, Ray ray, float maxDistance, ref RaycastHit hitInfo)
        {
            return false;
        }

        internal bool FinishHit(Ray ray, Vector3 point, Vector3 normal, float maxDistance, ref RaycastHit hitInfo)
        {
            float distance = Vector3.Distance(ray.origin, point);
            if (distance > maxDistance)
            {
                return false;
            }
            hitInfo = new RaycastHit(point, normal.normalized, distance, this);
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Bounds WorldBounds(Transform t)
        {
            return TransformBox(t, center, size);
        }

        internal override bool RaycastShape(Transform t, Ray ray, float maxDistance, ref RaycastHit hitInfo)
        {
            Vector3 origin = t.InverseTransformPoint(ray.origin) - center;
            Vector3 direction = t.InverseTransformPoint(ray.origin + ray.direction) - t.InverseTransformPoint(ray.origin);
            Vector3 half = size * 0.5f;
            float tMin = float.NegativeInfinity;
            float tMax = float.PositiveInfinity;
            int hitAxis = -1;
            float hitSign = 0f;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = origin[axis];
                float d = direction[axis];
                float h = Mathf.Abs(half[axis]);
                if (Mathf.Abs(d) < 1e-9f)
                {
                    if (o < -h || o > h)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-h - o) / d;
                float t2 = (h - o) / d;
                float sign = -1f;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                    sign = 1f;
                }
                if (t1 > tMin)
                {
                    tMin = t1;
                    hitAxis = axis;
                    hitSign = sign;
                }
                tMax = Math.Min(tMax, t2);
                if (tMin > tMax)
                {
                    return false;
                }
            }
            if (hitAxis < 0 || tMin < 0f)
            {
                return false;
            }
            Vector3 localPoint = origin + direction * tMin + center;
            Vector3 localNormal = Vector3.zero;
            localNormal[hitAxis] = hitSign;
            return FinishHit(ray, t.TransformPoint(localPoint), t.TransformDirection(localNormal), maxDistance, ref hitInfo);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Bounds WorldBounds(Transform t)
        {
            float r = radius * MaxAbsScale(t);
            return new Bounds(t.TransformPoint(center), new Vector3(r * 2f, r * 2f, r * 2f));
        }

        internal override bool RaycastShape(Transform t, Ray ray, float maxDistance, ref RaycastHit hitInfo)
        {
            Vector3 c = t.TransformPoint(center);
            float distance;
            if (!RaySphere(ray, c, radius * MaxAbsScale(t), out distance))
            {
                return false;
            }
            Vector3 point = ray.origin + ray.direction * distance;
            return FinishHit(ray, point, point - c, maxDistance, ref hitInfo);
        }

        // Where a ray from outside a sphere enters it.
        internal static bool RaySphere(Ray ray, Vector3 c, float r, out float distance)
        {
            Vector3 m = ray.origin - c;
            float b = Vector3.Dot(m, ray.direction);
            float cc = Vector3.Dot(m, m) - r * r;
            float discriminant = b * b - cc;
            distance = -b - Mathf.Sqrt(Mathf.Max(discriminant, 0f));
            return !(cc > 0f && b > 0f) && discriminant >= 0f && distance >= 0f;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        internal override Bounds WorldBounds(Transform t)
        {
            var size = new Vector3(radius * 2f, radius * 2f, radius * 2f);
            size[Mathf.Clamp(direction, 0, 2)] = Mathf.Max(height, radius * 2f);
            return TransformBox(t, center, size);
        }

        // The nearest of the side between the two end spheres' centres and the end spheres.
        internal override bool RaycastShape(Transform t, Ray ray, float maxDistance, ref RaycastHit hitInfo)
        {
            Vector3 half = Vector3.zero;
            half[Mathf.Clamp(direction, 0, 2)] = Mathf.Max(height * 0.5f - radius, 0f);
            Vector3 a = t.TransformPoint(center - half);
            Vector3 axis = t.TransformPoint(center + half) - a;
            float r = radius * MaxAbsScale(t);
            float best = float.PositiveInfinity;
            Vector3 normal = Vector3.zero;
            float along = Vector3.Dot(axis, axis);
            if (along > 0f)
            {
                Vector3 d = ray.direction - axis * (Vector3.Dot(ray.direction, axis) / along);
                Vector3 m = ray.origin - a - axis * (Vector3.Dot(ray.origin - a, axis) / along);
                float qa = Vector3.Dot(d, d);
                float qb = Vector3.Dot(m, d);
                float discriminant = qb * qb - qa * (Vector3.Dot(m, m) - r * r);
                float side = qa > 0f && discriminant >= 0f ? (-qb - Mathf.Sqrt(discriminant)) / qa : -1f;
                float s = Vector3.Dot(ray.origin + ray.direction * side - a, axis) / along;
                if (side >= 0f && s >= 0f && s <= 1f)
                {
                    best = side;
                    normal = ray.origin + ray.direction * side - (a + axis * s);
                }
            }
            foreach (Vector3 c in new[] { a, a + axis })
            {
                float distance;
                if (SphereCollider.RaySphere(ray, c, r, out distance) && distance < best)
                {
                    best = distance;
                    normal = ray.origin + ray.direction * distance - c;
                }
            }
            return !float.IsPositiveInfinity(best) && FinishHit(ray, ray.origin + ray.direction * best, normal, maxDistance, ref hitInfo);
        }
    }

    public class MeshCollider : Collider
    {
        /// <summary>
        /// No raycast shape is given, so Raycast never hits a MeshCollider here, while Unity tests
        /// the ray against its mesh.
        /// </summary>
        public Mesh sharedMesh { get; set; }

        internal override Bounds WorldBounds(Transform t)
        {
            if (sharedMesh == null)
            {
                return new Bounds(t.position, Vector3.zero);
            }
            var local = sharedMesh.bounds;
            return TransformBox(t, local.center, local.size);
        }
    }

    [Flags]
    public enum CollisionFlags
    {
        None = 0,
        Sides = 1,
        Above = 2,
        Below = 4
    }

    /// <summary>
    /// CharacterController has no raycast shape either, so Raycast never hits it here, unlike
    /// Unity, where rays hit its capsule.
    /// </summary>
    public class CharacterController : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        internal override Bounds WorldBounds(Transform t)
        {
            var size = new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f);
            return TransformBox(t, center, size);
        }

        public CollisionFlags Move(Vector3 motion)
        {
            var t = transform;
            if (t == null || !IsLive)
            {
                return CollisionFlags.None;
            }
            // Move shifts the transform by the whole motion straight through any collider and
            // reports no collision, unlike Unity, whose controller stops or slides on colliders,
            // keeps its slope and step limits, and returns the flags for the sides it touched.
            t.position = t.position + motion;
            return CollisionFlags.None;
        }
    }
}
