/*
 * A behavior-tree action that dips an actor's speed to zero and then brings it back. OnAwake
 * caches the Actor, and OnStart records its current speed. OnUpdate runs two timed legs of length
 * Duration: first down to zero, then back up to the recorded speed. It reports Running until both
 * legs finish. When the behavior completes, the recorded speed is written back.
 */
using UnityEngine;
using GameLogic;
using ActorSystem;
using BehaviorDesigner;
using BehaviorDesigner.Runtime.Tasks;
using DG.Tweening;
namespace BehaviorDesigner.Runtime.Tasks
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskCategory("Creature")]
    [TaskIcon("Assets/Icons/RunAnimator.png")]
    [TaskDescription("改变动作速率")]
    public class AnimatorSpeedPingPong : Action
    {
        private Actor actor;
        public float Duration = 0.1f;
        public Ease Ping = Ease.OutExpo;
        public Ease Pong = Ease.InExpo;
        public float Now=0;
        private float LastSpeed;
        private int PingPong;
        private float Speed;
        public override void OnAwake()
        {
            actor = gameObject.GetComponent<Actor>();
        }
        public override void OnStart()
        {
            PingPong = 0; 
            LastSpeed = actor.GetSpeed();
        }
        public override TaskStatus OnUpdate()
        {
            Now += Time.deltaTime;
            // This is the fraction of the current leg that has passed, clamped to 1. For example,
            // with Duration 0.1 and Now 0.05 the fraction is 0.5.
            float _timePassed = Now / Duration;  
            if (_timePassed >= 1f)
            { 
                _timePassed = 1f;
            }
            // PingPong 0 is the falling leg, eased OutExpo from LastSpeed to 0. Any later value is
            // the rising leg, eased InExpo from 0 back to LastSpeed.
            if (PingPong == 0)
            {
                Speed = DOVirtual.EasedValue(LastSpeed, 0f, _timePassed, Ease.OutExpo);
            }
            else
            {
                Speed = DOVirtual.EasedValue(0f, LastSpeed, _timePassed, Ease.InExpo);
            }
            actor.SetSpeed(Speed);
            // The finished leg is counted, and Now is zeroed so the next leg starts its timing
            // from 0.
            if (_timePassed >= 1f)
            {
                PingPong += 1;
                Now = 0;
            }
            // Two legs make one run. After the second leg PingPong is 2, so the task succeeds.
            if (PingPong < 2)
            {
                return TaskStatus.Running;
            }
            else
            {
                return TaskStatus.Success;
            }
        }
        /// <summary>
        /// This restores the speed recorded in OnStart, even if the tree ended partway through a
        /// leg.
        /// </summary>
        public override void OnBehaviorComplete()
        {   
            actor.SetSpeed(LastSpeed);
        }
    }
}
