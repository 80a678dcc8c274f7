/*
 * Base behavior task for effects. OnStart plays EffectID at EffectLODLevel, stores the effect's
 * handle in EffectHandle and places it under GameEffectMgr.Root at Position. OnUpdate either
 * succeeds at once or, when DelayRemoveTime is positive, stays Running until the delay passes and
 * then asks the effect found through EffectHandle to sleep. OnBehaviorComplete can do the same
 * when RemoveWhenComplete is set. Subclasses replace OnStart and reset RemoveTimePassed there.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using GameEffects;
using UnityCommon;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskIcon("Assets/Icons/PlayEffectBase.png")]
    [TaskCategory("特效")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    public class PlayEffectBase : Action
    {
        [Tooltip("特效ID")]
        public SharedInt EffectID = 1;

        [Tooltip("当前特效")]
        public SharedInt EffectHandle;

        [Tooltip("特效位置")]
        public SharedVector3 Position;

        [Tooltip("特效挂机点位置")]
        public SharedString EffectHPName;

        [Tooltip("特效GUID")]
        public SharedString EffectGUID;

        [HideInInspector]
        public EffectPtr RunningEffect;

        public float DelayRemoveTime;

        public eEffectGUIDAccessor EffectGUIDAccessor;

        public string BallisticsName;

        public int BallisticsIndex;

        /// <summary>
        /// Seconds counted by OnUpdate toward DelayRemoveTime; the base OnStart does not reset it,
        /// only the subclasses do.
        /// </summary>
        protected float RemoveTimePassed = 0;

        [Tooltip("BehaviorTree完成时,同时销毁特效对象")]
        public bool RemoveWhenComplete;

        [Tooltip("特效细节等级")]
        public int EffectLODLevel = 0;

        public override void OnStart()
        {
            EffectObject effect = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(EffectID.Value, (byte)EffectLODLevel);
            if (effect != null)
            {
                EffectHandle.Value = effect.Handle;
                // Parenting keeps local values, so the world position is written afterwards to
                // land exactly on Position whatever Root's transform is.
                effect.transform.SetParent(GameEffectMgr.Root,false);
                effect.transform.position = this.Position.Value;
            }
        }

        public override TaskStatus OnUpdate()
        {
            // Example: with DelayRemoveTime 2 at about 30 frames per second, the task stays
            // Running for roughly 60 frames. A zero or negative delay succeeds on the first update
            // and leaves the effect playing.
            if (DelayRemoveTime > 0)
            {
                RemoveTimePassed += Time.deltaTime;
                if (RemoveTimePassed > DelayRemoveTime)
                {
                    int handle = EffectHandle.Value;
                    EffectObjectBase effect = null;
                    // If the effect is already gone, the lookup fails and the task still succeeds.
                    if (SharedSingletonBehaviour<GameEffectMgr>.Instance.FindEffect(handle,out effect))
                    {
                        effect.RequestSleep(true);
                    }
                    return TaskStatus.Success;
                }
                else
                {
                    return TaskStatus.Running;
                }
            }

            return TaskStatus.Success;
        }

        public override void OnBehaviorComplete()
        {
            if (RemoveWhenComplete)
            {
                int handle = EffectHandle.Value;
                EffectObjectBase effect = null;
                // A zero handle means nothing was recorded, so the lookup is skipped.
                if (handle != 0 && SharedSingletonBehaviour<GameEffectMgr>.Instance.FindEffect(handle, out effect))
                {
                    effect.RequestSleep(true);
                }
            }

            // Cleared whether or not the effect was put to sleep.
            RunningEffect = null;
        }
    }
}
