/*
 * A circle on the XZ plane, kept as a Vector2 whose y holds world z. Intersect and IntersectCircle
 * use a strict less-than, so a point exactly on the edge, or circles that only touch, do not
 * count. r receives the center distance only on a hit.
 */
namespace EasyCollider2D
{
    using AdvancedInspector;
    using UnityEngine;
    public class Circle
    {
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

        public void Setup(Vector3 c, float r)
        {
            center = new Vector2(c.x, c.z);
            radius = r;
        }

        public bool Intersect(float x, float y, ref float r)
        {
            var direction = new Vector2(center.x - x, center.y - y);
            var dst = direction.magnitude;
            // Example: center (0,0) and radius 2 with point (1,1) give dst about 1.41, which is a
            // hit. Point (2,0) gives dst 2, which is not a hit.
            if (dst < radius)
            {
                r = dst;
                return true;
            }

            return false;
        }

        public bool IntersectCircle(Vector3 input_point, float input_radius, ref float r)
        {
            var direction = new Vector2(center.x - input_point.x, center.y - input_point.z);
            var dst = direction.magnitude;
            if (dst < radius + input_radius)
            {
                r = dst;
                return true;
            }

            return false;
        }

        public void DrawGizmos()
        {
            float height = 0;
            EasyCollider2DUtils.s_GetHeight(center.x, center.y, ref height);
            // The height hook's return value is ignored. If the hook does not write y, the circle
            // is drawn 0.5 above zero.
            height += 0.5f;
            EasyCollider2DUtils.s_DrawCircle(new Vector3(center.x, height, center.y), Color.yellow, radius);
        }


        // Center, y is ignored
        private Vector2 center;

        private float radius;

    }
}
