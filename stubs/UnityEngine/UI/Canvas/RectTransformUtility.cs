// Stand-in for Unity's UnityEngine.RectTransformUtility (engine not available here): called members only.
namespace UnityEngine
{
    // Plain geometry: a screen point becomes a ray (from the camera, or straight along +z for an overlay canvas)
    // that meets the rectangle's plane.
    public sealed class RectTransformUtility
    {
        private RectTransformUtility()
        {
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = new Vector3(0f, 0f, 0f);
            if (rect == null)
            {
                return false;
            }
            Vector3 origin;
            Vector3 direction;
            if (cam == null)
            {
                origin = new Vector3(screenPoint.x, screenPoint.y, -100f);
                direction = new Vector3(0f, 0f, 1f);
            }
            else
            {
                Ray ray = cam.ScreenPointToRay(new Vector3(screenPoint.x, screenPoint.y, 0f));
                origin = ray.origin;
                direction = ray.direction;
            }
            Vector3 normal = rect.rotation * new Vector3(0f, 0f, -1f);
            Vector3 planePoint = rect.position;
            float denominator = normal.x * direction.x + normal.y * direction.y + normal.z * direction.z;
            if (Mathf.Abs(denominator) < 1e-6f)
            {
                return false;
            }
            float distance = (normal.x * (planePoint.x - origin.x) + normal.y * (planePoint.y - origin.y) + normal.z * (planePoint.z - origin.z)) / denominator;
            if (distance < 0f)
            {
                return false;
            }
            worldPoint = new Vector3(origin.x + direction.x * distance, origin.y + direction.y * distance, origin.z + direction.z * distance);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = new Vector2(0f, 0f);
            Vector3 worldPoint;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out worldPoint))
            {
                return false;
            }
            Vector3 local = rect.InverseTransformPoint(worldPoint);
            localPoint = new Vector2(local.x, local.y);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint)
        {
            return RectangleContainsScreenPoint(rect, screenPoint, null);
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            if (!ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local))
            {
                return false;
            }
            Rect r = rect.rect;
            return local.x >= r.x && local.x < r.x + r.width && local.y >= r.y && local.y < r.y + r.height;
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null)
            {
                return new Vector2(worldPoint.x, worldPoint.y);
            }
            Vector3 screen = cam.WorldToScreenPoint(worldPoint);
            return new Vector2(screen.x, screen.y);
        }
    }
}
