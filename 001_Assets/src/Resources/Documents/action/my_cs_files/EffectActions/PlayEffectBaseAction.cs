/*
 * Base for effect-playing actions. It plays an effect by EffectID through GameEffectMgr, parents
 * it under GameEffectMgr.Root at Position, and keeps the returned handle in shared variable slot 0
 * so later steps can look the effect up. OnUpdate succeeds at once or, when DelayRemoveTime is
 * positive, adds up frame time and asks the effect to sleep once that delay is exceeded. At runner
 * completion, RemoveWhenComplete puts the effect to sleep the same way.
 * PlayEffectOnGameObjectAction replaces OnStart and reuses this removal logic.
 */
using System;
using UnityEngine;
using UnityCommon;
using GameEffects;
using ConfigData;
using Framework;

namespace ActionSystem
{
    //-------------------------------------------------------------------
    /// <summary>
    /// 这是个基础特效播放模块，目前不会直接挂在creature上使用，需要新加功能派生这
    /// </summary>
    public class PlayEffectBaseAction : Action
    {
        /// <summary>
        /// shared variable 
        /// </summary>
        protected int EffectHandle
        {
            get
            {
                return GetSharedVariable<int>(0);
            }
            set
            {
                SetSharedVariable(0, value);
            }
        } // 0
        /// <summary>
        /// Shared slot 1; passed straight to PlayEffect in OnStart.
        /// </summary>
        public int EffectID
        {
            get
            {
                return GetSharedVariable<int>(1);
            }
            set
            {
                SetSharedVariable(1, value);
            }
        }          // <= 0 then do not use raw id   1
        public string EffectGUID
        {
            get
            {
                return GetSharedVariable<string>(2);
            }
            set
            {
                SetSharedVariable(2, value);
            }
        }
        /// <summary>
        /// 这里是选择哪个物理去进行表现
        /// </summary>
        public Vector3 Position;
        public string EffectHPName;
        /// <summary>
        /// Seconds of frame time after which OnUpdate puts the effect to sleep; zero or less makes
        /// OnUpdate succeed at once.
        /// </summary>
        public float DelayRemoveTime = 0.0f;
        public bool RemoveWhenComplete = false;
        /// <summary> 0~2  0: best, 1: medium, 2: best</summary>
        public int EffectLODLevel = 0;
        /// <summary>
        /// 0 use sharedvalue 1 use editor set value
        /// 无需考虑使用sharedvalue的情况，且editor上不打算使用下面的参数 先避免Effect ActionData的多套投射问题，只补充了下 EffectLODLevel的支持
        /// </summary>
        public GameEffects.eEffectGUIDAccessor EffectGUIDAccessor;
        //ballistics
        public String BallisticsName;
        public int BallisticsIndex;
        protected EffectPtr RunningEffect;
        /// <summary>
        /// Adds up Time.deltaTime in OnUpdate; PlayEffectOnGameObjectAction resets it in its
        /// OnStart.
        /// </summary>
        protected float RemoveTimePassed = 0;

        //-------------------------------------------------------------------
        public override ActionType typeid
        {
            get
            {
                return ActionType.PlayEffectBase;
            }
        }


        //-------------------------------------------------------------------
        public override void ReadActionData(ActionData data)
        {
            // Read order after the base data: position, node name, delay, remove flag, LOD level,
            // GUID accessor, ballistics name and index. Derived actions read their own fields
            // after these.
            base.ReadActionData(data);
            Position = data.ReadVector3();
            EffectHPName = data.ReadString();
            DelayRemoveTime = data.ReadFloat();
            RemoveWhenComplete = data.ReadBool();
            EffectLODLevel = data.ReadInt32();
            EffectGUIDAccessor = (eEffectGUIDAccessor)data.ReadInt32();
            BallisticsName = data.ReadString();
            BallisticsIndex = data.ReadInt32();
        }

        //-------------------------------------------------------------------
        public override void OnStart()
        {
            EffectObject paticleEffect = SharedSingletonBehaviour<GameEffectMgr>.Instance.PlayEffect(EffectID, (byte)EffectLODLevel, 0, eParticleLifeEndEvent.eDestroy, null, true, AssetBundleBuilder.eABLoadPriority.eMid);
            if (paticleEffect != null)
            {
                EffectHandle = paticleEffect.Handle;
                // Parenting with worldPositionStays false before assigning the world position
                // makes Position a world coordinate, whatever Root's transform is.
                paticleEffect.transform.SetParent(GameEffectMgr.Root, false);
                paticleEffect.transform.position = Position;
            }
        }
        //-------------------------------------------------------------------
        public override ActionStatus OnUpdate()
        {
            if (DelayRemoveTime > 0)
            {
                RemoveTimePassed += Time.deltaTime;
                // Example: DelayRemoveTime 0.5 with 0.2 s frames gives 0.2 and 0.4 (Running), then
                // 0.6, which exceeds the delay, so the effect sleeps and the action succeeds.
                if (RemoveTimePassed > DelayRemoveTime)
                {
                    int targetHandle = EffectHandle;
                    EffectObjectBase effect = null;
                    // An effect that can no longer be found is skipped, and the action still
                    // succeeds.
                    if (SharedSingletonBehaviour<GameEffectMgr>.Instance.FindEffect(targetHandle, out effect))
                    {
                        effect.RequestSleep(true);
                    }
                    return ActionStatus.Success;
                }
                return ActionStatus.Running;
            }
            else
            {
                return ActionStatus.Success;
            }
        }

        //-------------------------------------------------------------------
        public override void OnEnd()
        {
        }



        //-------------------------------------------------------------------
        public override void OnActionRunnerComplete()
        {
            if (RemoveWhenComplete)
            {
                int targetHandle = EffectHandle;
                // A zero handle is skipped without a lookup.
                if (targetHandle != 0)
                {
                    EffectObjectBase effect = null;
                    if (SharedSingletonBehaviour<GameEffectMgr>.Instance.FindEffect(targetHandle, out effect))
                    {
                        effect.RequestSleep(true);
                    }
                }
            }
            // Cleared at every completion, whether or not the effect was removed.
            RunningEffect = null;
        }

    }


};
