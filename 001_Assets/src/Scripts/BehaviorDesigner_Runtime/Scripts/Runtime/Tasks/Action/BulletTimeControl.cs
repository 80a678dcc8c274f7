/*
 * A behavior-tree action that starts a bullet-time effect with the inspector's ScaleTime and
 * Duration. It reuses a scene object named "BulletTimeTemp" that holds a BulletTimeObj, and
 * creates one the first time.
 */
using GameLogic;
using SceneMap;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskCategory("特效")]
    [TaskIcon("Assets/Icons/BulletTime.png")]
    public class BulletTime : Action
    {
        [Tooltip("当前倍数0-1")]
        public float ScaleTime;
        [Tooltip("持续时间")]
        public float Duration;
        protected float RemoveTimePassed;

        public override void OnStart()
        {
            RemoveTimePassed = 0f;

            BulletTimeObj bullet = null;
            // Finding the object by name lets repeated runs share one BulletTimeObj instead of
            // adding a new object each time.
            GameObject g = GameObject.Find("BulletTimeTemp");
            if (null == g)
            {
                g = new GameObject("BulletTimeTemp");
                bullet = g.AddComponent<BulletTimeObj>();
            }
            else
            {
                bullet = g.GetComponent<BulletTimeObj>();
            }

            // If an existing "BulletTimeTemp" lacks the component, GetComponent returns null and
            // the effect is skipped.
            if (bullet != null)
            {
                bullet.StartBulletTime(ScaleTime, Duration);
            }
        }
    }
}
