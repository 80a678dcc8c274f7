// Stand-in for DOTween's ShortcutExtensions (plug-in not available here): called members only.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static Tweener Vector3Tween(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweeners.Property(getter, setter, endValue, duration, ValueOps.Vector3, target, snapping);
        }

        private static Tweener FloatTween(Transform target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping = false)
        {
            return Tweeners.Property(getter, setter, endValue, duration, ValueOps.Float, target, snapping);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.position, x => target.position = x, endValue, duration, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.position.y, x => { Vector3 p = target.position; p.y = x; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.localPosition, x => target.localPosition = x, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.localPosition.y, x => { Vector3 p = target.localPosition; p.y = x; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.localPosition.z, x => { Vector3 p = target.localPosition; p.z = x; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            var jump = DOTween.Register(new JumpTweener(target, endValue, jumpPower, numJumps, duration, snapping));
            jump.easeType = Ease.Linear;
            Sequence s = DOTween.Sequence();
            s.Append(jump);
            s.target = target;
            s.easeType = DOTween.defaultEaseType;
            return s;
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Register(new RotateTweener(target, false, endValue, duration, mode));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Register(new RotateTweener(target, true, endValue, duration, mode));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3Tween(target, () => target.localScale, x => target.localScale = x, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, () => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, () => target.localScale.y, x => { Vector3 s = target.localScale; s.y = x; target.localScale = s; }, endValue, duration);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            var t = VibrateTweener.Punch(() => target.localPosition, x => target.localPosition = x, punch, duration, vibrato, elasticity, snapping);
            t.target = target;
            return DOTween.Register(t);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            var t = VibrateTweener.Punch(() => target.localScale, x => target.localScale = x, punch, duration, vibrato, elasticity, false);
            t.target = target;
            return DOTween.Register(t);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        }

        /// <summary>
        /// randomness is not passed on, so it has no effect in this stub; in DOTween it sets how
        /// far each shake direction may stray.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            var t = VibrateTweener.Shake(() => target.localPosition, x => target.localPosition = x, strength, duration, vibrato, fadeOut, snapping);
            t.target = target;
            return DOTween.Register(t);
        }

        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            return DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);
        }

        /// <summary>
        /// As in the Transform overload, randomness is ignored here, while in DOTween it shapes the
        /// shake directions.
        /// </summary>
        public static Tweener DOShakePosition(this Camera target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
        {
            Transform transform = target.transform;
            var t = VibrateTweener.Shake(() => transform.localPosition, x => transform.localPosition = x, strength, duration, vibrato, fadeOut, false);
            t.target = target;
            return DOTween.Register(t);
        }

        /// <summary>
        /// Only the target, path and duration reach the tweener. pathType, pathMode, resolution and
        /// gizmoColor are dropped here, whereas DOTween uses pathType to choose between straight
        /// and curved segments and resolution to set how finely a curve is sampled.
        /// </summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return DOTween.Register(new PathTweener(target, false, path, duration));
        }

        /// <summary>
        /// snapping is ignored here; in DOTween it rounds the moved values to whole numbers.
        /// </summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            return DOTween.Register(new BlendableTweener(target, byValue, duration, (before, after) => target.position = target.position + (after - before)));
        }

        /// <summary>
        /// snapping is ignored here as well, unlike DOTween.
        /// </summary>
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            return DOTween.Register(new BlendableTweener(target, byValue, duration, (before, after) => target.localPosition = target.localPosition + (after - before)));
        }

        /// <summary>
        /// mode is ignored in this stub, while DOTween applies it to the blendable rotation as it
        /// does for DORotate.
        /// </summary>
        public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Register(new BlendableTweener(target, byValue, duration, (before, after) =>
                target.rotation = Quaternion.Euler(after) * Quaternion.Inverse(Quaternion.Euler(before)) * target.rotation));
        }

        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Register(new BlendableTweener(target, byValue, duration, (before, after) =>
                target.localRotation = target.localRotation * Quaternion.Inverse(Quaternion.Euler(before)) * Quaternion.Euler(after)));
        }

        public static Tweener DOBlendableScaleBy(this Transform target, Vector3 byValue, float duration)
        {
            return DOTween.Register(new BlendableTweener(target, byValue, duration, (before, after) => target.localScale = target.localScale + (after - before)));
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOPause(this Component target)
        {
            return DOTween.Pause(target);
        }

        public static int DORestart(this Component target, bool includeDelay = true)
        {
            return DOTween.Restart(target, includeDelay);
        }
    }
}
