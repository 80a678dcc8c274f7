// Stand-in for Unity's UnityEngine.Physics, RaycastHit and QueryTriggerInteraction (engine not available here): called members only.
namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal = 0,
        Ignore = 1,
        Collide = 2
    }

    public struct RaycastHit
    {
        private Vector3 m_point;
        private Vector3 m_normal;
        private float m_distance;
        private Collider m_collider;

        internal RaycastHit(Vector3 point, Vector3 normal, float distance, Collider collider)
        {
            m_point = point;
            m_normal = normal;
            m_distance = distance;
            m_collider = collider;
        }

        public Vector3 point { get { return m_point; } set { m_point = value; } }
        public Vector3 normal { get { return m_normal; } set { m_normal = value; } }
        public float distance { get { return m_distance; } set { m_distance = value; } }
        public Collider collider { get { return m_collider; } }
        public Transform transform { get { return m_collider != null ? m_collider.transform : null; } }
    }

    public class Physics
    {
        public const int IgnoreRaycastLayer = 4;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        private static readonly bool[,] s_ignoredLayers = new bool[32, 32];

        static Physics()
        {
            ResetStatics();
        }

        internal static void ResetStatics()
        {
            gravity = new Vector3(0f, -9.81f, 0f);
            System.Array.Clear(s_ignoredLayers, 0, s_ignoredLayers.Length);
        }

        public static Vector3 gravity { get; set; }


        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        // The nearest hit among the live colliders on the mask's layers (triggers too, unless told to ignore them).
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                RaycastHit hit;
                if ((layerMask & (1 << collider.gameObject.layer)) != 0 && !(collider.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore)
                    && collider.Raycast(ray, out hit, maxDistance) && (!found || hit.distance < hitInfo.distance))
                {
                    hitInfo = hit;
                    found = true;
                }
            }
            return found;
        }

        /// <summary>
        /// Always false, even where the overload with hitInfo above would hit, unlike Unity, which
        /// tests the same colliders either way.
        /// </summary>
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return false;
        }

        /// <summary>
        /// This and the sphere queries below find nothing in this stub: empty arrays and false.
        /// Unity returns or reports the colliders that the ray, sphere or cast actually touches.
        /// </summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return new RaycastHit[0];
        }

        public static bool SphereCast(Ray ray, float radius, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = new RaycastHit();
            return false;
        }

        public static RaycastHit[] SphereCastAll(Ray ray, float radius, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return new RaycastHit[0];
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return new Collider[0];
        }

        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return false;
        }
    }
}
