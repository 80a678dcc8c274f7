// Stand-in for DOTween's UI module (plug-in not available here): called members only.
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Tweeners.Property(() => target.alpha, x => target.alpha = x, endValue, duration, ValueOps.Float, target);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Tweeners.Property(() => target.color, x => target.color = x, endValue, duration, ValueOps.Color, target);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return Tweeners.Property(() => target.color.a, x => { Color c = target.color; c.a = x; target.color = c; }, endValue, duration, ValueOps.Float, target);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tweeners.Property(() => target.anchoredPosition, x => target.anchoredPosition = x, endValue, duration, ValueOps.Vector2, target, snapping);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Tweeners.Property(() => target.anchoredPosition.x, x => { Vector2 p = target.anchoredPosition; p.x = x; target.anchoredPosition = p; }, endValue, duration, ValueOps.Float, target, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Tweeners.Property(() => target.anchoredPosition.y, x => { Vector2 p = target.anchoredPosition; p.y = x; target.anchoredPosition = p; }, endValue, duration, ValueOps.Float, target, snapping);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return Tweeners.Property(() => target.sizeDelta, x => target.sizeDelta = x, endValue, duration, ValueOps.Vector2, target, snapping);
        }
    }
}
