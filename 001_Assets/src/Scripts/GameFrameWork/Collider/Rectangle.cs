/*
 * Models a rotatable rectangle on the world XZ plane and answers point and circle hit tests
 * against it. Setup, or the Center, Offset, Width and Height properties, fill the shared state.
 * That state is center (world x and z), an offset, an angle kept in radians, and absolute
 * left/right/bottom/top bounds around center plus offset. Each test takes a point relative to
 * center and rotates it through PointToRectangleSpace, which adds center back, then compares it
 * with that state. Width and Height fix center and offset into the bounds when set, so Center and
 * Offset must be set first; later changes leave the bounds, which Intersect reads directly, where
 * they were.
 */
using AdvancedInspector;
using UnityEngine;

namespace EasyCollider2D
{
    public class Rectangle
    {
        //旋转角度
        private float rad;

        /// <summary>
        /// Absolute positions, not extents: left and right are world x values, bottom and top world
        /// z values, placed around center plus offset when last set.
        /// </summary>
        private float left;

        private float right;

        private float bottom;

        private float top;

        /// <summary>
        /// x holds world x and y holds world z, as Setup copies them from a Vector3.
        /// </summary>
        private Vector2 center = default(Vector2);

        /// <summary>
        /// Shift from center to the rectangle's middle; DrawGizmos rotates it with the corners, so
        /// the body swings about center.
        /// </summary>
        private Vector2 offset = default(Vector2);
        [Inspect]
        public Vector2 Center
        {
            get
            {
                return center;
            }
            set
            {
                center = value;
            }
        }

        [Inspect]
        public Vector2 Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }

        [Inspect]
        public float Angle
        {
            get
            {
                // Radians to degrees, e.g. rad π/2 reads as 90.
                return rad * 57.29578f;
            }
            set
            {
                rad = 0.017453292f * value;
            }
        }

        [Inspect]
        public float Width
        {
            get
            {
                return right - left;
            }
            set
            {
                // Half the width either side of center.x + offset.x; e.g. center.x 10, offset.x 2,
                // width 4 gives left 10, right 14.
                float num = value * 0.5f;
                float num2 = center.x + offset.x;
                left = num2 - num;
                right = num2 + num;
            }
        }

        [Inspect]
        public float Height
        {
            get
            {
                return top - bottom;
            }
            set
            {
                float num = value * 0.5f;
                float num2 = center.y + offset.y;
                bottom = num2 - num;
                top = num2 + num;
            }
        }

        /// <summary>
        /// The unit vector (1, 0) rotated by -rad, i.e. (cos rad, -sin rad); rad 0 gives (1, 0).
        /// </summary>
        public Vector2 Right()
        {
            float num = Mathf.Cos(-rad);
            float num2 = Mathf.Sin(-rad);
            return new Vector2(num * 1f - num2 * 0f, num2 * 1f + num * 0f);
        }

        /// <summary>
        /// Takes ct.x and ct.z as center and angle in degrees, and lays the bounds around ct plus
        /// of. Example: ct (0, 5, 0), of (1, 0), width 2, height 4 gives left 0, right 2, bottom
        /// -2, top 2.
        /// </summary>
        public void Setup(Vector3 ct, Vector2 of, float width, float height, float angle)
        {
            float num = height * 0.5f;
            float num2 = width * 0.5f;
            float num3 = ct.x + of.x;
            float num4 = ct.z + of.y;
            center.x = ct.x;
            center.y = ct.z;
            offset = of;
            Angle = angle;
            left = num3 - num2;
            right = num3 + num2;
            top = num4 + num;
            bottom = num4 - num;
        }

        /// <summary>
        /// Standard 2D rotation of (px, py) by rad, then center is added, so callers pass a point
        /// relative to center and get a world point to compare with the absolute bounds.
        /// </summary>
        public void PointToRectangleSpace(float px, float py, out float tx, out float ty)
        {
            float a = rad;
            float num = Mathf.Cos(a);
            float num2 = Mathf.Sin(a);
            tx = num * px - num2 * py + center.x;
            ty = num2 * px + num * py + center.y;
        }

        /// <summary>
        /// (0, 1) rotated by rad, i.e. (-sin rad, cos rad).
        /// </summary>
        public Vector2 Forward()
        {
            float num = Mathf.Cos(rad);
            float num2 = Mathf.Sin(rad);
            return new Vector2(num * 0f - num2 * 1f, num2 * 0f + num * 1f);
        }

        /// <summary>
        /// Writes the foot of the perpendicular from pOut onto the line through pLine with slope k,
        /// by intersecting it with the slope -1/k line through pOut. Example: pLine (0, 0), k 1,
        /// pOut (2, 0) gives (1, 1).
        /// </summary>
        public static void GetProjectivePoint(Vector2 pLine, float k, Vector2 pOut, ref Vector2 pProject)
        {
            // A horizontal line has no finite -1/k, so the projection keeps pOut.x and takes
            // pLine.y.
            if (k == 0f)
            {
                pProject.x = pOut.x;
                pProject.y = pLine.y;
                return;
            }
            pProject.x = (k * pLine.x + pOut.x / k + pOut.y - pLine.y) / (1f / k + k);
            pProject.y = -1f / k * (pProject.x - pOut.x) + pOut.y;
        }

        /// <summary>
        /// Edges count as inside. On a hit dst is the distance from center, unrotated and ignoring
        /// offset; on a miss dst is left untouched.
        /// </summary>
        public bool Intersect(Vector3 point, ref float dst)
        {
            float num = 0f;
            float num2 = 0f;
            float px = point.x - center.x;
            float py = point.z - center.y;
            PointToRectangleSpace(px, py, out num, out num2);
            if (num >= left && num <= right && num2 >= bottom && num2 <= top)
            {
                dst = Mathf.Sqrt(px * px + py * py);
                return true;
            }
            return false;
        }

        public bool IntersectCircle(Vector3 input_point, float input_radius, ref float dst)
        {
            float num = 0f;
            float num2 = 0f;
            float num3 = center.x + offset.x;
            float num4 = center.y + offset.y;
            float num5 = input_point.x - center.x;
            float num6 = input_point.z - center.y;
            PointToRectangleSpace(num5, num6, out num, out num2);
            // Distances of the circle center from the rectangle middle along the rectangle's own
            // axes.
            float num7 = Mathf.Abs(num - num3);
            float num8 = Mathf.Abs(num2 - num4);
            float num9 = Width * 0.5f;
            float num10 = Height * 0.5f;
            if (num7 > num9 + input_radius)
            {
                return false;
            }
            if (num8 > num10 + input_radius)
            {
                return false;
            }
            // Inside the band of either half extent counts as a hit, with dst set to that axis
            // distance.
            if (num7 <= num9)
            {
                dst = num7;
                return true;
            }
            if (num8 <= num10)
            {
                dst = num8;
                return true;
            }
            // Only the corner region is left. Example: width 4, height 2, radius 1, num7 2.5, num8
            // 1.5 gives gaps 0.5 and 0.5, 0.5 ≤ 1, a hit with dst about 0.71.
            float num11 = num7 - num9;
            float num12 = num8 - num10;
            float num13 = num11 * num11 + num12 * num12;
            float num14 = input_radius * input_radius;
            bool result = num13 <= num14;
            if (result)
            {
                dst = Mathf.Sqrt(num13);
            }
            return result;
        }

        /// <summary>
        /// Corners are built around offset, turned about the Y axis by Angle, then moved to center
        /// at the y that s_GetHeight writes, lifted 0.5.
        /// </summary>
        public void DrawGizmos()
        {
            float num = 0f;
            EasyCollider2DUtils.s_GetHeight(center.x, center.y, ref num);
            num += 0.5f;
            float num2 = Height * 0.5f;
            float num3 = Width * 0.5f;
            Vector3 a = new Vector3(offset.x - num3, 0f, offset.y - num2);
            Vector3 a2 = new Vector3(offset.x + num3, 0f, offset.y - num2);
            Vector3 a3 = new Vector3(offset.x - num3, 0f, offset.y + num2);
            Vector3 a4 = new Vector3(offset.x + num3, 0f, offset.y + num2);
            Quaternion rotation = Quaternion.Euler(new Vector3(0f, Angle, 0f));
            a = rotation * a;
            a2 = rotation * a2;
            a3 = rotation * a3;
            a4 = rotation * a4;
            Gizmos.color = Color.yellow;
            Vector3 vector = new Vector3(center.x, num, center.y);
            Gizmos.DrawLine(vector + a, vector + a2);
            Gizmos.DrawLine(vector + a3, vector + a4);
            Gizmos.DrawLine(vector + a, vector + a3);
            Gizmos.DrawLine(vector + a2, vector + a4);
        }

        public Rectangle()
        {
        }
    }
}
