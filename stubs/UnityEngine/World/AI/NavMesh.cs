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

        public void ClearCorners()
        {
            m_corners = new Vector3[0];
        }
    }

    public class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = NavMeshHit.Nothing();
            return false;
        }

        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            hit = NavMeshHit.Nothing();
            return false;
        }

        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = targetPosition;
            hit.distance = Vector3.Distance(sourcePosition, targetPosition);
            return false;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            if (path != null)
            {
                path.ClearCorners();
                path.status = NavMeshPathStatus.PathInvalid;
            }
            return false;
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
    }
}
