/*
 * Assigns the controller in runAnimatorCtrl to currentGameObject's animator, preferring an Actor's
 * actorAnim.ThisAnimator and otherwise the Animator on the object itself. The task succeeds on its
 * first update.
 */
using UnityEngine;
using System;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("实体")]
    [TaskDescription("切换动画控制器")]
    [TaskIcon("{SkinColor}SwitchAnimator.png")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=20")]
    public class SwitchAnimator : Action
    {
        public SharedObject runAnimatorCtrl;
        public SharedGameObject currentGameObject;
        private Animator animator;

        public SwitchAnimator()
        {

        }

        public override void OnStart()
        {
            // The as cast gives null when the shared object is not a RuntimeAnimatorController,
            // and the animator is then left with no controller.
            RuntimeAnimatorController ctrl = runAnimatorCtrl.Value as RuntimeAnimatorController;

            // currentGameObject is used directly, not through GetDefaultGameObject, so it must be
            // set.
            ActorSystem.Actor actor = currentGameObject.Value.GetComponent<ActorSystem.Actor>();
            if (actor != null)
            {
                animator = actor.actorAnim.ThisAnimator;
            }
            else
            {
                animator = currentGameObject.Value.GetComponent<Animator>();
            }
            
            animator.runtimeAnimatorController = ctrl;
        }

        public override void OnEnd()
        {
            
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
