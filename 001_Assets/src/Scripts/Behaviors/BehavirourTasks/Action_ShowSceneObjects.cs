/*
 * Shows or hides the sky texture object at a fixed hierarchy path according to isShow, then
 * succeeds at once.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/StroyStart.png")]
	[TaskCategory("效果")]
    [TaskDescription("剧情动画开启")]
    public class ShowSceneObjects : Action
    {
        [Tooltip("是否显示天空盒片")]
        public bool isShow = false;

        protected GameObject BackGroundGo;

        public override void OnStart()
        {
            // GameObject.Find returns only active objects, so a path whose object is already
            // inactive yields null and nothing changes.
            BackGroundGo = GameObject.Find("ThisMapOnly/LOD2/SkyTexture");
            if (BackGroundGo != null)
            {
                BackGroundGo.SetActive(isShow);
            }
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            
        }
    }
}
