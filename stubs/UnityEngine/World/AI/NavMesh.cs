// Stand-in for Unity's UnityEngine.AI navigation types (engine not available here): called members only.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus
    {
        PathComplete = 0,
        PathPartial = 1,
        PathInvalid = 2
    }

    public enum NavMeshObstacleShape
    {
        Capsule = 0,
        Box = 1
    }

    public struct NavMeshHit
    {
        private Vector3 m_position;
        private Vector3 m_normal;
        private float m_distance;
        private int m_mask;
        private bool m_hit;

        public Vector3 position { get { return m_position; } set { m_position = value; } }
        public Vector3 normal { get { return m_normal; } set { m_normal = value; } }
        public float distance { get { return m_distance; } set { m_distance = value; } }
        public int mask { get { return m_mask; } set { m_mask = value; } }
        public bool hit { get { return m_hit; } set { m_hit = value; } }

        internal static NavMeshHit Nothing()
        {
            var result = new NavMeshHit();
            result.m_position = new Vector3(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
            result.m_distance = float.PositiveInfinity;
            return result;
        }
    }

    public sealed class NavMeshPath
    {
        private Vector3[] m_corners = new Vector3[0];

        public NavMeshPath()
        {
            status = NavMeshPathStatus.PathInvalid;
        }

        public Vector3[] corners { get { return (Vector3[])m_corners.Clone(); } }
        public NavMeshPathStatus status { get; internal set; }

        internal void Set(Vector3[] corners, NavMeshPathStatus pathStatus)
        {
            m_corners = corners;
            status = pathStatus;
        }
    }

    // Open ground: every point is on the mesh and a path is the straight line between its two points,
    // except where an enabled carving NavMeshObstacle stands: its box (seen from above) is a hole.
    public class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>
        /// In this stub, areaMask is ignored and hit.normal stays zero, while Unity samples only
        /// the areas in the mask.
        /// </summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = NavMeshHit.Nothing();
            // A point inside a hole moves to the nearest side of that box, and each hole is tried
            // once. A point pushed into a box that was already checked stays there, unlike Unity,
            // whose result lies on the mesh.
            Vector3 position = sourcePosition;
            foreach (NavMeshObstacle obstacle in Holes())
            {
                Vector3 edge;
                if (obstacle.ClosestEdge(position, out edge))
                    position = edge;
            }
            float distance = Vector3.Distance(sourcePosition, position);
            if (distance > maxDistance)
                return false;
            hit.position = position;
            hit.distance = distance;
            // The mask here is fixed at 1, while Unity reports the area of the polygon it found.
            hit.mask = 1;
            hit.hit = true;
            return true;
        }

        /// <summary>
        /// In this stub it always returns false with an empty hit, while Unity returns true with
        /// the nearest border of the mesh when it finds one.
        /// </summary>
        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            hit = NavMeshHit.Nothing();
            return false;
        }

        // Hits the first hole that the line from source to target enters.
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = targetPosition;
            hit.distance = Vector3.Distance(sourcePosition, targetPosition);
            hit.mask = 1;
            float nearest = float.PositiveInfinity;
            foreach (NavMeshObstacle obstacle in Holes())
            {
                float t;
                Vector3 normal;
                if (obstacle.Entry(sourcePosition, targetPosition, out t, out normal) && t < nearest)
                {
                    nearest = t;
                    hit.position = Vector3.Lerp(sourcePosition, targetPosition, t);
                    hit.normal = normal;
                    hit.distance = Vector3.Distance(sourcePosition, hit.position);
                    hit.hit = true;
                }
            }
            return hit.hit;
        }

        // The straight line; one that runs into a hole ends where it enters it (a partial path).
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            NavMeshHit hit;
            bool blocked = Raycast(sourcePosition, targetPosition, out hit, areaMask);
            // The stored path has only its two ends, so it never bends around a hole, which
            // Unity's path would.
            if (path != null)
                path.Set(new[] { sourcePosition, hit.position }, blocked ? NavMeshPathStatus.PathPartial : NavMeshPathStatus.PathComplete);
            return true;
        }

        private static System.Collections.Generic.IEnumerable<NavMeshObstacle> Holes()
        {
            // Holes come from each active carving obstacle at the moment of the call.
            // carveOnlyStationary and the move and time thresholds are ignored, whereas Unity
            // carves only at its navmesh update and, by default, only once the obstacle is
            // stationary.
            foreach (NavMeshObstacle obstacle in Object.FindObjectsOfType<NavMeshObstacle>())
            {
                if (obstacle.carving && obstacle.isActiveAndEnabled)
                    yield return obstacle;
            }
        }
    }

    public sealed class NavMeshObstacle : Behaviour
    {
        public NavMeshObstacleShape shape { get; set; } = NavMeshObstacleShape.Box;
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public bool carving { get; set; }
        public bool carveOnlyStationary { get; set; } = true;
        public float carvingMoveThreshold { get; set; } = 0.1f;
        public float carvingTimeToStationary { get; set; } = 0.5f;

        // The box's extent on the ground: x and z around its centre.
        private void Extent(out float minX, out float maxX, out float minZ, out float maxZ)
        {
            // Rotation is ignored and shape is not read, so a rotated box or a capsule carves this
            // rectangle aligned with the world axes, unlike Unity.
            Vector3 c = transform.TransformPoint(center);
            Vector3 scale = transform.lossyScale;
            Vector3 half = new Vector3(size.x * scale.x, size.y * scale.y, size.z * scale.z) * 0.5f;
            minX = c.x - half.x;
            maxX = c.x + half.x;
            minZ = c.z - half.z;
            maxZ = c.z + half.z;
        }

        // The nearest point of the box's border to a point inside it.
        internal bool ClosestEdge(Vector3 p, out Vector3 edge)
        {
            float minX, maxX, minZ, maxZ;
            Extent(out minX, out maxX, out minZ, out maxZ);
            edge = p;
            if (p.x <= minX || p.x >= maxX || p.z <= minZ || p.z >= maxZ)
                return false;
            float[] gaps = { p.x - minX, maxX - p.x, p.z - minZ, maxZ - p.z };
            int side = 0;
            for (int i = 1; i < 4; i++)
                if (gaps[i] < gaps[side])
                    side = i;
            if (side == 0) edge.x = minX;
            else if (side == 1) edge.x = maxX;
            else if (side == 2) edge.z = minZ;
            else edge.z = maxZ;
            return true;
        }

        // Where (0..1 along a to b) the line enters the box from outside, and the normal of the side it crosses.
        internal bool Entry(Vector3 a, Vector3 b, out float t, out Vector3 normal)
        {
            float minX, maxX, minZ, maxZ;
            Extent(out minX, out maxX, out minZ, out maxZ);
            t = 0f;
            normal = Vector3.zero;
            float enter = 0f, leave = 1f;
            float[] start = { a.x, a.z }, delta = { b.x - a.x, b.z - a.z }, min = { minX, minZ }, max = { maxX, maxZ };
            for (int axis = 0; axis < 2; axis++)
            {
                if (Mathf.Abs(delta[axis]) < 1e-6f)
                {
                    if (start[axis] <= min[axis] || start[axis] >= max[axis])
                        return false;
                    continue;
                }
                float t0 = (min[axis] - start[axis]) / delta[axis], t1 = (max[axis] - start[axis]) / delta[axis];
                Vector3 n = axis == 0 ? new Vector3(-1f, 0f, 0f) : new Vector3(0f, 0f, -1f);
                if (t0 > t1)
                {
                    float swap = t0;
                    t0 = t1;
                    t1 = swap;
                    n = -n;
                }
                if (t0 > enter)
                {
                    enter = t0;
                    normal = n;
                }
                leave = Mathf.Min(leave, t1);
                if (enter >= leave)
                    return false;
            }
            if (normal == Vector3.zero)
                return false;
            t = enter;
            return true;
        }
    }
}
