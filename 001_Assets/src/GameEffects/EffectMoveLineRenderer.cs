using UnityEngine;
using System.Collections.Generic;
using Common;
using GameLogic;

namespace GameEffects
{
    public class EffectMoveLineRenderer : EffectMoveBase
    {
        private LineRendererAnimation m_LineRendererAnimation;

        private float m_srcOffset;
        private float m_dstOffset;
        private bool m_traceSrc;
        private bool m_traceDst;

        protected Vector3 m_srcPos;
        protected Vector3 m_dstPos;

        private bool m_hasLineRendererAnimationReady;

        public CreaturePtr OtherTarget;

        public override EffectMoveType ActionType
        {
            get { return EffectMoveType.eEffectMoveLineRenderer; }
        }

        public override bool IsTracing
        {
            get { return true; }
        }

        public override bool HasCollisionEvent
        {
            get { return true; }
        }

        public override void Run()
        {
            if (m_hasLineRendererAnimationReady == false)
            {
                enabled = false;
                return;
            }
        }

        public override void SetParams(List<int> args)
        {
            base.IsRotated = (args[1] == 0) ? false : true;
        }

        public override void SetPositions(Vector3 StartPoint, Vector3 EndPoint)
        {
            m_srcPos = StartPoint;
            m_dstPos = EndPoint;
        }

        public virtual void SetParing(CreaturePtr t, CreaturePtr c)
        {
            if (WeakPtr<Creature>.IsValid<Creature>(t))
            {
                m_traceSrc = true;
                mTarget = t;

                Creature target = mTarget.Object as Creature;
                m_srcOffset = target.GetLocalHitMassCenter().y;
            }
            else
            {
                m_traceSrc = false;
            }

            if (WeakPtr<Creature>.IsValid<Creature>(c))
            {
                m_traceDst = false;
                OtherTarget = c;

                Creature other = OtherTarget.Object as Creature;
                m_dstOffset = other.GetLocalHitMassCenter().y;
            }
            else
            {
                m_traceDst = false;
            }
        }

        void LateUpdate()
        {
            if (m_hasLineRendererAnimationReady == false)
            {
                return;
            }

            if (m_traceSrc)
            {
                if (!mTarget.IsVaild)///EndOfAction内部有延时销毁子弹的，目前部分技能子弹延迟时间是在11帧，
                ///有可能TransformChache已经被回收了，MRef为null了
                {
                    EndOfAction(m_srcPos, true);
                    return;
                }
                m_srcPos = mTarget.Object.ThisTransform.position;
                m_srcPos.y += m_srcOffset;
            }
            if (m_traceDst)
            {
                if (!OtherTarget.IsVaild)
                {
                    EndOfAction(m_dstPos, true);
                    return;
                }
                m_dstPos = OtherTarget.Object.ThisTransform.position;
                m_dstPos.y += m_dstOffset;
            }

            m_LineRendererAnimation.OnUpdate(m_srcPos, m_dstPos);
        }

        public void OnLineRendererAnimationReady(LineRendererAnimation lra)
        {
            m_hasLineRendererAnimationReady = true;
            m_LineRendererAnimation = lra;

            if (m_traceSrc || m_traceDst)
            {
                this.enabled = true;
            }
            else
            {
                m_LineRendererAnimation.OnStart(m_srcPos, m_dstPos); 
            }
        }

        public override void DisableGameComponent()
        {
            m_hasLineRendererAnimationReady = false;
            m_LineRendererAnimation = null;
            this.OtherTarget = null;

            base.DisableGameComponent();
        }

        void OnDrawGizmos()
        {
            Gizmos.DrawRay(this.transform.position, mDir.normalized);
        }
    }
}
