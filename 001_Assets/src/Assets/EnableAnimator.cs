/*
 * Turns on animation for InputGameObject, or the task's own object when none is set. It enables an
 * Animator if there is one; otherwise it enables and plays a legacy Animation. The task succeeds
 * on its first update.
 */
using UnityEngine;
using System;
using DG.Tweening;

namespace BehaviorDesigner.Runtime.Tasks
{
    [TaskCategory("组件")]
    [TaskDescription("EnableAnimator")]
    [HelpURL("http://www.opsive.com/assets/BehaviorDesigner/documentation.php?id=112")]
    [TaskIcon("Assets/Icons/EnableAnimator.png")]
    public class EnableAnimator : Action
    {
        public SharedGameObject InputGameObject;

        public EnableAnimator()
        {

        }

        public override void OnStart()
        {
            Animator animator = GetDefaultGameObject(InputGameObject.Value).GetComponent<Animator>();
            if (animator)
            {
                animator.enabled = true;
            }
            else
            {
                // The legacy Animation is used only when there is no Animator; if there is
                // neither, nothing changes and the task still succeeds.
                Animation a = GetDefaultGameObject(InputGameObject.Value).GetComponent<Animation>();
                if (a)
                {
                    a.enabled = true;
                    a.Play();
                }
            }
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }
    }
}
