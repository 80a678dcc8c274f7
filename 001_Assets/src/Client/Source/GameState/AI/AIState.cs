/*
 * Base class for one state of a creature's AI state machine. The manager binds it to itself and
 * its creature through SetOwner, then calls Enter, Update every frame, and Leave on a transition,
 * while derived states override SelfUpdate, PreCondition and the message hooks. It also holds
 * optional flag tags, a tick timer, and shared helpers that pick an enemy with the creature's
 * circle collider or find a walkable attack point. The mTargets list is reused by every search, so
 * its contents hold only until the next search.
 */
using System;
using System.Collections.Generic;
using AdvancedInspector;
using ActorSystem;
using ConfigData;
using GameLogic;
using UnityCommon;
using UnityEngine;

namespace GameState.AI
{
    public class AIState
    {
        // Index of a pet's waiting state manager (the second one it adds to its AIStateManagerBehavior).
        public const int Wait = 1;

        [Inspect]
        protected string mName;
        protected Creature mCreature;
        protected AITask mCurrentTask;
        /// <summary>
        /// Seconds accumulated by IsNextTick; Enter sets it to float.MaxValue so the first
        /// IsNextTick after entering fires at once.
        /// </summary>
        protected float mNextTick;
        protected bool[] mAITags;  //用于临时标识AI的一些状态，及时清零
        protected string mMasterStateName; //父状态名，用于小状态层次
        protected AIStateManager mFSM;
        protected List<ActorEasyCollider2D.CollideInfo> mTargets = new List<ActorEasyCollider2D.CollideInfo>();
        protected float mCircularPercent = -1f;

        public AIState()
        {

        }

        #region 初始化
        public void SetName(string name)
        {
            mName = name;
        }

        public string GetName()
        {
            return mName;
        }

        public virtual void InitTags()
        {

        }

        /// <summary>
        /// Must run before any method that uses mFSM or mCreature; the manager's AddState calls it.
        /// </summary>
        public virtual void SetOwner(AIStateManager owner)
        {
            mFSM = owner;
            mCreature = owner.mCreature;
        }
        #endregion

        #region 状态机函数
        public virtual void Enter(AIState oldstate, params object[] args)
        {
            mNextTick = float.MaxValue;
        }

        public virtual void Leave(AIState newstate)
        {

        }

        public virtual bool PreCondition(AIState oldstate, params object[] args)
        {
            return true;
        }
        #endregion

        #region 状态内事件接口
        public virtual void Update()
        {
            SelfUpdate();
        }

        /// <summary>
        /// Fires and resets once the accumulated time exceeds interval, otherwise adds this frame's
        /// delta, so call it once per frame. Example with interval 0.5 and 0.2 s frames: after a
        /// reset the calls reach 0.2, 0.4 and 0.6 returning false, and the fourth returns true.
        /// </summary>
        public bool IsNextTick(float interval)
        {
            if ( mNextTick >interval)
            {
                mNextTick = 0f;
                return true;
            }

            mNextTick += Time.deltaTime ;
            return false;
        }

        // 派生类使用下面这个
        public virtual void SelfUpdate()
        {

        }

        public virtual bool OnAIMessage(AIMessage message)
        {
            return true;
        }

        public virtual void OnEvent(AIEvent evt)
        {

        }
        #endregion

        /// <summary>
        /// mAITags stays null unless a derived InitTags creates it; with no array or an index past
        /// its end, IsTag reports false and SetTag does nothing.
        /// </summary>
        public bool IsTag(int which)
        {
            if (mAITags == null)
            {
                return false;
            }

            if (which >= mAITags.Length)
            {
                return false;
            }
            return mAITags[which];
        }

        public void SetTag(int which, bool flag)
        {
            if (mAITags == null)
            {
                return;
            }
            if (which >= mAITags.Length)
            {
                return;
            }
            mAITags[which] = flag;
        }



        
        #region 公用方法
        // 某个range里面，只要找到一个敌人立即返回
        public virtual bool AwareEnemyInRange()
        {
            // With an enemy camp of 0 there is nothing to search for and false is returned.
            int campValue = EntityDefines.GetEntityEnemyCamp( mCreature.CampValue);
            if ( campValue == 0)
            {
                return false;    
            }
            ActorEasyCollider2D buff = mCreature.mEasyCollider;
            Vector3 centerPos = mCreature.transform.position;
            buff.SetCircleCollider( centerPos, mFSM.AverageAwareRange);
            bool skip2D = true;   //跳过横坐标判断
            bool doRayCast = true;  //进行射线测试
            mTargets.Clear();
            buff.DoCollide( ColliderType.eCircle, campValue, 0, ref mTargets, skip2D, doRayCast, -1);
            // Hands the hits to the owning behaviour's preferred-target step first, so the first
            // attackable entry of the list as it then stands becomes the current target.
            mFSM.GetPreferedTarget( mTargets);

            for ( int i = 0; i < mTargets.Count; ++i)
            {
                Creature target = mTargets[i].entity;
                if( mCreature.IsAttackable( target))
                {
                    mCreature.SetCurrentTarget( target, true);
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// 这个function对who进行散发，如果找到，则返回最近距离的单位
        /// </summary>
        public bool AwareEnemyAroundRadius(CreaturePtr who, float radius)
        {
            int campValue = EntityDefines.GetEntityEnemyCamp( mCreature.CampValue);
            if ( campValue == 0)
            {
                return false;    
            }

            Creature attacked = who.Object;
            ActorEasyCollider2D buff = mCreature.mEasyCollider;
            // The circle is centred on who, not on this creature.
            Vector3 centerPos = attacked.ThisTransform.position;
            buff.SetCircleCollider( centerPos, radius);
            mTargets.Clear();
            bool skip2D = true;   //跳过横坐标判断
            bool doRayCast = true;  //进行射线测试
            buff.DoCollide( ColliderType.eCircle, campValue, 1, ref mTargets, skip2D, doRayCast, -1);
            Creature taunt = null;

            // Prefers any attackable hit other than who; if there is none, who itself becomes the
            // target, so false comes only when SetCurrentTarget leaves no target.
            for ( int i = 0; i < mTargets.Count; ++i)
            {
                Creature target = mTargets[i].entity;
                if( !mCreature.IsAttackable( target))
                {
                    continue;
                }

                if( target != attacked)
                {
                    taunt = target;
                    break;
                }
            }

            if ( taunt == null)
            {
                taunt = attacked;
            }

            mCreature.SetCurrentTarget( taunt, true);
            return mCreature.CurrentTarget != null;
        }

        public bool LockTargetForAttackPortPosition( Creature target, float tick, out Vector3 pos)
        {
            pos = target.transform.position; 

            // If the target's spot is not walkable, pos becomes the point reached along the line
            // from this creature; false means neither check succeeded.
            if( !Helpers.MapHelper.SampleCanMove( ref pos, 1))
            {
                Vector3 from = mCreature.ThisTransform.position;
                if (!Common.PhysicsUtil.IsTwoPointConnected(from, new Vector3(pos.x, pos.y, pos.z),
                       out pos, 0.02f, 0.05f))
                {
                    return false;
                }
            }

            return true;
        }
        #endregion
    }
}
