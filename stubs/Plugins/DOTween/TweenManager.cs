// Stand-in for DOTween's tween manager and its update component (plug-in not available here): runs tweens on the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    [AddComponentMenu("")]
    public class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update(UpdateType.Normal, Time.deltaTime, Time.unscaledDeltaTime);
        }

        private void LateUpdate()
        {
            TweenManager.Update(UpdateType.Late, Time.deltaTime, Time.unscaledDeltaTime);
        }

        private void FixedUpdate()
        {
            TweenManager.Update(UpdateType.Fixed, Time.fixedDeltaTime, Time.fixedDeltaTime);
        }

        private void OnDestroy()
        {
            TweenManager.ComponentDestroyed(this);
        }
    }

    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent component;

        internal static int Count
        {
            get { return tweens.Count; }
        }

        internal static void Add(Tween t)
        {
            EnsureComponent();
            tweens.Add(t);
        }

        private static void EnsureComponent()
        {
            if (component != null)
            {
                return;
            }
            GameObject go = new GameObject("[DOTween]");
            component = go.AddComponent<DOTweenComponent>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }

        internal static void ComponentDestroyed(DOTweenComponent destroyed)
        {
            if (ReferenceEquals(component, destroyed))
            {
                Clear();
                component = null;
            }
        }

        internal static void Update(UpdateType updateType, float deltaTime, float unscaledDeltaTime)
        {
            if (tweens.Count == 0)
            {
                return;
            }
            Tween[] snapshot = tweens.ToArray();
            for (int i = 0; i < snapshot.Length; i++)
            {
                Tween t = snapshot[i];
                if (!t.active || t.sequenceParent != null || t.updateType != updateType)
                {
                    continue;
                }
                float dt = (t.isIndependentUpdate ? unscaledDeltaTime : deltaTime) * DOTween.timeScale * t.timeScale;
                t.Tick(dt);
            }
            tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }

        internal static void Detach(Tween t)
        {
            tweens.Remove(t);
        }

        internal static bool Matches(Tween t, object targetOrId)
        {
            if (targetOrId == null)
            {
                return false;
            }
            return Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId);
        }

        internal static List<Tween> Find(object targetOrId)
        {
            var found = new List<Tween>();
            for (int i = 0; i < tweens.Count; i++)
            {
                Tween t = tweens[i];
                if (t.active && t.sequenceParent == null && (targetOrId == null || Matches(t, targetOrId)))
                {
                    found.Add(t);
                }
            }
            return found;
        }

        internal static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying)
        {
            for (int i = 0; i < tweens.Count; i++)
            {
                Tween t = tweens[i];
                if (!t.active || t.sequenceParent != null)
                {
                    continue;
                }
                if (Matches(t, targetOrId) && (!alsoCheckIfIsPlaying || t.isPlaying))
                {
                    return true;
                }
            }
            return false;
        }

        internal static bool TargetIsGone(Tween t)
        {
            UnityEngine.Object unityTarget = t.target as UnityEngine.Object;
            return (object)unityTarget != null && unityTarget == null;
        }

        internal static void Kill(Tween t, bool complete)
        {
            if (t == null || !t.active || t.sequenceParent != null)
            {
                return;
            }
            if (complete)
            {
                Complete(t, true);
                if (!t.active)
                {
                    return;
                }
            }
            t.active = false;
            t.isPlaying = false;
            Sequence s = t as Sequence;
            if (s != null)
            {
                s.KillChildren();
            }
            t.Invoke(t.onKill);
        }

        internal static void KillSilently(Tween t)
        {
            if (t.sequenceParent != null)
            {
                t.active = false;
                return;
            }
            t.active = false;
            t.isPlaying = false;
            Sequence s = t as Sequence;
            if (s != null)
            {
                s.KillChildren();
            }
        }

        internal static void Complete(Tween t, bool withCallbacks)
        {
            if (!t.active || t.sequenceParent != null || t.loops < 0)
            {
                return;
            }
            if (!withCallbacks)
            {
                TweenCallback onComplete = t.onComplete;
                TweenCallback onStepComplete = t.onStepComplete;
                TweenCallback onUpdate = t.onUpdate;
                t.onComplete = null;
                t.onStepComplete = null;
                t.onUpdate = null;
                CompleteNow(t);
                t.onComplete = onComplete;
                t.onStepComplete = onStepComplete;
                t.onUpdate = onUpdate;
                if (t.isComplete && t.autoKill && t.active)
                {
                    Kill(t, false);
                }
                return;
            }
            CompleteNow(t);
        }

        private static void CompleteNow(Tween t)
        {
            if (t.isComplete && !t.isBackwards)
            {
                return;
            }
            t.elapsedDelay = t.delay;
            if (!t.playedOnce)
            {
                t.playedOnce = true;
                if (!t.startupDone && !t.Startup())
                {
                    KillSilently(t);
                    return;
                }
                t.Invoke(t.onStart);
            }
            t.isBackwards = false;
            t.Goto(t.FullDuration);
        }

        internal static void ReportTargetError(Tween t, Exception e)
        {
            if (e is NullReferenceException || e.GetType().Name == "MissingReferenceException")
            {
                return;
            }
            Debug.LogWarning("DOTween: a tween's target could not be set and the tween was killed (" + e.GetType().Name + ": " + e.Message + ")");
        }

        internal static void Clear()
        {
            for (int i = 0; i < tweens.Count; i++)
            {
                tweens[i].active = false;
            }
            tweens.Clear();
        }
    }
}
