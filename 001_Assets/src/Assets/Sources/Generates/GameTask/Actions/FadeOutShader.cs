/*
 * Each time the task starts, it begins the creature's fade-out effect and passes the integer
 * Duration unchanged to stateEffect.EnableFadeOut.
 */
using UnityEngine;
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("效果")]
    [TaskDescription("渐出效果")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112"),TaskIcon("Assets/Icons/Fadeout.png")]
    public class FadeOutShader : Action
    {
        [BehaviorDesigner.Runtime.Tasks.Tooltip("持续的时间")]
        public SharedInt Duration;

        /// <summary>
        /// OnStart runs on every entry, so restarting the task restarts the fade.
        /// </summary>
        public override void OnStart()
        {
            var c = gameObject.GetComponent<GameLogic.Creature>();
            c.stateEffect.EnableFadeOut(Duration.Value);
        }
    }
}
