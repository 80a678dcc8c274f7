/*
 * Carries a creature on an animated carriage. GetOn saves the passenger's direction flags, the fog
 * setting and the hand effects, then lifts the passenger off the ground. For the host player it
 * also swaps the map camera and touch input for the train's own camera. Every LateUpdate then pins
 * the passenger to the carriage's position and rotation. GetOff undoes those changes and sends the
 * back-to-city message; it runs through Arrive or when the passenger pointer goes invalid during
 * Update. Awake must run first, since GetOn uses the Animation and Camera it caches.
 */
using System.Collections.Generic;
using UnityEngine;
using AdvancedInspector;
using ConfigData;

using GameCore;
using UnityCommon;

namespace GameLogic
{
    public class Train : MonoBehaviour
    {
        [Inspect, Group("配置"), Descriptor("车厢")]
        public Transform Carriage;
        [Inspect, Group("配置"), Descriptor("镜头")]
        public Transform View;
        [Inspect, Group("配置"), Descriptor("人物PoseID")]
        public int mPoseID;
        [Inspect, Group("配置"), Descriptor("人物动作ID")]
        public int mAnimationID;
        [Inspect, Group("配置"), Descriptor("车厢号")]
        public int TrainID = -1;
        [Inspect, Group("配置"), Descriptor("人物动作播放速度")]
        public float AnimationSpeed = 1.0f;
        [Inspect, Group("配置"), Descriptor("人物跳跃时手上挂的特效ID")]
        public int effectID;
        [Inspect, Group("配置"), Descriptor("隐藏武器")]
        public bool hideWeapon = false;

        [HideInInspector]
        public bool IsRunning = false;

        /// <summary>
        /// Handles of the two hand effects from GetOn, kept so RemoveJumpEffect can stop them.
        /// </summary>
        List<int> effectHandles = new List<int>();
        private CreaturePtr mPassagerPtr;
        private Creature mPassager;
        private ActorSystem.Actor mActor;
        private Animation mAnimation;
        private Camera mCamera;
        private bool mNeedControlCamera;
        private int mRecordPoseID = 0;
        private bool mSupportTurn = false;
        private bool mSupportAnimationDir = false;

        private int mountID = -1;
        private bool mRestoreFog = false;

        public void GetOn(Creature passager)
        {
            mAnimation.enabled = true;
            mPassagerPtr = passager.ThisWeakPtr;
            mPassager = passager;
            mActor = passager.actor;
            if (hideWeapon)
            {
                mPassager.HideWeapon(true);
            }
            mAnimationID = mActor.CurrentAnimationID;
            mPassager.EnableTrain(true);
            PlayActorJumpEffect();
            // The actor's current speed becomes the rate that Update keeps enforcing and that
            // GetOff reuses.
            AnimationSpeed = mActor.GetSpeed();
            mSupportTurn = passager.SupportDIR;
            mSupportAnimationDir = passager.SupportDIRAnimation;
            passager.SupportDIR = false;
            passager.SupportDIRAnimation = false;
            passager.SetOnGround(false);
            passager.ChangeDir(0, true);
            mPassager.IsShadowNodeVisible = false;
            IsRunning = true;
            enabled = true;
            mAnimation.enabled = true;
            // Only the host player's ride takes over the camera; mNeedControlCamera tells GetOff
            // to hand it back.
            if (passager.EntityType == eEntityType.EntityType_HostPlayer)
            {
                mNeedControlCamera = true;
                mCamera.enabled = true;
                Cameras.MapCamera.Instance.EnableMapCamera(false);
                VELNOZO.VELNOZOManager.Instance.SetTouchActive(false);
            }
            else
            {
                mCamera.enabled = false;
                mNeedControlCamera = false;
            }
            // Fog is forced on while riding, and the previous value is kept for GetOff.
            mRestoreFog = RenderSettings.fog;
            if (RenderSettings.fog != true)
            {
                RenderSettings.fog = true;
            }
            MsgDispatcher.SendMessage(GlobalEventType.LEAVE_BATTLE);
        }

        public void GetOff()
        {
            if (mNeedControlCamera)
            {
                mCamera.enabled = false;
                Cameras.MapCamera.Instance.ResetCameraPositionNow();
                Cameras.MapCamera.Instance.EnableMapCamera(true);
                VELNOZO.VELNOZOManager.Instance.SetTouchActive(true);
            }
            // Without any GetOn there is no passenger to restore, so only the camera step above
            // can have run.
            if (mPassagerPtr == null)
                return;
            if (mPassagerPtr.IsVaild)
            {
                mPassager.SupportDIR = mSupportTurn;
                mPassager.SupportDIRAnimation = mSupportAnimationDir;
                mPassager.SetOnGround(true);
                mPassager.IsShadowNodeVisible = true;
                // eulerAngles.y is already in [0, 360), and the cast truncates, so 359.7 becomes
                // 359.
                ushort dir = (ushort)(mPassager.transform.eulerAngles.y % 360);
                mPassager.Dir = dir;
                mPassager.TargetDir = dir;
                mPassager.Req_Turn(dir);
            }
            RemoveJumpEffect();
            if (mPassagerPtr.IsVaild)
            {
                if (hideWeapon)
                {
                    mPassager.HideWeapon(false);
                }
            }
            // Runs animator 0 on the actor at the ride's speed before the references are cleared.
            if (mActor)
            {
                mActor.RunAnimator(0, false, AnimationSpeed);
            }
            if (mPassagerPtr.IsVaild)
            {
                mPassager.EnableTrain(false);
            }
            // The weak pointer is kept; only the direct references are dropped and the component
            // is disabled.
            mPassager = null;
            mActor = null;
            IsRunning = false;
            enabled = false;
            if (RenderSettings.fog != mRestoreFog)
            {
                RenderSettings.fog = mRestoreFog;
            }
            MsgDispatcher.SendMessage(GlobalEventType.BACK_TO_CITY);
        }

        public void Arrive()
        {
            GetOff();
        }

        /// <summary>
        /// Runs an animator ID on the passenger's actor, but only during a ride.
        /// </summary>
        public void ApplyAnimation(int AnimationID)
        {
            if (enabled && mActor != null)
            {
                mActor.RunAnimator(AnimationID, false, AnimationSpeed);
            }
        }

        public void PlayEffect(int id)
        {
            var effect = SharedSingletonBehaviour<GameEffects.GameEffectMgr>.Instance.PlayEffect(id, 0);
            if (effect != null)
            {
                effect.transform.position = Carriage.position;
            }
        }

        public void PlaySoundID(int id)
        {
            SoundManager.Instance.PlayEffect(id);
        }

        void PlayActorJumpEffect()
        {
            // An effectID of 0 means no hand effects.
            if (effectID == 0)
            {
                return;
            }
            var common = Framework.CommonConfigModel.GetConfig();

            // Plays one effect on each hand tag from the common config and records both handles.
            int effecyHandle = mPassager.PlayEffect(common.HP_TAG_LH, effectID, true);
            effectHandles.Add(effecyHandle);
            effecyHandle = mPassager.PlayEffect(common.HP_TAG_RH, effectID, true);
            effectHandles.Add(effecyHandle);
        }

        void RemoveJumpEffect()
        {
            for (int i = 0;i < effectHandles.Count;i++)
            {
                SharedSingletonBehaviour<GameEffects.GameEffectMgr>.Instance.StopEffect(effectHandles[i]);
            }
            effectHandles.Clear();
        }

        void Awake()
        {
            mAnimation = GetComponent<Animation>();
            // View must be assigned and carry a Camera. The animation stays off until GetOn.
            mCamera = View.GetComponent<Camera>();
            mAnimation.enabled = false;
        }

        void Update()
        {
            // When enabled with no passenger pointer, it logs and stops updating instead of
            // failing each frame.
            if (mPassagerPtr == null)
            {
                enabled = false;
                Debug.LogErrorFormat("train {0} with no passager", TrainID);
                return;
            }
            if (!mPassagerPtr.IsVaild)
            {
                GetOff();
                return;
            }

            // Resets the actor's speed whenever something else changes it, so the passenger
            // animates at the ride speed.
            if (mActor != null && mActor.GetSpeed() != AnimationSpeed)
            {
                mActor.SetSpeed(AnimationSpeed);
            }
            
        }

        void LateUpdate()
        {
            if (!mPassagerPtr.IsVaild)
            {
                return;
            }
            // Runs after animation, so the passenger follows the carriage's final pose for the
            // frame.
            mPassager.transform.position = Carriage.position;
            mPassager.transform.rotation = Carriage.rotation;
        }
    }
}
