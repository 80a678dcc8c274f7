/*
 * A behavior-tree action that exposes jump settings in the inspector: duration, height, landing
 * height, rising and falling eases, rise share and two animation IDs. Its start hook does nothing,
 * and its update reports success on the first tick.
 */
using UnityEngine;
using GameLogic;
using ActorSystem;
using FogSystem;
using SceneMap;
using Com.Game.Module;
using Common;
using Cameras;
using GameState;
using configs;
using DG.Tweening;
using CString;
namespace BehaviorDesigner.Runtime.Tasks
{
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskCategory("力")]
    [TaskIcon("Assets/Icons/AddFlowForce.png")]
    [TaskDescription("")]
    public class AddFlowForce : Action
    {
        /// <summary>
        /// A shared float, so a tree variable can supply the duration in place of the 0.7 default.
        /// </summary>
        [Tooltip("动画ID")]
        public SharedFloat JumpTime = 0.7f;

        public float JumpHeight = 1f;
        public float LandingY = 0.5f;

        public Ease UpEase = Ease.OutCirc;

        public Ease DownEase = Ease.InSine;

        public float UpTimePercent = 0.5f;

        public int FlowAnimationID = 1051;
        public int LandAnimationID = 1053;
        public override void OnStart()
        {

        }

        /// <summary>
        /// Returning Success straight away lets the parent composite move on during the same tick.
        /// </summary>
        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }

}
