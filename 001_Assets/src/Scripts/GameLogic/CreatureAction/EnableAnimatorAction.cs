/*
 * Turns on animation playback for the GameObject held in shared-variable slot 0 when the action
 * starts, and reports success on its first update.
 */
using GameLogic;
using UnityEngine;

namespace ActionSystem
{

    public class EnableAnimatorAction : Action
    {
        public EnableAnimatorAction()
        {
        }
        public GameObject InputGameObject
        {
            get
            {
                // Reads slot 0 on every access, so each use in OnStart resolves the variable
                // again.
                return GetSharedVariable<GameObject>(0);
            }

            set
            {
                SetSharedVariable(0, value);
            }
        }

        public override ActionType typeid
        {
            get { return ActionType.EnableAnimator; }
        }


        public override void OnStart()
        {
            // Unity's object truth test is also false for a destroyed object, so nothing happens
            // in that case. An Animator takes precedence; a legacy Animation is enabled and played
            // only when no Animator is attached.
            if (InputGameObject)
            {
                var cp = InputGameObject.GetComponent<Animator>();
                if (cp)
                {
                    cp.enabled = true;
                }
                else
                {
                    var cp_anim = InputGameObject.GetComponent<Animation>();
                    if (cp_anim)
                    {
                        cp_anim.enabled = true;
                        cp_anim.Play();
                    }
                }
            }
        }

        public override ActionStatus OnUpdate()
        {
            return ActionStatus.Success;
        }


        public override void OnEnd()
        {

        }

        public override void OnActionRunnerComplete()
        {

        }

    }
}
