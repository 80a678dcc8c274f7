/*
 * Builds DOTween tweeners from inspector lists of rotate, scale and move steps and plays them on
 * this GameObject. In Awake the lists may first be swapped for a shared set looked up by
 * sharedTweenID. Each step then becomes one Tweener, targeted at the GameObject, kept after
 * completion and stored in PlayingTweener. Play, restart and kill then reach the tweens through
 * the GameObject as DOTween target. With AutoPlay, IsStarted lets playback start once per enable
 * cycle: Unity calls OnEnable before Start, so OnEnable normally starts it, and OnDisable rewinds
 * the tweens and clears the flag for the next enable.
 */
using AdvancedInspector;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    /// <summary>
    /// One rotation step; value is the target Euler angles, or the amount to add for the blendable
    /// types.
    /// </summary>
    [Serializable]
    public class DOTweenRotation
    {
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public RotateMode optionalRotationMode;
        /// <summary>
        /// When true DOTween reads duration as a speed (units per second) rather than seconds.
        /// </summary>
        public bool speedBased;
        public Vector3 value;
        public eDOTweenTransformType transformType;
    }

    /// <summary>
    /// One scale step; transformType only chooses absolute or blendable, since local and world
    /// build the same tween.
    /// </summary>
    [Serializable]
    public class DOTweenScale
    {
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public Vector3 value;
        public bool speedBased;
        public eDOTweenTransformType transformType;
    }

    /// <summary>
    /// One move step; value is a target position, local or world, or an offset for the blendable
    /// types.
    /// </summary>
    [Serializable]
    public class DOTweenMove
    {
        public float duration = 1f;
        public float delay;
        public Ease easeType = Ease.OutQuad;
        public Vector3 value;
        public bool speedBased;
        public eDOTweenTransformType transformType;
    }

    /// <summary>
    /// A named set of the three step lists, as returned by GetDOTweenInfo for sharedTweenID.
    /// </summary>
    [Serializable]
    public class DOTweenInfo
    {
        [SerializeField]
        public List<DOTweenRotation> mDOTweenRotation;
        [SerializeField]
        public List<DOTweenScale> mDOTweenScale;
        [SerializeField]
        public List<DOTweenMove> mDOTweenMove;
        public string name;
    }

    public class DOTweenBuilder : MonoBehaviour
    {
        [SerializeField]
        public List<DOTweenRotation> mDOTweenRotation;

        [SerializeField]
        public List<DOTweenScale> mDOTweenScale;

        [SerializeField]
        public List<DOTweenMove> mDOTweenMove;

        /// <summary>
        /// When false, Start, OnEnable and OnDisable do nothing, so nothing here starts playback on
        /// its own and Run or Restart must be used.
        /// </summary>
        public bool AutoPlay = true;

        /// <summary>
        /// True once automatic playback has started in the current enable cycle; OnDisable clears
        /// it.
        /// </summary>
        public bool IsStarted;

        public eDOTweenPlayMode PlayMode;

        /// <summary>
        /// Every tweener built in Awake, rotations first, then scales, then moves.
        /// </summary>
        public List<Tweener> PlayingTweener;

        public string sharedTweenID;

        /// <summary>
        /// Tweeners are built only here, so edits to the lists after Awake have no effect on
        /// playback.
        /// </summary>
        private void Awake()
        {
            // When set, all three lists are replaced by those of the shared DOTweenInfo before any
            // tween is built.
            if (sharedTweenID != null)
            {
                DOTweenInfo dOTweenInfo = VELNOZO.SlotPrefabCollection.Instance.GetDOTweenInfo(sharedTweenID);
                mDOTweenRotation = dOTweenInfo.mDOTweenRotation;
                mDOTweenScale = dOTweenInfo.mDOTweenScale;
                mDOTweenMove = dOTweenInfo.mDOTweenMove;
            }
            PlayingTweener = new List<Tweener>();
            if (mDOTweenRotation != null)
            {
                for (int i = 0; i < mDOTweenRotation.Count; i++)
                {
                    DOTweenRotation dOTweenRotation = mDOTweenRotation[i];
                    Tweener tweener = null;
                    switch (dOTweenRotation.transformType)
                    {
                        case eDOTweenTransformType.eLocal:
                            tweener = base.transform.DOLocalRotate(dOTweenRotation.value, dOTweenRotation.duration, dOTweenRotation.optionalRotationMode).SetDelay(dOTweenRotation.delay).SetEase(dOTweenRotation.easeType)
                                .SetSpeedBased(dOTweenRotation.speedBased);
                            break;
                        case eDOTweenTransformType.eWorld:
                            tweener = base.transform.DORotate(dOTweenRotation.value, dOTweenRotation.duration, dOTweenRotation.optionalRotationMode).SetDelay(dOTweenRotation.delay).SetEase(dOTweenRotation.easeType)
                                .SetSpeedBased(dOTweenRotation.speedBased);
                            break;
                        case eDOTweenTransformType.eBlendLocal:
                            tweener = base.transform.DOBlendableLocalRotateBy(dOTweenRotation.value, dOTweenRotation.duration, dOTweenRotation.optionalRotationMode).SetDelay(dOTweenRotation.delay)
                                .SetEase(dOTweenRotation.easeType)
                                .SetSpeedBased(dOTweenRotation.speedBased);
                            break;
                        case eDOTweenTransformType.eBlendWorld:
                            tweener = base.transform.DOBlendableRotateBy(dOTweenRotation.value, dOTweenRotation.duration, dOTweenRotation.optionalRotationMode).SetDelay(dOTweenRotation.delay).SetEase(dOTweenRotation.easeType)
                                .SetSpeedBased(dOTweenRotation.speedBased);
                            break;
                    }
                    // Shortcut tweens take the transform as target; retargeting to the GameObject
                    // is what lets DOTween.Play, Restart and Kill(gameObject) find them.
                    tweener.SetTarget(base.gameObject);
                    // Not auto-killed, so a finished tween is still there to Rewind or Restart;
                    // recyclable lets DOTween pool it once it is killed.
                    tweener.SetAutoKill(false);
                    tweener.SetRecyclable(true);
                    PlayingTweener.Add(tweener);
                }
            }
            if (mDOTweenScale != null)
            {
                for (int j = 0; j < mDOTweenScale.Count; j++)
                {
                    DOTweenScale dOTweenScale = mDOTweenScale[j];
                    Tweener tweener2 = null;
                    switch (dOTweenScale.transformType)
                    {
                        // Both map to DOScale, which animates localScale; the blendable cases add
                        // value to the current scale.
                        case eDOTweenTransformType.eLocal:
                        case eDOTweenTransformType.eWorld:
                            tweener2 = base.transform.DOScale(dOTweenScale.value, dOTweenScale.duration).SetDelay(dOTweenScale.delay).SetEase(dOTweenScale.easeType)
                                .SetSpeedBased(dOTweenScale.speedBased);
                            break;
                        case eDOTweenTransformType.eBlendLocal:
                        case eDOTweenTransformType.eBlendWorld:
                            tweener2 = base.transform.DOBlendableScaleBy(dOTweenScale.value, dOTweenScale.duration).SetDelay(dOTweenScale.delay).SetEase(dOTweenScale.easeType)
                                .SetSpeedBased(dOTweenScale.speedBased);
                            break;
                    }
                    tweener2.SetTarget(base.gameObject);
                    tweener2.SetAutoKill(false);
                    tweener2.SetRecyclable(true);
                    PlayingTweener.Add(tweener2);
                }
            }
            if (mDOTweenMove != null)
            {
                for (int k = 0; k < mDOTweenMove.Count; k++)
                {
                    DOTweenMove dOTweenMove = mDOTweenMove[k];
                    Tweener tweener3 = null;
                    switch (dOTweenMove.transformType)
                    {
                        case eDOTweenTransformType.eLocal:
                            tweener3 = base.transform.DOLocalMove(dOTweenMove.value, dOTweenMove.duration).SetDelay(dOTweenMove.delay).SetEase(dOTweenMove.easeType)
                                .SetSpeedBased(dOTweenMove.speedBased);
                            break;
                        case eDOTweenTransformType.eWorld:
                            tweener3 = base.transform.DOMove(dOTweenMove.value, dOTweenMove.duration).SetDelay(dOTweenMove.delay).SetEase(dOTweenMove.easeType)
                                .SetSpeedBased(dOTweenMove.speedBased);
                            break;
                        case eDOTweenTransformType.eBlendLocal:
                            tweener3 = base.transform.DOBlendableLocalMoveBy(dOTweenMove.value, dOTweenMove.duration).SetDelay(dOTweenMove.delay).SetEase(dOTweenMove.easeType)
                                .SetSpeedBased(dOTweenMove.speedBased);
                            break;
                        case eDOTweenTransformType.eBlendWorld:
                            tweener3 = base.transform.DOBlendableMoveBy(dOTweenMove.value, dOTweenMove.duration).SetDelay(dOTweenMove.delay).SetEase(dOTweenMove.easeType)
                                .SetSpeedBased(dOTweenMove.speedBased);
                            break;
                    }
                    tweener3.SetTarget(base.gameObject);
                    tweener3.SetAutoKill(false);
                    tweener3.SetRecyclable(true);
                    PlayingTweener.Add(tweener3);
                }
            }
        }

        [Inspect]
        private void Run()
        {
            // Plays the tweens targeted at this GameObject from where they stand, without
            // rewinding first.
            DOTween.Play(base.gameObject);
        }

        [Inspect]
        private void Restart()
        {
            // Rewinds each tween targeted at this GameObject and plays it again from the start.
            DOTween.Restart(base.gameObject);
        }

        [Inspect]
        private void DORewind()
        {
            // Walks the list backwards, skipping null entries and tweens DOTween does not report
            // as initialized, and rewinds the rest to their start values.
            for (int num = PlayingTweener.Count - 1; num > -1; num--)
            {
                Tween tween = PlayingTweener[num];
                if (tween != null && tween.IsInitialized())
                {
                    tween.Rewind();
                }
            }
        }

        /// <summary>
        /// eOnce resumes without rewinding, eRestart plays from the beginning; any other PlayMode
        /// starts nothing.
        /// </summary>
        private void DOAnimation()
        {
            switch (PlayMode)
            {
                case eDOTweenPlayMode.eOnce:
                    DOTween.Play(base.gameObject);
                    break;
                case eDOTweenPlayMode.eRestart:
                    DOTween.Restart(base.gameObject);
                    break;
            }
        }

        /// <summary>
        /// OnEnable has already run and set IsStarted when AutoPlay is on, so this branch only acts
        /// if AutoPlay was switched on in between.
        /// </summary>
        private void Start()
        {
            if (!AutoPlay)
            {
            }
            else if (!IsStarted)
            {
                IsStarted = true;
                DOAnimation();
            }
        }

        /// <summary>
        /// Fires on every activation; the IsStarted guard keeps playback to one start until
        /// OnDisable clears it.
        /// </summary>
        private void OnEnable()
        {
            if (!AutoPlay)
            {
            }
            else if (!IsStarted)
            {
                IsStarted = true;
                DOAnimation();
            }
        }

        /// <summary>
        /// Rewinding puts the transform back at the tweens' start values, so the next OnEnable
        /// replays from the beginning rather than from where the object was hidden.
        /// </summary>
        private void OnDisable()
        {
            if (AutoPlay)
            {
                IsStarted = false;
                if (PlayingTweener != null)
                {
                    for (int i = 0; i < PlayingTweener.Count; i++)
                    {
                        PlayingTweener[i].Rewind();
                    }
                }
            }
        }

        private void OnDestroy()
        {
            // Two kills: DOKill takes tweens still targeted at the transform, DOTween.Kill takes
            // those Awake retargeted to the GameObject.
            base.transform.DOKill();
            DOTween.Kill(base.gameObject);
        }
    }
}
