/*
 * Launches the effect held in the shared EffectPtr along its current forward axis for Distance. It
 * adds an EffectMove2PointsDirection mover, sets it up with start and end speeds and an ease, and
 * runs it. The task fails when there is no effect and otherwise succeeds on its first update,
 * without waiting for the move to finish.
 */
using UnityEngine;
using System;
using DG.Tweening;
using GameLogic;
using GameEffects;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("特效")]
    [TaskDescription("朝当前方向发出")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/MoveEffectByDirection.png")]
    public class MoveEffectByDirection : Action
    {
        public SharedEffectPtr EffectPtr;
        public float Distance;
        public float StartSpeed = 0;
        public float EndSpeed = 1;
        public bool RemoveWhenArrive;
        public Ease EaseFunc = Ease.Linear;

        private bool HasError = false;

        public override void OnStart()
        {
            HasError = false;
            if (EffectPtr.Value == null)
            {
                HasError = true;
                return;
            }
            EffectObjectBase effObj = EffectPtr.Value.Object;
            // Each start adds a new mover component to the effect's GameObject.
            EffectMove2PointsDirection d = effObj.gameObject.AddComponent<EffectMove2PointsDirection>();
            Transform t = effObj.transform;
            // Position and forward are taken once, so the path does not follow later turns of the
            // effect.
            d.SetupAction(t.position, t.forward, Distance, StartSpeed, EndSpeed, EaseFunc);
            d.Run();

            // Removal on arrival is hooked to the effect's OnMoveTimeout only when the mover
            // reports a timeout event.
            if (RemoveWhenArrive && d.HasTimeoutEvent)
            {
                d.onTimeout = new EffectMoveBase.OnCollision(effObj.OnMoveTimeout);
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (HasError)
            {
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }
    }
}
