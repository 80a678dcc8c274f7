/*
 * Starts a bullet-time effect through a BulletTimeObj component on a scene object named
 * BulletTimeTemp, creating the object and component on first use. ScaleTime and Duration come from
 * action data and are passed to StartBulletTime. The action succeeds on its first update, so any
 * timing of the effect itself lives in BulletTimeObj.
 */
using UnityEngine;
using GameEffects;
using GameLogic;
using UnityCommon;
using Framework;

namespace ActionSystem
{
    //-------------------------------------------------------------------
    public class BulletTimeAction : Action
    {
        public float ScaleTime;
        public float Duration;

        protected float RemoveTimePassed = 0;

        public override ActionType typeid
        {
            get
            {
                return ActionType.BulletTime;
            }
        }

        public override void ReadActionData(ActionData data)
        {
            base.ReadActionData(data);
            ScaleTime = data.ReadFloat();
            Duration = data.ReadFloat();
        }

        //-------------------------------------------------------------------
        public override void OnStart()
        {
            RemoveTimePassed = 0.0f;
            BulletTimeObj obj = null;
            // GameObject.Find returns only active objects, so an inactive BulletTimeTemp leads to
            // a second one being created.
            GameObject targetObj = GameObject.Find("BulletTimeTemp");
            if (targetObj == null)
            {
                targetObj = new GameObject("BulletTimeTemp");
                obj = targetObj.AddComponent<BulletTimeObj>();
            }
            else
            {
                // An existing object without the component yields null, and the effect is then not
                // started.
                obj = targetObj.GetComponent<BulletTimeObj>();
            }
            if (obj != null)
            {
                obj.StartBulletTime(ScaleTime, Duration);
            }
        }

        //-------------------------------------------------------------------
        public override ActionStatus OnUpdate()
        {
            return ActionStatus.Success;
        }

        //-------------------------------------------------------------------
        public override void OnEnd()
        {
        }

        //-------------------------------------------------------------------
        public override void OnActionRunnerComplete()
        {
        }
    }
}
