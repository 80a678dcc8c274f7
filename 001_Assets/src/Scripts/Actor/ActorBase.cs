/*
 * Base component for actor objects that caches its own transform, stores the owner and the
 * callbacks that loading and mounting code calls back into, and answers whether a ground point is
 * within move tolerance of it. The load callbacks are written by the setter methods, while
 * bodyTransform and the callback fields are left for derived classes to read or fill. The virtual
 * despawn, destroy and speed-change hooks do nothing here and exist to be overridden.
 */
using UnityEngine;
using UnityCommon;
using ActorSystem;

namespace ActorSystem
{
    public class ActorBase : MonoBehaviour
    {
        public delegate void OnMountSwitch();
        public delegate void OnUnMountFinish();

        /// <summary>
        /// Cached in Awake and read by IsLocationClosedTo, so that check needs Awake to have run
        /// first.
        /// </summary>
        protected Transform this_transform;
        private const string s_POOLNAME = "entity";


        // 身体资源
        protected GameObject bodyAsset;
        /// <summary>
        /// This class never assigns it, so GetBodyTransform returns null until a derived class sets
        /// it.
        /// </summary>
        protected Transform bodyTransform;
        protected OnAttachmentSlotLoadFinish bodyChangeCallback;
        protected OnAttachmentSlotLoadFinish partChangeCallback;
        protected OnAttachmentSlotLoadFinish mountCallBack;

        protected ActorOwner mOwner;
        protected OnMountSwitch mountSwitchCallBack;
        protected OnUnMountFinish unMountCallBack;


        protected virtual void Awake()
        {
            this_transform = transform;
        }


        //设置 不同部位 换装时候 回调
        public void SetBodyLoadCallback(OnAttachmentSlotLoadFinish cb0, OnAttachmentSlotLoadFinish cb1 = null)
        {
            // Both fields are overwritten on every call, so passing only cb0 also clears any part
            // callback set earlier.
            bodyChangeCallback = cb0;
            partChangeCallback = cb1;
        }

        //设置 骑乘回调
        public void SetMountLoadCallBack(OnAttachmentSlotLoadFinish callBack)
        {
            mountCallBack = callBack;
        }

        public void SetMountSwitchCallBack(OnMountSwitch callBack)
        {
            mountSwitchCallBack = callBack;
        }

        public void SetUnMountallBack(OnUnMountFinish callBack)
        {
            unMountCallBack = callBack;
        }

        public void SetOwner(ActorOwner owner)
        {
            mOwner = owner;
        }

        // 获取角色主身体
        public Transform GetBodyTransform()
        {
            return bodyTransform;
        }

        public virtual void DespawnSelf(float delay)
        {
        }

        protected virtual void OnDestroy() { }

        public bool IsLocationClosedTo(float x, float z)
        {
            // Only x and z are compared and height is ignored; for example, an actor at (1, 5, 1)
            // checked against (1, 1) gives distance 0 and returns true.
            float distance = AStarPathFinder.GridMap.Vec2Len(this_transform.position.x, this_transform.position.z, x, z);
            // The comparison is strict, so a point exactly kMoveEpsilon away counts as not close.
            if (distance < AStarPathFinder.GridMap.kMoveEpsilon)
            {
                return true;
            }
            return false;
        }

        protected virtual void OnMoveSpeedChangedWhenMoving() { }
    }
}
