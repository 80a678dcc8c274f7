/*
 * Abstract base for a scene creature that drives an attached actor (m_actor) for animation,
 * appearance attachments, effects and shadow, with many calls skipped when m_hasActor is false.
 * BodyMountInfo records the current body ID (key 0) and each attached part ID, so a repeated
 * request is skipped, and ChangeBodyPart and RemoveBodyPart keep it in step with the actor's
 * attachments. SetupCharacterController reads a body config to size the character controller, hit
 * mass and shadow scale, then calls SetupShadow. SetupShadow picks between a shadow drawn by the
 * actor and a separate ShadowNode. Follower methods forward to EntityManager by this creature's
 * Handle, and the despawn methods release the actor, shadow node and followers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Msg.ClientMessage;
using EntityModule;
using GameState.Effect;
using Entity;
using UnityCommon;
using GameState;
using ActorSystem;
using LuaInterface;

namespace GameLogic
{
    public abstract class CreatureBase : MovableSceneObject, IAnimatorObject
    {
        [AdvancedInspector.Group("debug"), NoToLua]
        public Transform mBillBoardNode;
        [AdvancedInspector.Group("debug"), NoToLua]
        public Transform mFloatingTextNode;
        [AdvancedInspector.Group("debug"), NoToLua]
        public ShadowNode mShadowNode;
        /// <summary>
        /// mHairID, mFaceID and mHatID keep the fields last decoded by UpdateHair; comparing
        /// against them means an unchanged hair or face is not reloaded.
        /// </summary>
        protected ushort mHairID;
        protected byte mFaceID = 0;
        protected byte mHatID = 0;
        protected Int32 mMountID = 0;

        protected bool mIsInTrain = false;

        protected int mDefaultAnimationID;

        [NoToLua]
        public int DefaultAnimID { get { return mDefaultAnimationID; } set { mDefaultAnimationID = value; } }

        /// <summary>
        /// Key 0 holds the body ID set by ChangeBody; every other key is an eBodyParts value cast
        /// to int, mapped to the part ID loaded there.
        /// </summary>
        [AdvancedInspector.Inspect()]
        [AdvancedInspector.Descriptor(Name = "形象装备id表")]
        [NoToLua]
        public Dictionary<int, int> BodyMountInfo = new Dictionary<int, int>();

        [HideInInspector]
        [NoToLua]
        public override Collider ThisCollider { get { return _mCharacterController; } }
        #region visibility
        [NoToLua]
        [AdvancedInspector.Inspect(), AdvancedInspector.Group("Visibility")]
        public virtual bool IsVisible { get { return true; } set { } }
        #endregion
        #region animation
        [HideInInspector]
        [NoToLua]
        public Animator BodyAnimator { get { return m_actor.actorAnim.ThisAnimator; } }
        [AdvancedInspector.Group("动画", 2, Description = "当前动画ID")]
        [NoToLua(Bridge = true)]
        public int CurrentAnimationID { get { return m_hasActor ? m_actor.CurrentAnimationID : -1; } }
        [NoToLua(Bridge = true)]
        public bool IsAnimationIdle { get { return m_hasActor ? m_actor.IsAnimationIdle : false; } }
        [NoToLua]
        public int CurrentAnimationPose { get { return m_hasActor ? m_actor.CurrentAnimationPose : 0; } }
        [NoToLua(Bridge = true)]
        public void SetAnimatorSpeed(float speed) { if (m_hasActor)m_actor.SetSpeed(speed); }
        [NoToLua(Bridge = true)]
        public void SwitchToBornAnimator() { if (m_hasActor) { m_actor.SwitchToBornAnimator(1); } }
        [NoToLua(Bridge = true)]
        public void SwitchToNormalAnimator() { if (m_hasActor) { m_actor.SwitchToNormalAnimator(0); } }
        [NoToLua(Bridge = true)]
        public void SwitchToAnimator(int id, UnityEngine.AnimatorCullingMode mode) { if (m_hasActor) { m_actor.SwitchToAnimator(id, mode); } }
        //////////////////////////////////////////////////////////////////////////
        [NoToLua(Bridge = true)]
        public virtual void RunAnimator(int animationID, bool bLeaveState = false, float PlaySpeed = 1.0f)
        {
            // Negative IDs and a missing actor both make this a no-op.
            if (animationID >= 0 && m_hasActor)
                m_actor.RunAnimator(animationID, bLeaveState, PlaySpeed);
        }
        [NoToLua(Bridge = true)]
        public virtual void RunAnimatorIdle()
        {
            // Idle is animation ID 0, played at normal speed without leaving the current state.
            RunAnimator(0, false, 1.0f);
        }
        [NoToLua(Bridge = true)]
        public virtual void StopAnimator() { if (m_hasActor) m_actor.StopAnimator(); }
        [NoToLua(Bridge = true)]
        public void SetRuntimeAnimatorController(int id) { if (m_hasActor) { m_actor.SetRuntimeAnimatorController(id); } }
        [NoToLua(Bridge = true)]
        public void SetAnimatorOverrideController(int id) { if (m_hasActor) m_actor.SetAnimatorOverrideController(id); }
        [NoToLua(Bridge = true)]
        public virtual void ResetAnimation() { if (m_hasActor) m_actor.ResetAnimation(); }
        #endregion
        /// <summary>
        /// Applies the body config to the collider and hit volume and then sets up the shadow. An
        /// unknown bodyID leaves every value untouched.
        /// </summary>
        protected void SetupCharacterController(Int32 bodyID)
        {
            ConfigData.charModelInfo cfg = ActorModelBuilder.GetBodyConfig(bodyID);
            if (cfg == null)
            {
                Debug.LogErrorFormat("unable to find body config {0}", bodyID);
                return;
            }

            // A ShadowScale of zero or less falls back to 1.
            mShadowScale = cfg.ShadowScale > 0 ? cfg.ShadowScale : 1.0f;
            mCacheShadowScale = mShadowScale;
            // local root bounds
            if (_mCharacterController != null)
            {
                // Returning here also skips the hit-mass values and SetupShadow below.
                if (cfg.Bounds == null)
                {
                    Debug.LogErrorFormat("unable to find body Bounds config {0}", bodyID);
                    return;
                }
                //控制器弯曲问题可以请求美术改动，出现技能弯曲用AddTarget跳起接收终点控制
                List<float> core = cfg.Bounds;
                // Bounds layout is center x, y, z, then radius, then height, then an optional
                // direction. For example, {0, 1, 0, 0.5, 2} gives center (0,1,0), radius 0.5 and
                // height 2, and the direction is left as it was. A sixth value is truncated to an
                // int axis index.
                _mCharacterController.center = new Vector3(core[0], core[1], core[2]);
                _mCharacterController.radius = core[3];
                _mCharacterController.height = core[4];
                if (core.Count == 6)
                    _mCharacterController.direction = (Int32)core[5];
            }

            // A HitRadius of 0 means use the controller radius. With no controller, mHitMassRaduis
            // keeps whatever value it had.
            if (cfg.HitRadius == 0.0f)
            {
                if (_mCharacterController != null)
                    mHitMassRaduis = _mCharacterController.radius;
            }
            else
                mHitMassRaduis = cfg.HitRadius;
            // A HitHeight of 0 puts the hit center at half the controller height, so a height of 2
            // gives 1. With no controller it becomes 0.
            if(cfg.HitHeight == 0.0f)
            {
                if (_mCharacterController != null)
                    mHitMassCenter.y = _mCharacterController.height * 0.5f;
                else
                    mHitMassCenter.y = 0;
            }
            else
                mHitMassCenter.y = cfg.HitHeight;
            SetupShadow();
        }
        /// <summary>
        /// The delay only reaches the actor; the shadow node and followers are released at once,
        /// and the selection is cleared.
        /// </summary>
        protected void DODespawnSelf(float delay = 0.0f)
        {
            if (m_hasActor)
            {
                m_actor.DespawnSelf(delay);
            }
            if (mShadowNode)
            {
                mShadowNode.Despawn();
                mShadowNode = null;
            }
            IsSelected = false;
            DestroyAllFollower();
        }
        /// <summary>
        /// Same as DODespawnSelf with zero delay, but IsSelected is left as it is.
        /// </summary>
        protected void DODespawnSelfImmediate()
        {
            if (m_hasActor)
            {
                m_actor.DespawnSelf(0);
            }
            if (mShadowNode)
            {
                mShadowNode.Despawn();
                mShadowNode = null;
            }
            DestroyAllFollower();
        }
        [NoToLua(Bridge = true)]
        public virtual void ChangeWeapon(Int32 new_value)
        {
            if (m_hasActor)
            {
                // Weapon ID 0 clears both hand attachments.
                if (new_value == 0)
                {
                    ChangeBodyPart(eBodyParts.HP_LH, 0);
                    ChangeBodyPart(eBodyParts.HP_RH, 0);
                }
                else
                {
                    // The config is looked up under the left-hand part name, but the hang point
                    // actually used comes from cfg.GetHPName(), so the weapon may attach to either
                    // hand.
                    ConfigData.attachmentInfo cfg = ActorModelBuilder.GetAttachmentConfig(ActorModelBuilder.GetPartName(eBodyParts.HP_LH), new_value);
                    if (cfg == null)
                    {
                        Debug.LogWarningFormat("unable to find weapon {0}", new_value);
                        return;
                    }
                    eBodyParts part = ActorModelBuilder.GetPartEnum(cfg.GetHPName());
                    ChangeBodyPart(part, new_value);
                }
            }
        }
        [NoToLua(Bridge = true)]
        public void SetAnimationPose(int iPose, bool trigger = true)
        {
            if (m_hasActor)
                m_actor.SetAnimationPose(iPose, trigger, false);
        }
        public override void ChangeBody(Int32 bodyID)
        {
            // TryGetValue leaves oldvalue at 0 when the key is absent, so ChangeBody(0) returns
            // early if no body was ever recorded.
            Int32 key = 0; Int32 oldvalue = 0;
            bool bexist = BodyMountInfo.TryGetValue(key, out oldvalue);
            if (oldvalue == bodyID)
                return;
            ConfigData.charModelInfo cfg = ActorModelBuilder.GetBodyConfig(bodyID);

            // The ID is recorded before the config check, so after an unknown bodyID a second call
            // with the same ID returns at the equality check above.
            if (!bexist)
                BodyMountInfo.Add(key, bodyID);
            else
                BodyMountInfo[key] = bodyID;

            if (cfg == null)
            {
                Debug.LogErrorFormat("unable to find body config {0}", bodyID);
                return;
            }
            // The asset loads hidden when the creature is not visible.
            m_actor.LoadMainAsset(cfg, !IsVisible);
        }

        [NoToLua(Bridge = true)]
        public override void ChangeBodyPart(eBodyParts part, Int32 partID)
        {
            // 挂点映射
            // 通识性
            // 加载的移除
            // 可忽略的加载
            // 同一需要互替的区分武器和通用部位: LH/RH/FACE/HAT/BODY
            if (partID == 0)
            {
                RemoveBodyPart(part);
                return;
            }
            Int32 key = (Int32)part;
            Int32 oldvalue = 0;
            bool bexist = BodyMountInfo.TryGetValue(key, out oldvalue);
            // Requesting the part already attached does nothing, so the actor does not reload it.
            if (oldvalue == partID)
                return;
            if (!bexist)
                BodyMountInfo.Add(key, partID);
            else
                BodyMountInfo[key] = partID;
            m_actor.LoadAttachment(part, partID, !IsVisible);
        }
        [NoToLua(Bridge = true)]
        public virtual void RemoveBodyPart(eBodyParts part)
        {
            // The actor attachment is removed only when the dictionary records one. The actor is
            // addressed by the enum's name string.
            if (BodyMountInfo.ContainsKey((int)part))
            {
                BodyMountInfo.Remove((int)part);
                m_actor.RemoveAttachment(part.ToString());
            }
        }
        [NoToLua(Bridge = true)]
        public virtual void HideBodyPart(bool hide, String key)
        {
            if (m_hasActor)
                m_actor.HideAttchmentPoint(hide, key);
        }
        [NoToLua(Bridge = true)]
        public void HideWeapon(bool hide)
        {
            if (m_hasActor)
            {
                // Both hand hang points are toggled together, whichever hand holds the weapon.
                m_actor.HideAttchmentPoint(hide, ActorModelBuilder.GetPartName(eBodyParts.HP_LH));
                m_actor.HideAttchmentPoint(hide, ActorModelBuilder.GetPartName(eBodyParts.HP_RH));
            }
        }
        [NoToLua(Bridge = true)]
        public Int32 PlayEffect(string hangPoint, Int32 effectID, bool attach)
        {
            if (m_hasActor)
                return m_actor.PlayEffect(hangPoint, effectID, attach);
            // -1 signals that no effect was started because there is no actor.
            return -1;
        }

        [NoToLua(Bridge = true)]
        public void ReplaceAnimationID(int keyID, int valueID)
        {
            m_actor.ReplaceAnimationID(keyID, valueID);
        }
        [NoToLua(Bridge = true)]
        public void RemoveAnimationID(int keyID)
        {
            m_actor.RemoveAnimationID(keyID);
        }
        [NoToLua(Bridge = true)]
        public void SwitchMaterial(int id)
        {
            // GetComponentsInChildren without includeInactive reaches only active switchers,
            // including one on this object.
            MaterialSwitcher[] ms = GetComponentsInChildren<MaterialSwitcher>();
            if (ms != null)
            {
                for (int i = 0; i < ms.Length; ++i)
                    ms[i].Change(id);
            }
        }
        [NoToLua(Bridge = true)]
        public void RestoreMaterial()
        {
            MaterialSwitcher[] ms = GetComponentsInChildren<MaterialSwitcher>();
            if (ms != null)
            {
                for (int i = 0; i < ms.Length; ++i)
                    ms[i].Restore();
            }
        }
        /// <summary>
        /// 改变旗帜
        /// </summary>
        /// <param name="newvalue"></param>
        public void ChangeFlag(Int32 newvalue)
        {
            // Only bit 22 of newvalue is read. For example, 0x400000 gives a_FlagValue 1 and
            // attaches part 1001 at the hat point; with the bit clear, the ID is 0 and the hat
            // part is removed.
            int a_FlagValue = newvalue >> 22;
            int tFlaggingonoff = a_FlagValue & 0x1;
            int tIdForChange = tFlaggingonoff > 0 ? 1001 : tFlaggingonoff;
            ChangeBodyPart(eBodyParts.HP_HAT, tIdForChange);
        }
        /// <summary>
        /// 换发型换表情
        /// </summary>
        /// <param name="hairID"></param>
        [NoToLua(Bridge = true)]
        public void UpdateHair(System.UInt32 hairID)
        {
            // Packed layout: the low 16 bits are hair, bits 16–23 are face and bits 24–31 are hat.
            // For example, 0x0302000A gives hair 10, face 2 and hat 3.
            uint headerID = hairID & 0xFFFF;
            uint otherParam = hairID >> 16;
            uint faceID = otherParam & 0x0FF;
            uint hatID = otherParam >> 8;
            if (mHairID != headerID)
            {
                mHairID = (UInt16)headerID;
                ChangeBodyPart(eBodyParts.HP_HAIR, mHairID);
            }
            if (mFaceID != faceID)
            {
                mFaceID = (Byte)faceID;
                m_actor.ChangeFace(mFaceID);
            }
            // The hat field is only cached; no attachment is changed for it here.
            if (mHatID != hatID)
            {
                mHatID = (Byte)hatID;
            }
        }
        [NoToLua(Bridge = true)]
        public void ChangeWing(Int32 wingID)
        {
            // A wingID of 0 removes the wing through ChangeBodyPart.
            ChangeBodyPart(eBodyParts.HP_WING, wingID);

        }

        /// <summary>
        /// EntityManager owns the followers. index becomes the key that later calls pass to address
        /// one follower.
        /// </summary>
        public void CreateFollower(Int32 index, Int32 modelID, float speed, float radiu, Boolean follow)
        {
            EntityManager.Instance.CreateFollower(this, index, modelID, speed, radiu, follow);
        }

        public void SetFollowerSpeed(Int32 key, float speed)
        {
            EntityManager.Instance.SetFollowerSpeed(this.Handle, key, speed);
        }

        public void EnableFollow(Int32 key, Boolean follow)
        {
            EntityManager.Instance.EnableFollow(this.Handle, key, follow);
        }

        public void DestroyFollower(Int32 key)
        {
            EntityManager.Instance.DestroyFollower(this.Handle, key);
        }
        public void DestroyAllFollower()
        {
            EntityManager.Instance.DestroyAllFollower(this.Handle);
        }
        public void EnableAllFollow(Boolean follow)
        {
            EntityManager.Instance.EnableAllFollow(this.Handle, follow);
        }

        public void FollowerMount(Int32 key, Int32 mountID)
        {
            EntityManager.Instance.FollowerMount(this.Handle, key, mountID);
        }

        public void FollowerUnMount(Int32 key)
        {
            // Unmounting is mounting with ID 0.
            EntityManager.Instance.FollowerMount(this.Handle, key, 0);
        }

        /// <summary>
        /// A negative mShadowType disables both shadow paths. When the entity-shadow option is on,
        /// the actor draws the shadow and any ShadowNode is despawned. Otherwise a ShadowNode is
        /// created on demand from the prefab for mShadowType, parented to this transform, activated
        /// and scaled uniformly by mShadowScale.
        /// </summary>
        protected virtual void SetupShadow()
        {
            if (mShadowType >= 0)
            {
                if (Framework.OptionInterface.EnableEntityShadow)
                {
                    m_actor.EnableShadow(true, false);
                    if ((bool)mShadowNode)
                    {
                        mShadowNode.Despawn();
                        mShadowNode = null;
                    }
                }
                else
                {
                    m_actor.EnableShadow(false, false);
                    if (mShadowNode == null)
                    {
                        ShadowNode sn = Framework.EntityStaticPrefabs.Instance.CreateShadowNode(mShadowType);
                        if (sn != null)
                        {
                            sn.SetupRoot(transform);
                            mShadowNode = sn;
                        }
                    }
                    // Creation can fail; the creature is then left without a shadow.
                    if (mShadowNode == null)
                        return;
                    if (!mShadowNode.gameObject.activeSelf)
                        mShadowNode.gameObject.SetActive(true);
                    mShadowNode.transform.localScale = new Vector3(mShadowScale, mShadowScale, mShadowScale);
                }
            }
        }
        private float mCacheShadowScale = 1f;
        /// <summary>
        /// Re-applies the shadow choice against the current EnableEntityShadow setting.
        /// </summary>
        public override void ReSetupVisible()
        {
            SetupShadow();
        }

        protected Dictionary<int, ClientCreature> _followers = new Dictionary<int, ClientCreature>();

        /// <summary>
        /// Editor gizmo: a cyan circle of radius RadiusForSkillCollision around the creature and a
        /// red arrow of that length along its forward direction.
        /// </summary>
        public void OnDrawGizmos()
        {
            DebugExtension.DrawCircle(transform.position, Color.cyan, RadiusForSkillCollision);

            DebugExtension.DrawArrow(transform.position, transform.forward.normalized * RadiusForSkillCollision, Color.red);

        }
    }
}
