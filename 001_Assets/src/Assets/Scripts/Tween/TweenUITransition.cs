/*
 * Plays one DOTween animation when a UI element enters and another when it leaves. Each is chosen
 * by a tween type with its own ease, delay, duration and value. Init, run from Awake, caches the
 * element's resting anchored position, rotation, size and graphic alpha, and adds a CanvasGroup
 * where a group fade needs one. EntryTransition snaps the element to the configured start value
 * and tweens it back to those cached resting values. ExitTransition tweens from the current state
 * toward the exit value. The running tweens are kept in fields so that a new call, StopTransition
 * or destruction can kill them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace UIMotion
{
    public class TweenUITransition : UITransition
    {
        public enum eTweenType
        {
            eNone,
            eFade,
            eScale,
            eFadeGroup,
            eMove,
            eSize,
            eRotate,
        }

        /// <summary>
        /// The entry group describes the entry tween. For eScale, eMove, eSize and eRotate,
        /// EntryTweenValue is the start scale, anchored position, size or Euler rotation that the
        /// element jumps to before tweening back to its resting value.
        /// </summary>
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.Group("进场Tween")]
        public Ease EntryTweenEase = Ease.OutQuad;
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.Group("进场Tween")]
        public eTweenType EntryTweenType;
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.Group("进场Tween")]
        public float EntryTweenDelay;
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.Group("进场Tween")]
        public float EntryTweenDuration = 0.5f;
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.Group("进场Tween")]
        public Vector3 EntryTweenValue;

        /// <summary>
        /// For the exit tween, ExitTweenValue is the absolute target anchored position, size or
        /// Euler rotation for eMove, eSize and eRotate. The fades and eScale ignore it and head for
        /// zero.
        /// </summary>
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.Group("退场Tween")]
        public Ease ExitTweenEase = Ease.OutQuad;
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.Group("退场Tween")]
        public eTweenType ExitTweenType;
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.Group("退场Tween")]
        public float ExitTweenDelay;
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.Group("退场Tween")]
        public float ExitTweenDuration = 0.5f;
        [AdvancedInspector.InspectAttribute]
        [AdvancedInspector.Group("退场Tween")]
        public Vector3 ExitTweenValue;
        private bool HasExited = false;

        private Vector3 mDefaultLocalPosition;
        private Quaternion mDefaultRotation;
        private RectTransform mThisRectTransform;

        /// <summary>
        /// These hold the running tweens. The completion callbacks clear them, so later calls only
        /// kill tweens that are still in flight.
        /// </summary>
        private Tweener mEntryTweener;
        private Tweener mExitTweener;

        private Graphic mGraphic;
        /// <summary>
        /// Set by ExitTransition and cleared by EntryTransition, so that the next entry can tell an
        /// exit has played since the last entry.
        /// </summary>
        private bool mIsTweenExited = false;
        private float mStartAlpha;
        private Vector2 mStartSize;

        public virtual void Awake()
        {
            Init();
        }

        private void AvoidRebuildUI()
        {
        }

        public void Init()
        {
            // The null check makes the body run only once, so a later Init call cannot overwrite
            // the resting values with a mid-tween state.
            if (mThisRectTransform == null)
            {
                mThisRectTransform = this.transform.GetComponent<RectTransform>();
                // anchoredPosition is a Vector2 and is stored here with z = 0. It is the end point
                // of the entry eMove tween.
                mDefaultLocalPosition = mThisRectTransform.anchoredPosition;
                // This is the world rotation, read once here. It is used as the end angle of the
                // entry eRotate tween.
                mDefaultRotation = mThisRectTransform.rotation;

                mGraphic = GetComponent<Graphic>();

                switch (ExitTweenType)
                {
                    case eTweenType.eFade:
                        if (mGraphic != null)
                            mStartAlpha = mGraphic.color.a;
                        break;
                    case eTweenType.eFadeGroup:
                        // Both transitions fetch the CanvasGroup for eFadeGroup without a null
                        // check, so it is created here when it is missing.
                        CanvasGroup g = GetComponent<CanvasGroup>();
                        if (g == null)
                        {
                            g = gameObject.AddComponent<CanvasGroup>();
                        }
                        break;
                    case eTweenType.eScale:
                        // The cached sizeDelta is the end value of the entry eSize tween. The
                        // entry switch below may also set it.
                        mStartSize = mThisRectTransform.sizeDelta;
                        break;
                    case eTweenType.eMove:
                    case eTweenType.eSize:
                        break;
                }


                // This switch runs after the exit switch, so where both store the alpha or size,
                // the value from this one stays. Both read the same untouched state at this point.
                switch (EntryTweenType)
                {
                    case eTweenType.eFade:
                        if (mGraphic != null)
                            mStartAlpha = mGraphic.color.a;
                        break;
                    case eTweenType.eFadeGroup:
                        CanvasGroup g = GetComponent<CanvasGroup>();
                        if (g == null)
                            gameObject.AddComponent<CanvasGroup>();
                        break;
                    case eTweenType.eMove:
                    case eTweenType.eSize:
                        mStartSize = mThisRectTransform.sizeDelta;
                        break;
                    case eTweenType.eScale:
                        break;
                }
            }
        }

        private void EntryTweenComplete()
        {
            mEntryTweener = null;
        }

        [AdvancedInspector.InspectAttribute]
        public override void EntryTransition()
        {
            // Kill stops the old tween where it stands without running its OnComplete. The new
            // tween created below then replaces the field.
            if (mEntryTweener != null)
            {
                mEntryTweener.Kill();
            }

            // After an eFadeGroup exit, the CanvasGroup alpha may be at or near 0. An entry of
            // another type never touches that alpha, so it is set back to 1; otherwise the element
            // would stay invisible.
            if (mIsTweenExited) //退出Tween已执行
            {
                if (ExitTweenType == eTweenType.eFadeGroup)
                {
                    if (EntryTweenType != eTweenType.eFadeGroup)//如果不是groupTween 
                    {
                        CanvasGroup cg = GetComponent<CanvasGroup>();
                        if (cg)
                            cg.alpha = 1;
                    }
                }
            }

            mIsTweenExited = false;

            //执行
            switch (EntryTweenType)
            {
                case eTweenType.eFade:
                    if (mGraphic != null)
                    {
                        Color c = mGraphic.color;
                        // The start value is applied at once, so during EntryTweenDelay the
                        // element already shows its start state rather than its previous one.
                        c.a = 0;
                        mGraphic.color = c;
                        mEntryTweener = mGraphic.DOFade(mStartAlpha, EntryTweenDuration).SetEase(EntryTweenEase).SetDelay(EntryTweenDelay).OnComplete(EntryTweenComplete);
                    }
                    break;
                case eTweenType.eFadeGroup:
                    CanvasGroup cg = GetComponent<CanvasGroup>();
                    cg.alpha = 0;
                    mEntryTweener = cg.DOFade(1, EntryTweenDuration).SetEase(EntryTweenEase).SetDelay(EntryTweenDelay).OnComplete(EntryTweenComplete);
                    break;
                case eTweenType.eScale:
                    // Example: EntryTweenValue (0.5, 0.5, 1) with a duration of 0.5 grows the
                    // element from half size to Vector3.one over half a second, after the delay.
                    mThisRectTransform.localScale = EntryTweenValue;
                    mEntryTweener = mThisRectTransform.DOScale(Vector3.one, EntryTweenDuration).SetEase(EntryTweenEase).SetDelay(EntryTweenDelay).OnComplete(EntryTweenComplete);
                    break;
                case eTweenType.eMove:
                    // The Vector3 is narrowed to a Vector2 here, so its z is ignored.
                    mThisRectTransform.anchoredPosition = EntryTweenValue;
                    mEntryTweener = mThisRectTransform.DOAnchorPos(mDefaultLocalPosition, EntryTweenDuration, false).SetEase(EntryTweenEase).SetDelay(EntryTweenDelay).OnComplete(EntryTweenComplete);
                    break;
                case eTweenType.eSize:
                    mThisRectTransform.sizeDelta = EntryTweenValue;
                    mEntryTweener = mThisRectTransform.DOSizeDelta(mStartSize, EntryTweenDuration, false).SetEase(EntryTweenEase).SetDelay(EntryTweenDelay).OnComplete(EntryTweenComplete);
                    break;
                case eTweenType.eRotate:
                    mThisRectTransform.rotation = Quaternion.Euler(EntryTweenValue);
                    mEntryTweener = mThisRectTransform.DORotate(mDefaultRotation.eulerAngles, EntryTweenDuration).SetEase(EntryTweenEase).SetDelay(EntryTweenDelay).OnComplete(EntryTweenComplete);
                    break;
            }
        }

        private void ExitTweenComplete()
        {
            mExitTweener = null;
        }

        [AdvancedInspector.InspectAttribute]
        public override void ExitTransition()
        {
            // Set before the switch, so the next EntryTransition resets the CanvasGroup alpha even
            // when no exit tween gets created.
            mIsTweenExited = true;

            if (mExitTweener != null)
            {
                mExitTweener.Kill();
            }

            switch (ExitTweenType)
            {
                case eTweenType.eFade:
                    // The fades start from the current alpha, so an exit that interrupts a
                    // half-finished entry carries on from where it is.
                    if (mGraphic != null)
                        mExitTweener = mGraphic.DOFade(0, ExitTweenDuration).SetEase(ExitTweenEase).SetDelay(ExitTweenDelay).OnComplete(ExitTweenComplete);
                    break;
                case eTweenType.eFadeGroup:
                    CanvasGroup cg = GetComponent<CanvasGroup>();
                    mExitTweener = cg.DOFade(0, ExitTweenDuration).SetEase(ExitTweenEase).SetDelay(ExitTweenDelay).OnComplete(ExitTweenComplete);
                    break;
                case eTweenType.eScale:
                    // Scale snaps to one first, so the shrink always covers the full range from
                    // one down to zero.
                    mThisRectTransform.localScale = Vector3.one;
                    mExitTweener = mThisRectTransform.DOScale(Vector3.zero, ExitTweenDuration).SetEase(ExitTweenEase).SetDelay(ExitTweenDelay).OnComplete(ExitTweenComplete);
                    break;
                case eTweenType.eMove:
                    // ExitTweenValue is an absolute anchored position, not an offset from the
                    // resting one.
                    mExitTweener = mThisRectTransform.DOAnchorPos(ExitTweenValue, ExitTweenDuration, false).SetEase(ExitTweenEase).SetDelay(ExitTweenDelay).OnComplete(ExitTweenComplete);
                    break;
                case eTweenType.eSize:
                    mExitTweener = mThisRectTransform.DOSizeDelta(ExitTweenValue, ExitTweenDuration, false).SetEase(ExitTweenEase).SetDelay(ExitTweenDelay).OnComplete(ExitTweenComplete);
                    break;
                case eTweenType.eRotate:
                    mExitTweener = mThisRectTransform.DORotate(ExitTweenValue, ExitTweenDuration).SetEase(ExitTweenEase).SetDelay(ExitTweenDelay).OnComplete(ExitTweenComplete);
                    break;
            }
        }

        [HideInInspector]
        public override void  StopTransition()
        {
            // Nulling each field after Kill keeps later calls from touching a tween that is
            // already gone.
            if (mEntryTweener != null)
            {
                mEntryTweener.Kill();
                mEntryTweener = null;
            }
            if (mExitTweener != null)
            {
                mExitTweener.Kill();
                mExitTweener = null;
            }
        }

        public override void  OnDestroy()
        {
            // Killing both tweens here means neither keeps driving this object's components after
            // it is destroyed.
            StopTransition();
        }
    }
}
