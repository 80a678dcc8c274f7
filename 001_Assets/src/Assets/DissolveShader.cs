/*
 * Behavior tree action that, when started, tells the Creature on the task's own GameObject to run
 * its dissolve effect with this task's Duration, EdgeColor and EdgeWidth. A Creature must be on
 * that GameObject, because the component is used without a null check.
 */
using UnityEngine;
using System;
using DG.Tweening;
using CustomShaders;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("效果")]
    [TaskDescription("渐出效果")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/Dissolve.png")]
    public class DissolveShader : Action
    {
        [Tooltip("持续的时间")]
        public float Duration;

        public Color EdgeColor = Color.white;
        public float EdgeWidth = 0.2f;


        public DissolveShader()
        {

        }

        public override void OnStart()
        {
            GameLogic.Creature creature = gameObject.GetComponent<GameLogic.Creature>();
            creature.stateEffect.EnableDissolve_Real(Duration,EdgeColor,EdgeWidth);
        }

    }
}
