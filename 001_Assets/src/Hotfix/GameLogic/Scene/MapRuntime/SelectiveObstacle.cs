/*
 * Lets a NavMeshObstacle be switched on and off at runtime and tags it with an obstacle type and
 * an integer parameter chosen in the inspector. Init, run from the inspector, sets the obstacle up
 * as a carving box of 1×100×1 and moves the object to the wall layer. Awake then disables the
 * obstacle, so it stays off until SetActive(true) is called.
 */
using UnityEngine;
using UnityEngine.AI;

namespace SceneMap
{
    /// <summary>
    /// ED中有些自动生成的障碍物可能需要挖洞，这样的话就可以选择这个障碍物来覆盖显示的类型
    /// </summary>
    [RequireComponent(typeof(NavMeshObstacle))]
    public class SelectiveObstacle : MonoBehaviour
    {
        [AdvancedInspector.Group("设置")]
        [AdvancedInspector.Descriptor(Name = "选择障碍类型")]
        public eSelectiveObstacleType mType = eSelectiveObstacleType.StandPoint;


        [AdvancedInspector.Group("设置")]
        [AdvancedInspector.Descriptor(Name = "参数")]
        public int mValue;


        private NavMeshObstacle mObstacle;

        [AdvancedInspector.Inspect]
        [AdvancedInspector.Descriptor(Name = "初始化(先点我!)")]
        public void Init()
        {
            NavMeshObstacle obstacle = this.GetComponent<NavMeshObstacle>();
            if (obstacle == null)
            {
                obstacle = this.gameObject.AddComponent<NavMeshObstacle>();
            }
            obstacle.shape = NavMeshObstacleShape.Box;
            obstacle.center = Vector3.zero;
            obstacle.size = new Vector3(1, 100, 1);

            // Carving cuts the box out of the NavMesh. With carveOnlyStationary set, carving
            // updates only after the obstacle has moved less than 0.1 units for 0.5 seconds.
            obstacle.carving = true;
            obstacle.carveOnlyStationary = true;
            obstacle.carvingMoveThreshold = 0.1f;
            obstacle.carvingTimeToStationary = 0.5f;

            this.gameObject.layer = SceneDefault.LAYER_WALL;
        }

        private void Awake()
        {
            mObstacle = this.GetComponent<NavMeshObstacle>();
            mObstacle.enabled = false;
        }

        public void SetActive(bool value)
        {
            if (mObstacle.enabled != value)
            {
                mObstacle.enabled = value;
            }
        }
    }
}
