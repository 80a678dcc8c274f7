using System.Collections.Generic;
using ConfigData;
using EntityModule;
using GameLogic;
using UnityEngine;

namespace GameState.Effect
{
    public class StateEffectManager : IEntityModule
    {
        private Creature mCreature;
        private bool mEnabled;
        private readonly Dictionary<int, StateEffectBase> mEffects = new Dictionary<int, StateEffectBase>();
        private readonly Dictionary<long, buffconfig> mBuffs = new Dictionary<long, buffconfig>();
        private readonly List<int> mFinished = new List<int>();
        private readonly Dictionary<long, int> mEnabledEffects = new Dictionary<long, int>();

        private float mFadeFrom = 1.0f;
        private float mFadeTo = 1.0f;
        private float mFadeDuration;
        private float mFadeTime;

        public Creature owner
        {
            get { return mCreature; }
        }

        public float alpha { get; private set; }

        public StateEffectManager()
        {
            alpha = 1.0f;
        }

        public void OnAwake(Creature creature, bool enable)
        {
            mCreature = creature;
            mEnabled = enable;
        }

        public void OnUpdate()
        {
            if (!mEnabled)
            {
                return;
            }
            if (mFadeTime < mFadeDuration)
            {
                mFadeTime += Time.deltaTime;
                alpha = Mathf.Lerp(mFadeFrom, mFadeTo, mFadeDuration > 0 ? mFadeTime / mFadeDuration : 1.0f);
            }
            mFinished.Clear();
            foreach (var kv in mEffects)
            {
                if (!kv.Value.mIsRunning || !kv.Value.needUpdate)
                {
                    continue;
                }
                if (kv.Value.OnUpdate() != StateUpdateFlag.eRunning)
                {
                    mFinished.Add(kv.Key);
                }
            }
            foreach (var slot in mFinished)
            {
                StopSlot(slot);
            }
        }

        public void StartEffect(StateEffectBase effect)
        {
            if (effect == null)
            {
                return;
            }
            StopSlot(effect.slotID);
            mEffects[effect.slotID] = effect;
            effect.OnStart(mCreature);
        }

        public StateEffectBase GetEffect(int id)
        {
            foreach (var e in mEffects.Values)
            {
                if (e.mID == id)
                {
                    return e;
                }
            }
            return null;
        }

        public void RestartEffect(int id, bool force)
        {
            var effect = GetEffect(id);
            if (effect == null || (!force && !effect.mIsRunning))
            {
                return;
            }
            effect.OnStop();
            effect.OnStart(mCreature);
        }

        public void StartBuff(long handle, buffconfig config, bool replace, int layer = -1, int arg0 = 0, int arg1 = 0)
        {
            if (config == null)
            {
                return;
            }
            if (mBuffs.ContainsKey(handle) && !replace)
            {
                return;
            }
            mBuffs[handle] = config;
        }

        public void EndBuff(long handle)
        {
            mBuffs.Remove(handle);
            mFinished.Clear();
            foreach (var kv in mEffects)
            {
                if (kv.Value.m_handle == handle)
                {
                    mFinished.Add(kv.Key);
                }
            }
            foreach (var slot in mFinished)
            {
                StopSlot(slot);
            }
        }

        public void StopAllEffect()
        {
            foreach (var e in mEffects.Values)
            {
                e.OnRemove();
            }
            mEffects.Clear();
            mBuffs.Clear();
            mEnabledEffects.Clear();
            mFadeDuration = mFadeTime = 0;
            alpha = 1.0f;
        }

        // Turns on the state effect with this id at the given detail level (args: its parameters).
        public void EnableEffect(long id, int lodLevel, List<int> args)
        {
            mEnabledEffects[id] = lodLevel;
        }


        // The white flash of a creature that is hit.
        public void EnableHitFlashEffect()
        {
            StartEffect(new StateEffectFlashColor());
        }

        // Dissolves the creature's look over duration (edge of the given colour and width), then it stays hidden.
        public void EnableDissolve_Real(float duration, Color edgeColor, float edgeWidth)
        {
            dissolveEdgeColor = edgeColor;
            dissolveEdgeWidth = edgeWidth;
            StartFade(alpha, 0.0f, duration);
        }

        public Color dissolveEdgeColor { get; private set; }

        public float dissolveEdgeWidth { get; private set; }

        public void EnableFadeIn(float duration, bool fromZero = true)
        {
            StartFade(fromZero ? 0.0f : alpha, 1.0f, duration);
        }

        public void EnableFadeOut(float duration, bool fromOne = true)
        {
            StartFade(fromOne ? 1.0f : alpha, 0.0f, duration);
        }

        public void OnRecycle()
        {
            StopAllEffect();
            mCreature = null;
            mEnabled = false;
        }

        private void StartFade(float from, float to, float duration)
        {
            mFadeFrom = from;
            mFadeTo = to;
            mFadeDuration = Mathf.Max(0.0f, duration);
            mFadeTime = 0.0f;
            alpha = mFadeDuration > 0 ? from : to;
        }

        private void StopSlot(int slot)
        {
            StateEffectBase effect;
            if (mEffects.TryGetValue(slot, out effect))
            {
                mEffects.Remove(slot);
                effect.OnRemove();
            }
        }
    }
}
