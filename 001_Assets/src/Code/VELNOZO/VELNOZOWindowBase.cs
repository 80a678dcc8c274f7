/*
 * Base window that plays entry and exit transitions and can delay its own destruction. Show
 * cancels any pending kill, clears the close flag and plays the entry transitions. Close marks the
 * window for destruction; if the window is visible and active and WindowKillTime is positive, it
 * plays the exit transitions and a coroutine destroys the window after that delay, otherwise it
 * closes at once. WindowAnimation holds the last show or hide request, and the delayed close
 * checks it before acting.
 */
namespace VELNOZO
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using LuaInterface;
    using UnityEngine;
    using UnityEngine.Events;

    public class VELNOZOWindowBase : VELNOZOWidgetBase
    {
        [AdvancedInspector.Inspect]
        internal string WindowName;

        [AdvancedInspector.Group("行为动画", true, "当前行为动画", new object[0]), AdvancedInspector.Inspect, NoToLua]
        protected WindowBehaviorState WindowAnimation;
        [AdvancedInspector.Group("窗口动画", true, "窗口打开关闭动画", new object[0]), NoToLua]
        public List<UIMotion.UITransition> TweenUITransitionList;
        [NoToLua, AdvancedInspector.Group("组件动画", true, "组件动画", new object[0])]
        public List<UIMotion.UITransition> TweenComponentTransitionList;
        protected Coroutine mDelayKillCoroutine;
        /// <summary>
        /// Chooses what CloseSelf does: eDestroy destroys the object, and any other value only
        /// deactivates it.
        /// </summary>
        protected WindowCloseFlag mCurrentCloseState;
        protected bool mIsVisible = true;
        protected bool mIsVisibleCull;
        protected static Vector3 OUT_OF_VIEW_3D = new Vector3(-10000f, 0f, 0f);
        [NoToLua, AdvancedInspector.Inspect, AdvancedInspector.Group("行为动画", true, "关闭窗口时删除时间延迟", new object[0])]
        public float WindowKillTime = 1f;
        [NoToLua, SerializeField]
        public OnStartHandler OnStartEvent = new OnStartHandler();

        public void CancelKillSelf()
        {
            // Stops the pending close and halts the window transitions but leaves WindowAnimation
            // as it is, so a following DoShowAnimation still sees eHide and replays the entry
            // transitions.
            if (this.mDelayKillCoroutine != null)
            {
                base.StopCoroutine(this.mDelayKillCoroutine);
                this.mDelayKillCoroutine = null;
            }
            if (this.TweenUITransitionList != null)
            {
                for (int i = 0; i < this.TweenUITransitionList.Count; i++)
                {
                    this.TweenUITransitionList[i].StopTransition();
                }
            }
        }

        internal virtual void CloseSelf()
        {
            if (this.mCurrentCloseState == WindowCloseFlag.eDestroy)
            {
                UnityEngine.Object.Destroy(base.gameObject);
            }
            else
            {
                base.gameObject.SetActive(false);
            }
        }

        public static string VELNOZOClickEvent(string windowName, string msg)
        {
            // Builds an event name from the window and message: "Bag" and "OK" give
            // "Bag@OK_Click".
            return $"{windowName}@{msg}_Click";
        }

        private IEnumerator CloseSelfDelay()
        {
            yield return Yielders.GetWaitForSeconds(this.WindowKillTime);
            // Closes only if no show request changed the state during the wait.
            if (this.WindowAnimation == WindowBehaviorState.eHide)
            {
                this.mDelayKillCoroutine = null;
                this.CloseSelf();
            }
        }

        public void Close()
        {
            this.mCurrentCloseState = WindowCloseFlag.eDestroy;
            // A hidden or inactive window, or a zero delay, has nothing to animate, so it is
            // closed right away.
            if (this.mIsVisible && ((this.WindowKillTime > 0f) && base.gameObject.activeSelf))
            {
                this.DoCloseAnimation();
            }
            else
            {
                this.CloseSelf();
            }
        }

        public virtual void DoCloseAnimation()
        {
            // Repeated hide requests do nothing while already hiding, so the kill coroutine is not
            // started twice.
            if (this.WindowAnimation != WindowBehaviorState.eHide)
            {
                this.WindowAnimation = WindowBehaviorState.eHide;
                if (this.TweenUITransitionList != null)
                {
                    for (int i = 0; i < this.TweenUITransitionList.Count; i++)
                    {
                        this.TweenUITransitionList[i].ExitTransition();
                    }
                }
                // Coroutines cannot start on an inactive object, so an inactive window keeps eHide
                // with no pending kill.
                if (base.gameObject.activeSelf)
                {
                    this.mDelayKillCoroutine = base.StartCoroutine(this.CloseSelfDelay());
                }
            }
        }

        [NoToLua]
        public virtual void DoShow()
        {
            if (!base.gameObject.activeSelf)
            {
                base.gameObject.SetActive(true);
            }
            this.DoShowAnimation();
        }

        public virtual void DoShowAnimation()
        {
            if (this.WindowAnimation != WindowBehaviorState.eShow)
            {
                this.WindowAnimation = WindowBehaviorState.eShow;
                if (this.TweenUITransitionList != null)
                {
                    for (int i = 0; i < this.TweenUITransitionList.Count; i++)
                    {
                        this.TweenUITransitionList[i].EntryTransition();
                    }
                }
            }
        }

        public int GetWindowAnimationState()
        {
            return (int) this.WindowAnimation;
        }

        public virtual void Init(params object[] args)
        {
        }

        public bool IsKilling
        {
            get
            {
                return (this.mDelayKillCoroutine != null);
            }
        }

        public virtual void OnBoundEvents()
        {
        }

        protected override void OnDestroy()
        {
            this.OnStartEvent.RemoveAllListeners();
            base.StopAllCoroutines();
            base.OnDestroy();
        }

        // Run-time in unity, default execute order -> Awake @ OnEnable @ Star @Update
        protected virtual void Start()
        {
            // Start runs only once, so listeners added after it are never called for this window.
            this.OnStartEvent.Invoke();
        }

        public bool Show()
        {
            if (this.IsKilling)
            {
                this.CancelKillSelf();
            }
            // Resetting to eNone makes a later CloseSelf deactivate instead of destroy unless
            // Close is called again.
            this.mCurrentCloseState = WindowCloseFlag.eNone;
            this.DoShow();
            return true;
        }

        public virtual void SetParam(object _param)
        {
        }

        public void UITransitionExit(int index)
        {
            // Plays the exit transition of one component entry chosen by list index; an
            // out-of-range index throws.
            this.TweenComponentTransitionList[index].ExitTransition();
        }

        public void UITransitionStart(int index)
        {
            this.TweenComponentTransitionList[index].EntryTransition();
        }

        public void UITransitionStop(int index)
        {
            this.TweenComponentTransitionList[index].StopTransition();
        }

        [NoToLua, Serializable]
        public class OnStartHandler : UnityEvent
        {
        }
    }
}
