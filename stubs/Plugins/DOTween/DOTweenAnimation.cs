// Stand-in for DOTween Pro's DOTweenAnimation component (plug-in not available here): called members only.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum DOTweenAnimationType
    {
        None,
        Move,
        LocalMove,
        Rotate,
        LocalRotate,
        Scale,
        Color,
        Fade,
        Text,
        PunchPosition,
        PunchRotation,
        PunchScale,
        ShakePosition,
        ShakeRotation,
        ShakeScale,
        CameraAspect,
        CameraBackgroundColor,
        CameraFieldOfView,
        CameraOrthoSize,
        CameraPixelRect,
        CameraRect,
        UIWidthHeight
    }

    public class DOTweenAnimation : MonoBehaviour
    {
        public Tween tween;
        public DOTweenAnimationType animationType;
        public Component target;
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public LoopType loopType;
        public int loops = 1;
        public string id = "";
        public bool isRelative;
        public bool isIndependentUpdate;
        public bool isSpeedBased;
        public bool autoPlay = true;
        public bool autoKill = true;
        public bool isActive = true;
        public bool isValid = true;
        public float endValueFloat;
        public Vector3 endValueV3;
        public Vector2 endValueV2;
        public Color endValueColor = new Color(1f, 1f, 1f, 1f);
        public bool optionalBool0;
        public float optionalFloat0;
        public int optionalInt0;
        public RotateMode optionalRotationMode;

        private void Awake()
        {
            if (isActive && isValid)
            {
                CreateTween();
            }
        }

        private void OnDestroy()
        {
            if (tween != null && tween.active)
            {
                tween.Kill();
            }
            tween = null;
        }

        private void CreateTween()
        {
            Component t = target != null ? target : transform;
            Transform tr = t as Transform ?? t.transform;
            // Only some animation types build a tween here. Text, PunchRotation, ShakeRotation,
            // ShakeScale and the Camera types leave tween null, so the setup below is skipped,
            // whereas DOTween Pro builds a tween for each of them.
            switch (animationType)
            {
                case DOTweenAnimationType.Move:
                    RectTransform rect = tr as RectTransform;
                    tween = rect != null ? rect.DOAnchorPos(new Vector2(endValueV3.x, endValueV3.y), duration, optionalBool0) : tr.DOMove(endValueV3, duration, optionalBool0);
                    break;
                case DOTweenAnimationType.LocalMove:
                    tween = tr.DOLocalMove(endValueV3, duration, optionalBool0);
                    break;
                case DOTweenAnimationType.Rotate:
                    tween = tr.DORotate(endValueV3, duration, optionalRotationMode);
                    break;
                case DOTweenAnimationType.LocalRotate:
                    tween = tr.DOLocalRotate(endValueV3, duration, optionalRotationMode);
                    break;
                case DOTweenAnimationType.Scale:
                    tween = tr.DOScale(optionalBool0 ? new Vector3(endValueFloat, endValueFloat, endValueFloat) : endValueV3, duration);
                    break;
                case DOTweenAnimationType.Color:
                    // Color, like Fade below, only looks for a UI Graphic, or a CanvasGroup for
                    // Fade. DOTween Pro also tweens SpriteRenderer, Renderer material and Light
                    // targets.
                    Graphic colored = t as Graphic ?? GetComponent<Graphic>();
                    if (colored != null)
                    {
                        tween = colored.DOColor(endValueColor, duration);
                    }
                    break;
                case DOTweenAnimationType.Fade:
                    CanvasGroup group = t as CanvasGroup ?? GetComponent<CanvasGroup>();
                    Graphic faded = t as Graphic ?? GetComponent<Graphic>();
                    if (group != null)
                    {
                        tween = group.DOFade(endValueFloat, duration);
                    }
                    else if (faded != null)
                    {
                        tween = faded.DOFade(endValueFloat, duration);
                    }
                    break;
                case DOTweenAnimationType.PunchPosition:
                    tween = tr.DOPunchPosition(endValueV3, duration, optionalInt0, optionalFloat0, optionalBool0);
                    break;
                case DOTweenAnimationType.PunchScale:
                    tween = tr.DOPunchScale(endValueV3, duration, optionalInt0, optionalFloat0);
                    break;
                case DOTweenAnimationType.ShakePosition:
                    tween = tr.DOShakePosition(duration, endValueV3, optionalInt0, optionalFloat0, optionalBool0);
                    break;
                case DOTweenAnimationType.UIWidthHeight:
                    RectTransform sized = tr as RectTransform;
                    if (sized != null)
                    {
                        tween = sized.DOSizeDelta(optionalBool0 ? new Vector2(endValueFloat, endValueFloat) : endValueV2, duration);
                    }
                    break;
            }
            if (tween == null)
            {
                return;
            }
            tween.SetTarget(gameObject).SetDelay(delay).SetLoops(loops, loopType).SetAutoKill(autoKill).OnKill(() => tween = null);
            if (isSpeedBased)
            {
                tween.SetSpeedBased();
            }
            if (isRelative)
            {
                tween.SetRelative();
            }
            tween.SetEase(easeType);
            if (!string.IsNullOrEmpty(id))
            {
                tween.SetId(id);
            }
            tween.SetUpdate(isIndependentUpdate);
            if (autoPlay)
            {
                tween.Play();
            }
            else
            {
                tween.Pause();
            }
        }

        public void DOPause()
        {
            DOTween.Pause(gameObject);
        }

        /// <summary>
        /// fromHere is ignored, so the tween restarts with its first values. In DOTween Pro, a
        /// relative tween restarted with fromHere set works out its end value again from the
        /// target's current state.
        /// </summary>
        public void DORestart(bool fromHere = false)
        {
            if (tween == null)
            {
                return;
            }
            DOTween.Restart(gameObject);
        }

        public void DORestartById(string id)
        {
            foreach (Tween t in Core.TweenManager.Find(gameObject))
            {
                if (Equals(t.id, id))
                {
                    t.Restart();
                }
            }
        }

        public void DOKill()
        {
            DOTween.Kill(gameObject);
            tween = null;
        }
    }
}
