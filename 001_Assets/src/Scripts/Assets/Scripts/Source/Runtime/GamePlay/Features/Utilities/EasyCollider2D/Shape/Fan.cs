/*
 * A circular sector on the XZ plane, given by center, facing direction, radius and full opening
 * angle in degrees. Setup fills the fields and derives theta, the half angle in radians, which the
 * intersection tests depend on; setting Angle through the property leaves theta unchanged.
 * Intersect and IntersectCircle report the center distance in dst and hand the test to
 * IsSectorDiskIntersect, which treats a point as a disk of radius zero.
 */
namespace EasyCollider2D
{
    using UnityEngine;
    using AdvancedInspector;


    // Sector is equal to Fan
    public class Fan
    {
        [Inspect]
        public Vector2 Forward
        {
            get { return forward; }
            set { forward = value; }  
        }

        [Inspect]
        public Vector2 Center
        {
            get { return center; }
            set { center = value; }  
        }

        [Inspect]
        public float Radius
        {
            get { return radius; }
            set { radius = value; }  
        }

        [Inspect]
        public float Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        /// <summary>
        /// Rotates the unit vector (0,1) counterclockwise by angle degrees, giving (-sin a, cos a),
        /// and does not use forward. Example: angle 90 gives about (-1, 0).
        /// </summary>
        public Vector2 Right()
        {
            var rad = (angle) * Mathf.Deg2Rad ;
            var cosv = Mathf.Cos(rad);
            var sinv = Mathf.Sin(rad);
            var xPrime = cosv * 0 - sinv * 1;
            var yPrime = sinv * 0 + cosv * 1;

            return new Vector2(xPrime, yPrime);
        }

        public void Setup(Vector3 c, Vector3 f, float r, float angle)
        {
            // Stored as given. The intersection test assumes forward has unit length, and Setup
            // does not normalize it.
            forward = new Vector2(f.x, f.z);
            center = new Vector2(c.x, c.z);
            radius = r;
            Angle = angle;

            theta = angle * 0.5f * Mathf.Deg2Rad;
        }

        private static float SegmentPointSqrDistance(Vector2 x0, Vector2 u, Vector2 x)
        {
            float d = Vector2.Dot(x - x0, u) / u.sqrMagnitude;
            return (x - (x0 + Mathf.Clamp(d, 0, 1) * u)).sqrMagnitude;
        }

        private static bool IsSectorDiskIntersect(Vector2 a, Vector2 u, float theta, float l, Vector2 c, float r)
        {
            // a is the apex, u the facing unit vector, theta the half angle and l the radius; c
            // and r describe the disk. Anything farther than l + r fails at once.
            Vector2 b = c - a;
            float w = l + r;
            if (b.sqrMagnitude > w * w)
                return false;
            float bu = Vector2.Dot(b, u);
            float bvComponent = Mathf.Abs(Vector2.Dot(b, new Vector2(-u.y, u.x)));
            // If the direction to the disk center lies inside the opening, the distance check
            // above already proves contact.
            if (bu > b.magnitude * Mathf.Cos(theta))
                return true;
            // Otherwise the disk center is folded to the upper side of u, and contact holds if the
            // disk reaches the edge from the apex to l(cos theta, sin theta). Example: u (1,0),
            // theta 45 degrees, l 5, disk at (0,3) with radius 1. The closest edge point is
            // (1.5,1.5), and the squared distance 4.5 exceeds 1, so there is no contact.
            Vector2 m = l * new Vector2(Mathf.Cos(theta), Mathf.Sin(theta));
            Vector2 n = new Vector2(bu, bvComponent);
            return (SegmentPointSqrDistance(Vector2.zero, m, n) <= r * r);
        }

        public bool Intersect(Vector3 point, ref float ref_angle, ref float dst)
        {
            // ref_angle is not written, and dst is set whether or not the test passes.
            var direction = new Vector2(center.x - point.x, center.y - point.z);
            dst = direction.magnitude;
            return IsSectorDiskIntersect(center, forward, theta, radius, new Vector2(point.x, point.z), 0);
        }

        public bool IntersectCircle(Vector3 input_point, float input_radius, ref float ref_angle, ref float dst)
        {
            var direction = new Vector2(center.x - input_point.x, center.y - input_point.z);
            dst = direction.magnitude;
            return IsSectorDiskIntersect(center, forward, theta, radius, new Vector2(input_point.x, input_point.z), input_radius);
        }

        public void DrawGizmos()
        {
            float height = 0;
            EasyCollider2DUtils.s_GetHeight(center.x, center.y, ref height);
            height += 0.5f;

            // 0.017453292 is the degrees-to-radians factor, so radians is half the opening.
            // Rotating forward by plus and minus that amount gives the two edge lines. Example:
            // forward (0,1), angle 90 and radius 2 give edges ending near (-1.41,1.41) and
            // (1.41,1.41) from the center.
            float radians = 0.017453292f * angle * 0.5f;
            float cosv = Mathf.Cos(radians);
            float sinv = Mathf.Sin(radians);

            float xPrime = cosv * forward.x - sinv * forward.y;
            float yPrime = sinv * forward.x + cosv * forward.y;

            xPrime *= radius;
            yPrime *= radius;

            Gizmos.DrawLine(new Vector3(center.x, height, center.y), new Vector3(xPrime + center.x, height, yPrime + center.y));

            cosv = Mathf.Cos(-radians);
            sinv = Mathf.Sin(-radians);

            xPrime = cosv * forward.x - sinv * forward.y;
            yPrime = sinv * forward.x + cosv * forward.y;

            xPrime *= radius;
            yPrime *= radius;

            Gizmos.DrawLine(new Vector3(center.x, height, center.y), new Vector3(xPrime + center.x, height, yPrime + center.y));

            EasyCollider2DUtils.s_DrawFan(new Vector3(center.x, height, center.y), new Vector3(forward.x, 0, forward.y), Vector3.up, Color.yellow, radius, (int)angle);
        }

        public void DrawDebug()
        {
            EasyCollider2DUtils.s_DebugFan(new Vector3(center.x, 0, center.y), new Vector3(forward.x, 0, forward.y), Vector3.up, Color.yellow, radius, (int)angle);
        }

        // Center, y is ignored
        private Vector2 center;

        // Unit vector
        private Vector2 forward;

        private float radius;

        // angle = deg
        private float angle;

        // theta = rad
        private float theta;
    }
}
