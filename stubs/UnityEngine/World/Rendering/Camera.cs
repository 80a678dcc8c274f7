// Stand-in for Unity's UnityEngine.Camera (engine not available here): called members only.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        private float m_aspect = -1f;

        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public int cullingMask { get; set; } = -1;
        public float depth { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                var cameras = Object.FindObjectsOfType<Camera>();
                if (cameras == null)
                {
                    return null;
                }
                foreach (var camera in cameras)
                {
                    if (camera != null && camera.isActiveAndEnabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Rect pixelRect
        {
            get
            {
                float w = targetTexture != null ? targetTexture.width : Screen.width;
                float h = targetTexture != null ? targetTexture.height : Screen.height;
                var r = rect;
                return new Rect(r.x * w, r.y * h, r.width * w, r.height * h);
            }
        }

        public float aspect
        {
            get
            {
                if (m_aspect > 0f)
                {
                    return m_aspect;
                }
                var pr = pixelRect;
                return pr.height > 0f && pr.width > 0f ? pr.width / pr.height : 1f;
            }
            set { m_aspect = value; }
        }

        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                Vector3 position;
                Quaternion rotation;
                GetPose(out position, out rotation);
                return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * Matrix4x4.TRS(position, rotation, Vector3.one).inverse;
            }
        }

        /// <summary>
        /// Draws nothing and leaves targetTexture untouched, unlike Unity, which renders the
        /// camera's view once on this call. Settings such as clearFlags, cullingMask and
        /// backgroundColor are only stored.
        /// </summary>
        public void Render()
        {
        }

        private void GetPose(out Vector3 position, out Quaternion rotation)
        {
            var t = transform;
            position = t != null ? t.position : Vector3.zero;
            rotation = t != null ? t.rotation : Quaternion.identity;
        }

        private void HalfExtents(float distance, out float halfWidth, out float halfHeight)
        {
            if (orthographic)
            {
                halfHeight = orthographicSize;
            }
            else
            {
                halfHeight = distance * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            }
            halfWidth = halfHeight * aspect;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 camPosition;
            Quaternion camRotation;
            GetPose(out camPosition, out camRotation);
            Vector3 local = Quaternion.Inverse(camRotation) * (position - camPosition);
            float distance = local.z;
            if (!orthographic && Mathf.Abs(distance) < 1e-6f)
            {
                distance = distance < 0f ? -1e-6f : 1e-6f;
            }
            float halfWidth;
            float halfHeight;
            HalfExtents(distance, out halfWidth, out halfHeight);
            return new Vector3(local.x / halfWidth * 0.5f + 0.5f, local.y / halfHeight * 0.5f + 0.5f, local.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 camPosition;
            Quaternion camRotation;
            GetPose(out camPosition, out camRotation);
            float halfWidth;
            float halfHeight;
            HalfExtents(position.z, out halfWidth, out halfHeight);
            var local = new Vector3((position.x * 2f - 1f) * halfWidth, (position.y * 2f - 1f) * halfHeight, position.z);
            return camPosition + camRotation * local;
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            var pr = pixelRect;
            return new Vector3(
                pr.width != 0f ? (position.x - pr.x) / pr.width : 0f,
                pr.height != 0f ? (position.y - pr.y) / pr.height : 0f,
                position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            var pr = pixelRect;
            return new Vector3(pr.x + position.x * pr.width, pr.y + position.y * pr.height, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 near = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 further = ViewportToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1f));
            return new Ray(near, further - near);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }
}
