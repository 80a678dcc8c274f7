/*
 * Base progress bar that holds an integer value clamped to 0..Max. It animates that value toward a
 * target in Update, and the component's enabled flag is the switch that runs or stops the
 * animation. Subclasses draw the bar by overriding UpdateProgressbar, which is called whenever the
 * integer value changes. A separate DOTween fade on a CanvasGroup handles showing and hiding, and
 * fade-out ends by shrinking the object to zero scale.
 */
using System;
using DG.Tweening;
using LuaInterface;
using UnityCommon;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace VELNOZO
{
    public class VELNOZOProgressbarBase : MonoBehaviour
    {
        /// <summary>
        /// -1 means the value has never been set. Animate then jumps straight to the target instead
        /// of animating.
        /// </summary>
        [SerializeField]
        protected int _value = -1;
        /// <summary>
        /// The fraction of Max covered per second, because Animate multiplies it by Max. With Speed
        /// 1 and Max 100, the bar moves 100 units per second.
        /// </summary>
        public float Speed = 1f;
        //max
        public int Max = 100;
        [SerializeField]
        protected Text progressText;

        [SerializeField]
        protected RectTransform progressRectTransform;

        public Tweener mFadeTween;
        public eFading IsFading = eFading.eNone;
        public float ProgressTextValue = 0;

        public CanvasGroup AlphaController;

        private Vector2 DefaultProgressRectTransformSize;

        private Vector2 ProgressRectTransformSize;

        private bool IsChangeSize = false;
        /// <summary>
        /// 最小大于多少值时动态改变进度条的宽度
        /// </summary>
        public int MinValueOfChangeSize = 10;

        /// <summary>
        /// Update clamps the value here and stops once it is reached.
        /// </summary>
        protected int AnimationEndValue;

        //temp values

        protected float AnimationValue;
        //tempvalues
        protected float AnimationDeltaValue;

        protected float AnimationDeltaTime = 0;

        /// <summary>
        /// Seconds to wait before moving. Animate's default of -1 means there is no wait.
        /// </summary>
        protected float AnimationDelay = 0;
        protected float AnimationDelayDelta = 0;

        [LuaInterface.NoToLuaAttribute]
        public OnFinishDelegate OnFadeoutFinish = null;

        [Serializable]
        public class VELNOZOProgressbarEndEvent : UnityEvent
        {
        }
        [NoToLuaAttribute]
        public VELNOZOProgressbarEndEvent OnAnimateFinish = new VELNOZOProgressbarEndEvent();
        /// <summary>
        /// 是否开启显示，默认开启
        /// </summary>
        public bool isActive = true; //是否开启显示，默认开启

        /// <summary>
        /// 速度类型，增加速度变化
        /// </summary>
        public eSpeedType speedType = eSpeedType.ENormal;

        public delegate void OnValueChangeDelegate(Text progressText, float t, float dur);
        public OnValueChangeDelegate OnValueChanged = null;

        protected virtual void Awake()
        {
            if (progressRectTransform)
            {
                DefaultProgressRectTransformSize = progressRectTransform.sizeDelta;
                ProgressRectTransformSize = DefaultProgressRectTransformSize;
            }

        }

        /// <summary>
        /// Kills any fade tween still running, so its completion callback does not run after the
        /// component is destroyed.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (mFadeTween != null)
            {
                mFadeTween.Kill();
            }
        }


        public bool IsAnimationRun
        {
            get;
            protected set;
        }

        System.Collections.IEnumerator currentAnimation;

        [AdvancedInspector.InspectAttribute]
        public virtual int Value
        {
            get { return _value; }
            set
            {
                // The value is clamped, for example 150 becomes 100 with Max 100. Setting it also
                // disables Update, which stops any running animation, and then redraws the bar.
                if (value > Max)
                {
                    value = Max;
                }
                if (value < 0)
                {
                    value = 0;
                }

                _value = value;
                enabled = false;
                UpdateProgressbar();
            }
        }

        private OnSlowBarProcessFinishedDelegate onSlowBarProcessFinishedDelegate;

        private void OnSlowBarProcessFinished()
        {
            if (onSlowBarProcessFinishedDelegate != null)
            {
                onSlowBarProcessFinishedDelegate.Invoke();
            }
        }

        public delegate void OnSlowBarProcessFinishedDelegate();

        public virtual void OnProgressFinish()
        {
            if (OnAnimateFinish != null)
                OnAnimateFinish.Invoke();
        }

        public virtual void Update()
        {
            // A zero rate means there is nothing to animate, so the component turns itself off.
            if (AnimationDeltaValue == 0)
            {
                enabled = false;
                return;
            }
            //处理等待时间
            if (AnimationDelay > 0)
            {
                // Once the accumulated time passes AnimationDelay, it stays past it, so later
                // frames skip the wait.
                AnimationDelayDelta += Time.deltaTime;
                if (AnimationDelayDelta < AnimationDelay)
                {
                    return;
                }
            }
            AnimationDeltaTime += Time.deltaTime;//累计时间，用来计算平均速度
            int tempValue = 0;

            // Fractional progress builds up in the float, and the bar redraws only when the
            // integer part changes. At 100 units per second and 60 fps, each frame adds about
            // 1.67.
            AnimationValue += AnimationDeltaValue * Time.deltaTime;

            tempValue = Mathf.FloorToInt(AnimationValue);

            if (tempValue != _value)
            {
                if (AnimationDeltaValue > 0)
                {
                    // An overshoot is clamped to the end value. Disabling the component makes
                    // OnProgressFinish fire only once.
                    if (tempValue >= AnimationEndValue)
                    {
                        tempValue = AnimationEndValue;
                        enabled = false;
                        OnProgressFinish();
                    }
                }
                else
                {
                    if (tempValue <= AnimationEndValue)
                    {
                        tempValue = AnimationEndValue;
                        enabled = false;
                        OnProgressFinish();

                        // The slow-bar delegate fires only for a decreasing animation whose
                        // speedType is ESlow.
                        if (speedType == eSpeedType.ESlow)
                        {
                            OnSlowBarProcessFinished();
                        }
                    }

                }
                _value = tempValue;
                UpdateProgressbar();
            }
        }
        public virtual void SetSlowBarProcessFinishedDelegate(OnSlowBarProcessFinishedDelegate e)
        {
            onSlowBarProcessFinishedDelegate = e;
        }

        /// <summary>
        /// A hook for subclasses; the base class draws nothing.
        /// </summary>
        public virtual void UpdateProgressbar()
        {
        }

        //according to speed duly target value
        public virtual void Animate(int targetValue, float delay = -1f)
        {
            // The first value is applied at once, with no animation.
            if (_value < 0)
            {
                enabled = false;
                Value = targetValue;
                return;
            }

            if (targetValue > Max)
            {
                targetValue = Max;
            }
            if (targetValue < 0)
            {
                targetValue = 0;
            }

            // If the target equals the current value, the animation stops and no finish event is
            // raised.
            if (targetValue == _value)
            {
                enabled = false;
                return;
            }
            // Restores the scale in case HideSelf or a fade-out shrank the object to zero.
            gameObject.transform.localScale = Vector3.one;

            AnimationDelay = delay;
            AnimationDelayDelta = 0;
            AnimationDeltaTime = 0;
            AnimationEndValue = targetValue;
            // The sign follows the direction of travel. With Max 100 and Speed 0.5, moving from 20
            // to 80 runs at 50 units per second, which takes about 1.2 seconds.
            AnimationDeltaValue = targetValue > _value ? Speed : -Speed;
            AnimationDeltaValue *= Max;
            AnimationValue = _value;
            enabled = true;
        }


        public virtual void ReverseProcess()
        {
            // Jumps to 100 (clamped to Max) and stops any running animation.
            Value = 100;
        }

        //according to duration set
        public virtual void AnimateDuation(int start, int end, float duration)
        {
            // start and end are not clamped, and the delay fields are not reset, so a delay set by
            // an earlier Animate call still applies if it has not elapsed. For start 0, end 100
            // and duration 2, the rate is 50 per second. Equal start and end give a zero rate, so
            // Update stops at once without a finish event.
            gameObject.transform.localScale = Vector3.one;
            _value = start;
            AnimationEndValue = end;
            AnimationDeltaValue = (end - start) / duration;
            AnimationValue = _value;
            enabled = true;
        }

        public void Reset()
        {
            IsFading = eFading.eNone;
        }

        private void OnTweenUpdate(float t)
        {
            // Floors the tweened value into _value and redraws the bar.
            _value = Mathf.FloorToInt(t);
            UpdateProgressbar();
        }

        public void Fade(eFading type, float dur, float delay, float targetValue = 0f)
        {
            Image img = GetComponent<Image>();
            IsFading = type;

            // A fade-out always starts from full opacity.
            if (IsFading == eFading.eOut && AlphaController != null)
            {
                AlphaController.alpha = 1f;
            }

            // Without an AlphaController, only IsFading changes. No tween runs and OnFadeComplete
            // is never called, so IsFading keeps the new state.
            if (AlphaController != null)
            {
                if (mFadeTween != null)
                {
                    mFadeTween.Kill();
                    mFadeTween = null;
                }
                // The previous tween is killed first so that only one fade is active. By default
                // the fade goes to alpha 0.
                mFadeTween = AlphaController.DOFade(targetValue, dur).SetDelay(delay).OnComplete(OnFadeComplete);
            }

        }

        public void CancelFadeout()
        {
            if (AlphaController != null)
            {
                if (mFadeTween != null)
                {
                    // Killing a tween this way does not run its OnComplete callback, so
                    // OnFadeoutFinish is not invoked.
                    mFadeTween.Kill();
                    mFadeTween = null;
                }
                AlphaController.alpha = 1f;
            }
        }

        public void ShowSelf()
        {
            isActive = true;
            gameObject.transform.localScale = Vector3.one;
        }

        public void HideSelf()
        {
            // Hides the bar by zero scale rather than by deactivating it, and cancels any fade so
            // the bar cannot reappear through one.
            isActive = false;
            CancelFadeout();
            IsFading = eFading.eNone;
            gameObject.transform.localScale = Vector3.zero;
        }

        public delegate void OnFinishDelegate();

        public virtual void OnFadeComplete()
        {
            mFadeTween = null;
            // Only a fade-out ends hidden; other fade types leave the scale unchanged.
            if (IsFading == eFading.eOut)
            {
                gameObject.transform.localScale = Vector3.zero;
            }
            IsFading = eFading.eNone;

            if (OnFadeoutFinish != null)
                OnFadeoutFinish.Invoke();
        }

        public void Stop()
        {
            // Freezes the bar at its current _value without raising the finish event.
            enabled = false;
        }
    }
}
