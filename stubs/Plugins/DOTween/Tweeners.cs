// Stand-in for DOTween's tweener plug-ins (plug-in not available here): the value, rotation, punch, shake, jump, path and blendable tweens.
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
    internal abstract class ValueOps<T>
    {
        public abstract T Add(T a, T b);
        public abstract T Sub(T a, T b);
        public abstract T Scale(T a, float f);
        public abstract float Distance(T a, T b);
        public abstract T Snap(T a);
    }

    internal static class ValueOps
    {
        public static readonly ValueOps<float> Float = new FloatOps();
        public static readonly ValueOps<Vector2> Vector2 = new Vector2Ops();
        public static readonly ValueOps<Vector3> Vector3 = new Vector3Ops();
        public static readonly ValueOps<Color> Color = new ColorOps();

        private static float Round(float f)
        {
            return (float)Math.Round(f);
        }

        private sealed class FloatOps : ValueOps<float>
        {
            public override float Add(float a, float b)
            {
                return a + b;
            }

            public override float Sub(float a, float b)
            {
                return a - b;
            }

            public override float Scale(float a, float f)
            {
                return a * f;
            }

            public override float Distance(float a, float b)
            {
                return Math.Abs(b - a);
            }

            public override float Snap(float a)
            {
                return Round(a);
            }
        }

        private sealed class Vector2Ops : ValueOps<Vector2>
        {
            public override Vector2 Add(Vector2 a, Vector2 b)
            {
                return new Vector2(a.x + b.x, a.y + b.y);
            }

            public override Vector2 Sub(Vector2 a, Vector2 b)
            {
                return new Vector2(a.x - b.x, a.y - b.y);
            }

            public override Vector2 Scale(Vector2 a, float f)
            {
                return new Vector2(a.x * f, a.y * f);
            }

            public override float Distance(Vector2 a, Vector2 b)
            {
                float x = b.x - a.x, y = b.y - a.y;
                return (float)Math.Sqrt(x * x + y * y);
            }

            public override Vector2 Snap(Vector2 a)
            {
                return new Vector2(Round(a.x), Round(a.y));
            }
        }

        private sealed class Vector3Ops : ValueOps<Vector3>
        {
            public override Vector3 Add(Vector3 a, Vector3 b)
            {
                return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
            }

            public override Vector3 Sub(Vector3 a, Vector3 b)
            {
                return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
            }

            public override Vector3 Scale(Vector3 a, float f)
            {
                return new Vector3(a.x * f, a.y * f, a.z * f);
            }

            public override float Distance(Vector3 a, Vector3 b)
            {
                float x = b.x - a.x, y = b.y - a.y, z = b.z - a.z;
                return (float)Math.Sqrt(x * x + y * y + z * z);
            }

            public override Vector3 Snap(Vector3 a)
            {
                return new Vector3(Round(a.x), Round(a.y), Round(a.z));
            }
        }

        private sealed class ColorOps : ValueOps<Color>
        {
            public override Color Add(Color a, Color b)
            {
                return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
            }

            public override Color Sub(Color a, Color b)
            {
                return new Color(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
            }

            public override Color Scale(Color a, float f)
            {
                return new Color(a.r * f, a.g * f, a.b * f, a.a * f);
            }

            public override float Distance(Color a, Color b)
            {
                float r = b.r - a.r, g = b.g - a.g, bl = b.b - a.b, al = b.a - a.a;
                return (float)Math.Sqrt(r * r + g * g + bl * bl + al * al);
            }

            public override Color Snap(Color a)
            {
                return a;
            }
        }
    }

    internal sealed class PropertyTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly ValueOps<T> ops;
        private readonly T endValue;
        private T startValue;
        private T changeValue;
        private T finalValue;
        internal bool snapping;

        internal PropertyTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, ValueOps<T> ops)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.ops = ops;
        }

        internal override bool DoStartup()
        {
            startValue = getter();
            T end = isRelative ? ops.Add(startValue, endValue) : endValue;
            finalValue = end;
            changeValue = ops.Sub(end, startValue);
            if (isSpeedBased)
            {
                float speed = duration;
                duration = speed > 0f ? ops.Distance(startValue, end) / speed : 0f;
            }
            return true;
        }

        internal override void ApplyEased(float eased, int loopIndex)
        {
            float f = loopType == LoopType.Incremental ? loopIndex + eased : eased;
            T value = f == 1f ? finalValue : ops.Add(startValue, ops.Scale(changeValue, f));
            setter(snapping ? ops.Snap(value) : value);
        }
    }

    internal sealed class RotateTweener : Tweener
    {
        private readonly Transform transform;
        private readonly bool local;
        private readonly RotateMode mode;
        private readonly Vector3 endValue;
        private Quaternion startRotation;
        private Vector3 startEuler;
        private Vector3 change;

        internal RotateTweener(Transform transform, bool local, Vector3 endValue, float duration, RotateMode mode)
        {
            this.transform = transform;
            this.local = local;
            this.endValue = endValue;
            this.duration = duration;
            this.mode = mode;
            target = transform;
        }

        private static float ShortestDelta(float from, float to)
        {
            float delta = (to - from) % 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta < -180f)
            {
                delta += 360f;
            }
            return delta;
        }

        internal override bool DoStartup()
        {
            startRotation = local ? transform.localRotation : transform.rotation;
            startEuler = startRotation.eulerAngles;
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
            {
                change = endValue;
            }
            else if (isRelative || mode == RotateMode.FastBeyond360)
            {
                change = isRelative ? endValue : new Vector3(endValue.x - startEuler.x, endValue.y - startEuler.y, endValue.z - startEuler.z);
            }
            else
            {
                change = new Vector3(ShortestDelta(startEuler.x, endValue.x), ShortestDelta(startEuler.y, endValue.y), ShortestDelta(startEuler.z, endValue.z));
            }
            if (isSpeedBased)
            {
                float speed = duration;
                duration = speed > 0f ? change.magnitude / speed : 0f;
            }
            return true;
        }

        internal override void ApplyEased(float eased, int loopIndex)
        {
            Quaternion value;
            Vector3 step = change * eased;
            if (mode == RotateMode.WorldAxisAdd)
            {
                value = Quaternion.Euler(step) * startRotation;
            }
            else if (mode == RotateMode.LocalAxisAdd)
            {
                value = startRotation * Quaternion.Euler(step);
            }
            else
            {
                value = Quaternion.Euler(startEuler + step);
            }
            if (local)
            {
                transform.localRotation = value;
            }
            else
            {
                transform.rotation = value;
            }
        }
    }

    // Oscillations (punch) or random jolts (shake) around the start value, ending where they started.
    internal sealed class VibrateTweener : Tweener
    {
        private static readonly System.Random random = new System.Random();
        private readonly DOGetter<Vector3> getter;
        private readonly DOSetter<Vector3> setter;
        private readonly Vector3 amount;
        private readonly int vibrato;
        private readonly float elasticity;
        private readonly bool shake;
        private readonly bool fadeOut;
        private readonly bool snapping;
        private Vector3 startValue;
        private Vector3[] points;

        private VibrateTweener(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 amount, float duration, int vibrato, float elasticity, bool shake, bool fadeOut, bool snapping)
        {
            this.getter = getter;
            this.setter = setter;
            this.amount = amount;
            this.duration = duration;
            this.vibrato = Math.Max(1, vibrato);
            this.elasticity = Mathf.Clamp01(elasticity);
            this.shake = shake;
            this.fadeOut = fadeOut;
            this.snapping = snapping;
        }

        internal static VibrateTweener Punch(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity, bool snapping)
        {
            return new VibrateTweener(getter, setter, punch, duration, vibrato, elasticity, false, true, snapping);
        }

        /// <summary>
        /// Shake offsets here are drawn uniformly per axis within the strength, with no randomness
        /// argument, unlike DOTween's shake, which takes a randomness angle that limits how far
        /// each jolt's direction may turn.
        /// </summary>
        internal static VibrateTweener Shake(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 strength, float duration, int vibrato, bool fadeOut, bool snapping)
        {
            return new VibrateTweener(getter, setter, strength, duration, vibrato, 1f, true, fadeOut, snapping);
        }

        internal override bool DoStartup()
        {
            startValue = getter();
            if (shake)
            {
                int count = Math.Max(2, (int)(vibrato * Math.Max(duration, 0.1f)));
                points = new Vector3[count + 1];
                for (int i = 0; i < count; i++)
                {
                    float fade = fadeOut ? 1f - (float)i / count : 1f;
                    points[i] = new Vector3(
                        amount.x * fade * (float)(random.NextDouble() * 2 - 1),
                        amount.y * fade * (float)(random.NextDouble() * 2 - 1),
                        amount.z * fade * (float)(random.NextDouble() * 2 - 1));
                }
                points[count] = Vector3.zero;
            }
            return true;
        }

        internal override void ApplyEased(float eased, int loopIndex)
        {
            Vector3 offset;
            if (eased >= 1f || eased <= 0f)
            {
                offset = Vector3.zero;
            }
            else if (shake)
            {
                float scaled = eased * (points.Length - 1);
                int i = (int)scaled;
                float f = scaled - i;
                offset = points[i] + (points[i + 1] - points[i]) * f;
            }
            else
            {
                float wave = (float)Math.Sin(eased * vibrato * Math.PI);
                if (wave < 0f)
                {
                    wave *= elasticity;
                }
                offset = amount * (wave * (1f - eased));
            }
            Vector3 value = startValue + offset;
            if (snapping)
            {
                value = new Vector3((float)Math.Round(value.x), (float)Math.Round(value.y), (float)Math.Round(value.z));
            }
            setter(value);
        }
    }

    internal sealed class JumpTweener : Tweener
    {
        private readonly Transform transform;
        private readonly Vector3 endValue;
        private readonly float jumpPower;
        private readonly int numJumps;
        private readonly bool snapping;
        private Vector3 startValue;

        internal JumpTweener(Transform transform, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping)
        {
            this.transform = transform;
            this.endValue = endValue;
            this.jumpPower = jumpPower;
            this.numJumps = Math.Max(1, numJumps);
            this.duration = duration;
            this.snapping = snapping;
            target = transform;
        }

        internal override bool DoStartup()
        {
            startValue = transform.position;
            return true;
        }

        internal override void ApplyEased(float eased, int loopIndex)
        {
            float hops = eased * numJumps;
            float inHop = hops - (float)Math.Floor(hops);
            if (eased >= 1f)
            {
                inHop = 0f;
            }
            Vector3 value = startValue + (endValue - startValue) * eased;
            value.y += jumpPower * 4f * inHop * (1f - inHop);
            if (snapping)
            {
                value = new Vector3((float)Math.Round(value.x), (float)Math.Round(value.y), (float)Math.Round(value.z));
            }
            transform.position = value;
        }
    }

    // Moves along straight segments through the waypoints, at constant speed over the path's length.
    internal sealed class PathTweener : Tweener
    {
        private readonly Transform transform;
        private readonly bool local;
        private readonly Vector3[] waypoints;
        private Vector3[] points;
        private float[] lengths;
        private float totalLength;

        /// <summary>
        /// Only straight segments are followed here, whereas DOTween's path tween also offers
        /// curved paths, such as Catmull-Rom, through its PathType.
        /// </summary>
        internal PathTweener(Transform transform, bool local, Vector3[] waypoints, float duration)
        {
            this.transform = transform;
            this.local = local;
            this.waypoints = waypoints == null ? new Vector3[0] : (Vector3[])waypoints.Clone();
            this.duration = duration;
            target = transform;
        }

        internal override bool DoStartup()
        {
            points = new Vector3[waypoints.Length + 1];
            points[0] = local ? transform.localPosition : transform.position;
            Array.Copy(waypoints, 0, points, 1, waypoints.Length);
            lengths = new float[points.Length];
            totalLength = 0f;
            for (int i = 1; i < points.Length; i++)
            {
                totalLength += Vector3.Distance(points[i - 1], points[i]);
                lengths[i] = totalLength;
            }
            if (isSpeedBased)
            {
                float speed = duration;
                duration = speed > 0f ? totalLength / speed : 0f;
            }
            return true;
        }

        internal override void ApplyEased(float eased, int loopIndex)
        {
            Vector3 value;
            if (points.Length == 1 || totalLength <= 0f)
            {
                value = points[points.Length - 1];
            }
            else
            {
                float distance = Mathf.Clamp(eased, 0f, 1f) * totalLength;
                int i = 1;
                while (i < points.Length - 1 && lengths[i] < distance)
                {
                    i++;
                }
                float segment = lengths[i] - lengths[i - 1];
                float f = segment > 0f ? (distance - lengths[i - 1]) / segment : 1f;
                value = points[i - 1] + (points[i] - points[i - 1]) * f;
            }
            if (local)
            {
                transform.localPosition = value;
            }
            else
            {
                transform.position = value;
            }
        }
    }

    // Adds its change as a delta each step, so several can act on the same property at once.
    internal sealed class BlendableTweener : Tweener
    {
        private readonly Vector3 byValue;
        private readonly Action<Vector3, Vector3> applyStep;
        private Vector3 applied;

        internal BlendableTweener(object target, Vector3 byValue, float duration, Action<Vector3, Vector3> applyStep)
        {
            this.target = target;
            this.byValue = byValue;
            this.duration = duration;
            this.applyStep = applyStep;
        }

        internal override bool DoStartup()
        {
            applied = Vector3.zero;
            if (isSpeedBased)
            {
                float speed = duration;
                duration = speed > 0f ? byValue.magnitude / speed : 0f;
            }
            return true;
        }

        internal override void ApplyEased(float eased, int loopIndex)
        {
            Vector3 value = byValue * eased;
            applyStep(applied, value);
            applied = value;
        }
    }
}

namespace DG.Tweening
{
    internal static class Tweeners
    {
        internal static Tweener Property<T>(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, DG.Tweening.Core.ValueOps<T> ops, object target = null, bool snapping = false)
        {
            var t = new DG.Tweening.Core.PropertyTweener<T>(getter, setter, endValue, duration, ops);
            t.target = target;
            t.snapping = snapping;
            return DOTween.Register(t);
        }
    }
}
