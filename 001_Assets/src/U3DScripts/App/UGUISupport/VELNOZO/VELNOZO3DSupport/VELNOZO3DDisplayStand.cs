/*
 * Keeps 3D models lined up with a 2D UI element. Each LateUpdate moves this transform to the point
 * in the 3D camera's world that lies under the UI element's screen position, m_distanceZ along the
 * camera's forward direction. Initialize, or SetTarget, and a camera must be set before the first
 * LateUpdate, because SnapToTarget reads the camera, the canvas and the target. Loaded prefabs are
 * cloned under this transform, passed to Apply, tracked in m_loadedGameObject and then returned to
 * the caller; RevertAll and DestroyAllLoaded act on that list.
 */
using UnityEngine;
using Loaders;
using UnityEngine.UI;
using System.Collections.Generic;

namespace VELNOZO
{
    public class VELNOZO3DDisplayStand : AssetMultiGameObjectRefLoaderMono
    {
        public float m_distanceZ = 20;
        public RectTransform m_gui2DRoot;
        public int m_depthOffset;
        public bool m_tracing;
        public Transform m_modelRoot;

        protected Transform m_thisTransform;
        protected Camera m_gui3DCamera;
        protected Canvas m_gui3DCanvas;

        /// <summary>
        /// Only the latest caller's callback is stored, so every load that completes reports to the
        /// callback of the most recent LoadGameObject call.
        /// </summary>
        protected LoadAssetMultiCallback<GameObject> m_loadCallback;
        protected int m_usingLayer;
        protected List<GameObject> m_loadedGameObject = new List<GameObject>();

        protected override void Awake()
        {
            base.Awake();

            m_thisTransform = transform;
        }

        protected void LateUpdate()
        {
            SnapToTarget();
        }

        public Camera gui3DCamera
        {
            get { return m_gui3DCamera; }
        }

        public void Initialize(Camera camera)
        {
            m_gui3DCamera = camera;
            if (m_gui2DRoot != null)
            {
                // Uses the root canvas above the 2D target; its render mode decides which
                // conversion SnapToTarget applies.
                m_gui3DCanvas = m_gui2DRoot.GetComponentInParent<Canvas>().rootCanvas;
            }
        }

        virtual public void Apply(GameObject newGO)
        {
        }

        virtual public void Revert(GameObject newGO)
        {
        }

        virtual public void RevertAll()
        {
            for (int ii = 0; ii < m_loadedGameObject.Count; ++ii)
            {
                Revert(m_loadedGameObject[ii]);
            }
        }

        virtual public void DestroyAllLoaded()
        {
            for (int ii = 0; ii < m_loadedGameObject.Count; ++ii)
            {
                Destroy(m_loadedGameObject[ii].gameObject);
            }

            m_loadedGameObject.Clear();
            // Called after the list is cleared, so the tracked list is already empty when
            // OnDespawn runs.
            OnDespawn();
        }

        public void SetTarget(RectTransform target, int depthOffset)
        {
            m_gui2DRoot = target;
            m_gui3DCanvas = m_gui2DRoot.GetComponentInParent<Canvas>().rootCanvas;

            m_depthOffset = depthOffset;

            // Adds a MonoEnableTracker to the target only when it has none, so repeated calls do
            // not stack components.
            Common.MonoEnableTracker tracker = target.GetComponent<Common.MonoEnableTracker>();
            if (tracker == null)
                tracker = target.gameObject.AddComponent<Common.MonoEnableTracker>();

            SnapToTarget();
        }

        virtual public void SetLayer(int layer)
        {
            m_usingLayer = layer;
            // Layer -1 sets the culling mask to 0, so the 3D camera renders no layers.
            if (layer == -1)
            {
                m_gui3DCamera.cullingMask = 0;
            }
        }

        public void SnapToTarget()
        {
            // In overlay mode the rect's world position is already in screen pixels, so it goes
            // straight to ScreenToWorldPoint and is then pushed forward by m_distanceZ.
            if (m_gui3DCanvas.renderMode == RenderMode.ScreenSpaceOverlay)
            {
                Vector3 worldPos =m_gui2DRoot.position;
                Vector3 finalPos = m_gui3DCamera.ScreenToWorldPoint(worldPos);
                m_thisTransform.position = new Vector3(finalPos.x,  finalPos.y, finalPos.z) 
                    + m_gui3DCamera.transform.forward * m_distanceZ ;
                return;
            }
            // Other modes first map the rect to screen pixels through the canvas camera.
            Vector2 screenPos = RectTransformUtility.WorldToScreenPoint(m_gui3DCanvas.worldCamera, m_gui2DRoot.position);
            if (m_gui3DCamera.orthographic)
            {
                // The Vector2 becomes a Vector3 with z 0, so the point lies on the camera plane
                // before the forward offset is added.
                Vector3 finalPos = m_gui3DCamera.ScreenToWorldPoint(screenPos);
                m_thisTransform.position = new Vector3(finalPos.x, finalPos.y, finalPos.z) + m_gui3DCamera.transform.forward * m_distanceZ;
            }
            else
            {
                // A perspective camera places the model m_distanceZ along the ray through the
                // screen point, so it stays under the UI element at any position on screen.
                Ray screenPoint = m_gui3DCamera.ScreenPointToRay(screenPos);
                m_thisTransform.position = screenPoint.origin + screenPoint.direction * m_distanceZ;
            }
        }

        public override void LoadGameObject(string assetbundleName, string assetName, int id, LoadAssetMultiCallback<GameObject> callback, bool syncLoad = true, int cache = 0, AssetBundleBuilder.eABLoadPriority priority = AssetBundleBuilder.eABLoadPriority.eMid)
        {
            m_loadCallback = callback;
            // Routes completion through OnLoadGameObject so each clone is placed and tracked
            // before the caller's callback sees it.
            m_assetRefHolder.LoadGameObject(assetbundleName, assetName, id, OnLoadGameObject, syncLoad,cache,priority);
        }

        protected void OnLoadGameObject(int id, GameObject prefab)
        {
            // The clone is parented to this transform, so it follows every SnapToTarget move.
            GameObject go = CloneUtility.CloneGameObject(prefab, m_thisTransform, false);
            Apply(go);

            m_loadedGameObject.Add(go);
            m_loadCallback(id, go);
        }
    }
}
