/*
 * Places a pooled shadow under an entity. SetupRoot either parents the shadow to the root and
 * disables it, so it simply moves with the root, or, when IsOnGround is set, keeps the root for
 * reference. In that case it parents the shadow under the EntityManager and enables LateUpdate,
 * which each frame drops it onto the grid map's ground below the root and can copy the root's yaw.
 */
using UnityEngine;
using AdvancedInspector;

using SceneMap;
using AStarPathFinder;

namespace GameLogic
{
public class ShadowNode : PoolSystem.PooledAsset
    {
        [SerializeField]
        public Vector3 offset = new Vector3(0.0f, 0.1f, 0.0f); 

        [Inspect]
        protected Transform RootNode = null;
        public bool IsOnGround = false;
        public Texture PlayerShadow;
        public Texture DefaultShadow;
        protected Material material;
        [SerializeField]
        public bool withRotation = false;
        [SerializeField]
        public bool NeedUpdate = false;

        public ShadowNode() : base()
        { 
        }

        public void SetupRoot(Transform root)
        {
            if (!IsOnGround)
            {
                transform.SetParent(root, false);
                enabled = false;
            }
            else
            {
                RootNode = root;
                transform.SetParent(EntityManager.Instance.transform, false);
                enabled = true;
            }
        }

        public bool DetectGround()
        {
            var gridmap = AStarPathFinder.GridMap.Instance;
            var pos = RootNode.position;
            // The root's height goes in by reference, so the ground query may overwrite it;
            // LateUpdate ignores the result and places the shadow anyway.
            bool result = gridmap.DetectGround(pos.x, pos.z, ref pos.y);
            if (withRotation)
            {
                transform.localRotation = Quaternion.Euler(new Vector3(0.0f, RootNode.localEulerAngles.y, 0.0f));
            }
            transform.position = pos;
            return result;
        }

        public void SetPlayerShadow()
        {
            // Reading material gives this renderer its own instance, so the texture and tint don't
            // affect other shadows.
            material = GetComponent<MeshRenderer>().material;

            material.SetTexture("_MainTex", PlayerShadow);
            material.SetColor("_TintColor", new Color(0.3f, 0.3f, 0.3f, 0.3f));

            this.transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
        }

        void LateUpdate()
        {
                DetectGround();
        }
    }
}
