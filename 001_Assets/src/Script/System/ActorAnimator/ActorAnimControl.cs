/*
 * Drives an actor's Animator from logical animation IDs. A requested ID can be swapped through a
 * replacement table before it is sent through the static setters of
 * ActorStateMachineControllerBase. Extra clips come in groups through ExtendAnimationLoader
 * entries. While the group for a requested pose and state is still loading, the state is only
 * recorded, and OnExtendAnimationsLoad later merges the clips into an override controller and
 * sends the recorded pose and state again. State machine behaviours report the end of an animation
 * through monoOnEndOfAnimation, which updates AnimationID and forwards it to
 * mOnEndOfAnimationDelegate. Switching controllers sends AnimationID again so the new controller
 * picks it up.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Loaders;
using UnityEngine.Serialization;
using Framework;

namespace ActorAnimator
{
    //只允许挂载NormalAnimation与SpecialAnimation，否则会出现不同步的迭代器问题
    [RequireComponent(typeof(Animator))]
    public class ActorAnimControl : MonoBehaviour, IAnimationStateEvents
    {
        /// <summary>
        /// Filled in Awake from the required Animator component.
        /// </summary>
        [NonSerialized]
        [HideInInspector]
        public Animator ThisAnimator;
        [HideInInspector]
        public ActorStateMachineControllerBase mActorAnimationController;
        /// <summary>
        /// Holds the ID as callers requested it, before any replacement, so sending it again
        /// applies the current replacement table.
        /// </summary>
        private int m_animationID = 0;

        public int AnimationID
        {
            get
            {
                return m_animationID;
            }
            set
            {
                m_animationID = value;
            }
        }

        /// <summary>
        /// Kept even when the state could not be sent yet, so OnExtendAnimationsLoad can send it
        /// once the clips arrive.
        /// </summary>
        private int m_realAnimationID;  //SetState的状态列表(ID替换后)
        private bool m_leaveState;      //直到播完动画
        private int m_currentRuntimAnimator = 0;//当前runtimAnimator脚
        private AnimatorCullingMode m_defaultAnimatorCullingMode;
        /// <summary>
        /// Set once in Awake and checked by most methods before they touch the Animator.
        /// </summary>
        private bool m_hasAnimator = false;

        [AdvancedInspector.Group("动画参数"), AdvancedInspector.DescriptorAttribute(Name = "当前动画速度")]
        public float m_curSpeed = 1;
        /// <summary>
        /// Hands OnEndOfAnimation to ActorStateMachineControllerBase.GetMonoOnEndOfAnimation, which
        /// finds this component through IAnimationStateEvents.
        /// </summary>
        public ActorStateMachineControllerBase.MonoOnEndOfAnimation monoOnEndOfAnimation
        {
            get
            {
                return OnEndOfAnimation;
            }
        }

        //归位到默认动作
        [AdvancedInspector.Inspect]
        private void TEST_REST()
        {
            // Runs from the inspector only: it sets state 7000 twice at speed 1 and fires the
            // break trigger several times in between.
            SetAnimationState(7000, false, 1);
            SetTrigger();

            SetTrigger();
            SetTrigger();
            SetAnimationState(7000, false, 1);
            SetTrigger();
        }

        public delegate void OnEndOfAnimationDelegate(int id);
        /// <summary>
        /// External listener that OnEndOfAnimation calls with the reported ID.
        /// </summary>
        public OnEndOfAnimationDelegate mOnEndOfAnimationDelegate;

        [AdvancedInspector.Group("动画覆盖"), AdvancedInspector.DescriptorAttribute(Name = "默认动画覆盖")]
        public int m_animatorOverrideControllerID = 0;

        [AdvancedInspector.Group("动画覆盖"), AdvancedInspector.DescriptorAttribute(Name = "动画覆盖:[换武器用]")]
        public List<AnimatorOverrideController> AnimatorOverrideControllerList;

        [AdvancedInspector.Group("动画控制切换"), AdvancedInspector.DescriptorAttribute(Name = "动画用切换:[0正常1进场]")]
        public List<RuntimeAnimatorController> runtimeAnimatorController;
        
        [AdvancedInspector.Group("头部渲染器"), AdvancedInspector.DescriptorAttribute(Name = "HeadRenderer")]
        public Renderer HeadRenderer;

        [AdvancedInspector.Group("动画参数"), AdvancedInspector.DescriptorAttribute(Name = "是否有多个Idle")]
        public bool SupportIdle = false;

        [AdvancedInspector.Group("动画参数"), AdvancedInspector.DescriptorAttribute(Name = "是否有多个Pose")]
        public bool SupportPose = true;

        [AdvancedInspector.Group("动画参数"), AdvancedInspector.DescriptorAttribute(Name = "附加动画加载器")]
        public ExtendAnimationLoader[] m_extendAnimationLoader;
        /// <summary>
        /// Last pose from SetAnimationPose. It is combined with the state ID to pick the loader
        /// group, and applied again after a load.
        /// </summary>
        private int m_poseID;

        /// <summary>
        /// Set when IsAnimationReady starts a load for a requested state, so the load callback
        /// sends pose and state again.
        /// </summary>
        private bool m_resetAnimationAfterLoad = false;
        /// <summary>
        /// Once true, IsAnimationReady returns immediately without looking at the loaders.
        /// </summary>
        private bool m_isAnimationAllReady = false;
        /// <summary>
        /// Makes sure the base override controller is copied only on the first completed load.
        /// </summary>
        private bool m_hasBaseAnimatorCtrlOverrided = false;

        //脚步特效
        private MapEvent_Ground_RunEffectControl runEffectCtrl;

        //脚步声
        private MapEvent_Ground_EnvirSoundControler envirSoundCtrl;

        //动作ID替换
        protected Dictionary<int, int> mPlacingAnimation = new Dictionary<int, int>();

        void Awake()
        {
            this.ThisAnimator = this.GetComponent<Animator>();

            if( this.ThisAnimator != null)
            {
                m_hasAnimator = true;
            }

            // RestoreAnimationCullMode returns to the mode read here.
            this.m_defaultAnimatorCullingMode = this.ThisAnimator.cullingMode;
            // No loaders means there is nothing to wait for.
            m_isAnimationAllReady = (m_extendAnimationLoader == null || m_extendAnimationLoader.Length == 0);

            // While clips are pending, start on the first override controller; loaded clips are
            // later merged into a copy of it.
            if (!m_isAnimationAllReady && AnimatorOverrideControllerList != null && AnimatorOverrideControllerList.Count > 0)
            {
                this.ThisAnimator.runtimeAnimatorController = AnimatorOverrideControllerList[0];
            }
        }
        
        void Start()
        {
        }

        void OnDestroy()
        {
            // Each loader releases its asset reference.
            if (m_extendAnimationLoader != null)
            {
                for (int i = 0; i < m_extendAnimationLoader.Length; ++i)
                {
                    ExtendAnimationLoader loader = m_extendAnimationLoader[i];
                    loader.OnDestroy();
                }
            }
        }

        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="iState">状态iID</param>
        /// <param name="bLeaveState">离开状态</param>
        /// <param name="force">强制切换</param>
        public void SetAnimationState(int iState, bool bLeaveState, float speed, bool forceChange = true)
        {
            // The check compares the requested ID, not the replaced one. With forceChange false,
            // repeating the current ID does nothing; the default of true always sends.
            if (AnimationID != iState || forceChange)
            {
                int replaceID = 0;
                AnimationID = iState;
                if (mPlacingAnimation.TryGetValue(iState, out replaceID))
                    iState = replaceID;

                // Recorded before the readiness check so a pending load can send it later.
                m_realAnimationID = iState;
                m_leaveState = bLeaveState;
                
                // IsAnimationReady may start a load and return false; then only the speed below
                // takes effect now.
                if (m_hasAnimator && IsAnimationReady(iState))
                {
                    ActorStateMachineControllerBase.SetState(this.ThisAnimator, iState, bLeaveState);
                }
                this.SetSpeed(speed);
            }
        }
        //设置待机状态
        public void SetIdle(float Idle)
        {
            // SupportIdle defaults to false, so idle values are ignored unless it is enabled.
            if (SupportIdle && m_hasAnimator)
            {
                ActorStateMachineControllerBase.SetIdleID(ThisAnimator, Idle);
            }
        }

        /// <summary>
        /// 设置姿态，用于影响动画IdleState部分
        /// </summary>
        /// <param name="iPose">姿态</param>
        public void SetAnimationPose(int iPose)
        {
            // Stored first so the group lookup in IsAnimationReady and the later load callback
            // both use the new pose.
            m_poseID = iPose;

            // Readiness is checked for state 0 combined with the new pose.
            if (SupportPose && m_hasAnimator && IsAnimationReady(0))
            {
                ActorStateMachineControllerBase.SetPose(this.ThisAnimator, iPose);
            }
        }

        public void SetTrigger()
        {
            if (m_hasAnimator)
            {
                ActorStateMachineControllerBase.SetTrigger(this.ThisAnimator);
            }
        }

        public void SetLeave(bool flag)
        {
            if (m_hasAnimator)
            {
                ActorStateMachineControllerBase.SetLeave(this.ThisAnimator, flag);
            }
        }

        public void SetInteger(int iState)
        {
            // Same replacement as SetAnimationState, but only the nStateID integer is written. No
            // trigger or leave flag is sent, and m_realAnimationID is left as it was.
            int replaceID = 0;
            this.AnimationID = iState;
            if (this.mPlacingAnimation.TryGetValue(iState, out replaceID))
                iState = replaceID;
            if (m_hasAnimator)
            {
                ActorStateMachineControllerBase.SetInteger(this.ThisAnimator, iState);
            }
        }

        public bool AnimationLeaves()
        {
            return true;
        }

        public void SetSpeed(float speed)
        {
            // The speed is remembered even without an Animator, and ResetAnimation applies it
            // again.
            m_curSpeed = speed;
            if (this.m_hasAnimator)
            {
                this.ThisAnimator.speed = m_curSpeed;
            }
        }

        public void OnEndOfAnimation(int id)
        {
            // The reported ID overwrites the requested one, so ResetAnimation and controller
            // switches later send this ID.
            this.AnimationID = id;

            if (mOnEndOfAnimationDelegate != null)
            {
                mOnEndOfAnimationDelegate(id);
            }
        }

        public void SetRuntimeAnimatorController(int index)
        {
            if (!m_hasAnimator)
                return;
            // Compared with the last applied index, which starts at 0, so asking for 0 first does
            // nothing and the controller set in Awake stays.
            if (m_currentRuntimAnimator == index)
            { return; }
            if (runtimeAnimatorController.Count > index)
            {
                RuntimeAnimatorController aoc = runtimeAnimatorController[index];
                // A null entry is skipped silently, without changing the current index.
                if (aoc != null)
                {
                    m_currentRuntimAnimator = index;
                    ThisAnimator.runtimeAnimatorController = aoc;
                    // The current state is sent to the new controller forced, not leaving, at
                    // speed 1.
                    SetAnimationState(AnimationID, false,1.0f,true);
                }
            }
            else
            {
                Debug.LogWarningFormat("SwitchRuntimeController: index is null {0} {1}",name,index);
            }

        }

        // Switches to one of the override controllers (weapon sets); the animation keeps playing.
        public void SetAnimatorOverrideController(int index)
        {
            // An out-of-range index, missing list or null entry leaves the current controller in
            // place.
            if (!m_hasAnimator || AnimatorOverrideControllerList == null || index < 0 || index >= AnimatorOverrideControllerList.Count)
                return;
            AnimatorOverrideController aoc = AnimatorOverrideControllerList[index];
            if (aoc == null)
                return;
            m_animatorOverrideControllerID = index;
            ThisAnimator.runtimeAnimatorController = aoc;
            // This also resets the speed to 1.0.
            SetAnimationState(AnimationID, false, 1.0f, true);
        }

        //UnityEvent回调还原动作
        public void ResetAnimation()
        {
            // Forced by default, with the stored leave flag and speed.
            SetAnimationState(m_animationID, m_leaveState,m_curSpeed);
        }

        //UnityEvent回调停动画
        public void StopAnimator()
        {
            // Nothing in this class enables the Animator again.
            this.ThisAnimator.enabled = false;
        }

        public void SetAnimatorSpeed(float value)
        {
            // Unlike SetSpeed, this does not update m_curSpeed, so ResetAnimation brings back the
            // earlier speed.
            if (this.ThisAnimator != null)
            {
                this.ThisAnimator.speed = value;
            }
        }


        //UnityEvent回调停特效
        public void StopParticle()
        {
            
        }

        //动作ID替换
        public void ReplaceAnimationID(int keyID, int valueID)
        {
            // Adds a new key or overwrites an existing one; the new mapping takes effect on the
            // next SetAnimationState or SetInteger.
            if (mPlacingAnimation.ContainsKey(keyID))
                mPlacingAnimation[keyID] = valueID;
            else
                mPlacingAnimation.Add(keyID, valueID);
        }

        //动作ID替换
        public void RemoveAnimationID(int keyID)
        {
            // Removing a key that is not present does nothing.
            if (mPlacingAnimation.ContainsKey(keyID))
                mPlacingAnimation.Remove(keyID);
        }

        //挡住摄像机后，动画不卡住
        public void SetAnimationCullMode(AnimatorCullingMode mode)
        {
            if (m_hasAnimator)
            {
                this.ThisAnimator.cullingMode = mode;
            }
        }

        public void RestoreAnimationCullMode()
        {
            if (m_hasAnimator)
            {
                this.ThisAnimator.cullingMode = m_defaultAnimatorCullingMode;
            }
        }

        public void Foot_Ground_FrameEventBack(int footType)
        {
            // The parent lookup is cached once found; GetComponentInParent also searches this
            // object. If nothing is found, the lookup repeats on each event.
            if (runEffectCtrl == null)
            {
                runEffectCtrl = this.gameObject.GetComponentInParent<MapEvent_Ground_RunEffectControl>();
            }

            if (runEffectCtrl)
            {
                runEffectCtrl.ShowFootEffect(footType, 0);
            }
        }
        /// <summary>
        /// Same as Foot_Ground_FrameEventBack, but passes 1 instead of 0 as the last argument.
        /// </summary>
        public void Foot_Ground_FrameEventBack_Index_1(int footType)
        {
            if (runEffectCtrl == null)
            {
                runEffectCtrl = this.gameObject.GetComponentInParent<MapEvent_Ground_RunEffectControl>();
            }

            if (runEffectCtrl)
            {
                runEffectCtrl.ShowFootEffect(footType, 1);
            }
        }
        /// <summary>
        /// The event string holds comma-separated numbers, an optional third one being a scale.
        /// Both of the first two are multiplied by it and passed in swapped order: "2,3,0.5" gives
        /// ShowFootEffect(1.5, 1.0, 0).
        /// </summary>
        public void Foot_Ground_FrameEventBackEx(string s)
        {
            if (runEffectCtrl == null)
            {
                runEffectCtrl = this.gameObject.GetComponentInParent<MapEvent_Ground_RunEffectControl>();
            }

            if (runEffectCtrl && !string.IsNullOrEmpty(s))
            {
                string[] sArr = s.Split(',');
                if (sArr != null && sArr.Length > 0)
                {
                    float scaleRate = 1.0f;
                    if (sArr.Length >= 3)
                    {
                        scaleRate = float.Parse(sArr[2]);
                    }

                    runEffectCtrl.ShowFootEffect(float.Parse(sArr[1]) * scaleRate, float.Parse(sArr[0]) * scaleRate, 0);
                }
            }
        }

        //增加脚步声播放的函数
        public void Foot_Ground_SoundEventBack()
        {
            // Same lazy, cached parent lookup as the footstep effect events.
            if (envirSoundCtrl == null)
            {
                envirSoundCtrl = this.gameObject.GetComponentInParent<MapEvent_Ground_EnvirSoundControler>();
            }
            if (envirSoundCtrl)
            {
                envirSoundCtrl.PlayGroundSound();
            }
        }

        /// <summary>
        /// Finds the group for the current pose and iState, then walks the loaders. An unloaded
        /// loader of that group is started and the method returns false; unloaded loaders of other
        /// groups only keep m_isAnimationAllReady false. While a load is running, Load ignores the
        /// call, so this keeps returning false until it finishes.
        /// </summary>
        protected bool IsAnimationReady(int iState)
        {
            if (m_isAnimationAllReady)
            {
                return true;
            }
            // Assume everything is loaded; the first unloaded loader clears this again.
            m_isAnimationAllReady = true;
            var groupID = EntityStaticPrefabs.GetAnimatorGroupID(m_poseID, iState);
            for (int i = 0; i < m_extendAnimationLoader.Length; ++i)
            {
                ExtendAnimationLoader loader = m_extendAnimationLoader[i];
                if (!loader.isLoaded)
                {
                    m_isAnimationAllReady = false;
                    if (loader.groupID == groupID)
                    {
                        loader.Load(OnExtendAnimationsLoad);
                        m_resetAnimationAfterLoad = true;
                        return false;
                    }
                }
            }
            // The needed group is present, so no state waits on a load.
            m_resetAnimationAfterLoad = false;
            return true;
        }

        /// <summary>
        /// Starts every unloaded loader. m_resetAnimationAfterLoad is not set here, so these loads
        /// only rebuild the controller unless a pending state already asked for a resend.
        /// </summary>
        public void PreloadExtendAnimations()
        {
            for (int i = 0; i < m_extendAnimationLoader.Length; ++i)
            {
                ExtendAnimationLoader loader = m_extendAnimationLoader[i];
                if (!loader.isLoaded)
                {
                    loader.Load(OnExtendAnimationsLoad);
                }
            }
        }

        /// <summary>
        /// Runs once for each loader that finishes.
        /// </summary>
        public void OnExtendAnimationsLoad(object[] args, AnimatorOverrideController prefab)
        {
            AnimatorOverrideController overrideController = AnimatorOverrideControllerList[0];
            // The first load builds a new override controller over runtimeAnimatorController[0],
            // copying the clips of list entry 0. The copy takes slot 0 and the original moves to
            // the end, so later loads change the copy, not the original asset.
            if (!m_hasBaseAnimatorCtrlOverrided)
            {
                m_hasBaseAnimatorCtrlOverrided = true;
                var overrideController2 = new AnimatorOverrideController();
                overrideController2.runtimeAnimatorController = runtimeAnimatorController[0];
                overrideController2.clips = overrideController.clips;
                AnimatorOverrideControllerList[0] = overrideController2;
                AnimatorOverrideControllerList.Add(overrideController);
                overrideController = overrideController2;
            }

            for (int i = 0; i < prefab.clips.Length; ++i)
            {
                AnimationClipPair pair = prefab.clips[i];
                // Only pairs that really override a clip are copied, keyed by the original clip.
                if (pair.overrideClip != pair.originalClip)
                {
                    overrideController[pair.originalClip] = pair.overrideClip;
                }
            }
            ThisAnimator.runtimeAnimatorController = overrideController;
            // Sends again the pose and state recorded when IsAnimationReady requested this load.
            if (m_resetAnimationAfterLoad)
            {
                if (SupportPose)
                {
                    ActorStateMachineControllerBase.SetPose(ThisAnimator, m_poseID);
                }
                ActorStateMachineControllerBase.SetState(ThisAnimator, m_realAnimationID, m_leaveState);
            }
        }
    }
}
