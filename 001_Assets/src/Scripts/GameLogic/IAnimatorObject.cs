/*
 * Interfaces for objects that play Unity Animator animations by integer id and set speed or
 * controllers, and for scene objects that can be shown, hidden, checked and destroyed.
 */
using UnityEngine;

namespace GameLogic
{
    public interface IAnimatorObject
    {
        Animator BodyAnimator { get; }
        int CurrentAnimationID { get; }

        void SetAnimatorSpeed(float speed);
        void RunAnimator(int animationID, bool bLeaveState, float PlaySpeed);
        void StopAnimator();
        void SetAnimatorOverrideController(int id);
        void SetRuntimeAnimatorController(int id);
        void ResetAnimation();
    }

    public interface ISceneObj
    {
        void SetObjActive(bool active);
        bool IsObjActive();
        void DestroyObj();
    }
}
