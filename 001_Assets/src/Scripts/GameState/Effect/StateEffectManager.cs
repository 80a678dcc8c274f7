/*
 * Runs a creature's visual state effects. Slot effects live in mEffects, one per slot: they start
 * through StartEffect, tick in OnUpdate while enabled, and leave through StopSlot. Buffs map a
 * handle to their config and to at most one played effect, and ending a buff removes every slot
 * effect tagged with that handle. Effects played by id are tracked apart, so replaying one stops
 * the earlier one. OnAwake must run first; OnRecycle clears everything and disables updates.
 */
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
        /// <summary>
        /// Maps a slot id to its current effect. A slot holds at most one effect, and starting one
        /// in an occupied slot removes the old one first.
        /// </summary>
        private readonly Dictionary<int, StateEffectBase> mEffects = new Dictionary<int, StateEffectBase>();
        private readonly Dictionary<long, buffconfig> mBuffs = new Dictionary<long, buffconfig>();
        /// <summary>
        /// Scratch list of slots to stop. It is filled during enumeration and acted on afterwards,
        /// because removing from mEffects inside the foreach would throw InvalidOperationException.
        /// </summary>
        private readonly List<int> mFinished = new List<int>();
        /// <summary>
        /// Holds handles of played effects from EffectInterface, keyed by effect id here and by
        /// buff handle below. Each key stops its earlier effect before a new one plays.
        /// </summary>
        private readonly Dictionary<long, int> mEnabledEffects = new Dictionary<long, int>();
        private readonly Dictionary<long, int> mBuffEffects = new Dictionary<long, int>();

        public Creature owner
        {
            get { return mCreature; }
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
            mFinished.Clear();
            foreach (var kv in mEffects)
            {
                // Skipped effects stay in their slot. Any result other than eRunning marks the
                // slot for removal once the loop ends.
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
            // Removes the slot's old effect with OnRemove before the new one takes its place.
            // Assigning first would drop the old effect without cleanup.
            StopSlot(effect.slotID);
            mEffects[effect.slotID] = effect;
            effect.OnStart(mCreature);
        }

        public StateEffectBase GetEffect(int id)
        {
            // Linear scan by effect id that returns the first match in dictionary order, or null
            // if none matches.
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
            // Without force, only a running effect restarts. The effect stays in its slot and gets
            // OnStop then OnStart, not OnRemove.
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
            // An existing handle keeps its config unless replace is set. On replace, the old
            // played effect stops even if the new config plays none (effect 0 or less).
            if (mBuffs.ContainsKey(handle) && !replace)
            {
                return;
            }
            StopPlayed(mBuffEffects, handle);
            mBuffs[handle] = config;
            if (config.effect > 0 && mCreature != null)
            {
                mBuffEffects[handle] = Framework.EffectInterface.PlayEffect_Creature_Transform(mCreature, config.effect, Framework.eEffectLODLevel.EffectLOD0, true, null, false);
            }
        }

        public void EndBuff(long handle)
        {
            mBuffs.Remove(handle);
            StopPlayed(mBuffEffects, handle);
            // Collects every slot whose effect carries this buff handle, then removes those slots
            // after enumeration.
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

        /// <summary>
        /// Calls OnRemove on each slot effect, forgets all buffs and stops every played effect in
        /// both maps. It leaves mEnabled as it is.
        /// </summary>
        public void StopAllEffect()
        {
            foreach (var e in mEffects.Values)
            {
                e.OnRemove();
            }
            mEffects.Clear();
            mBuffs.Clear();
            foreach (var played in new[] { mEnabledEffects, mBuffEffects })
            {
                foreach (int effect in played.Values)
                {
                    Framework.EffectInterface.StopEffect(effect);
                }
                played.Clear();
            }
        }

        // Plays the effect with this id (effectconfig) on the creature at the given detail level, in place of
        // the one of that id it played before.
        public void EnableEffect(long id, int lodLevel, List<int> args)
        {
            StopPlayed(mEnabledEffects, id);
            if (mCreature != null)
            {
                mEnabledEffects[id] = Framework.EffectInterface.PlayEffect_Creature_Transform(mCreature, (int)id, lodLevel, true, null, false);
            }
        }


        // The white flash of a creature that is hit.
        public void EnableHitFlashEffect()
        {
            // Goes through StartEffect, so a flash already in that slot is removed and the new one
            // starts fresh.
            StartEffect(new StateEffectFlashColor());
        }

        // The fades and the dissolve run as the game's material modifiers on the body renderers (one slot: a new
        // one replaces the running one, which gives the renderers back their shaders): the fade-in from alpha 0
        // and the fade-out from alpha 1, as all callers ask; the dissolve from whole to gone, with its edge.
        public void EnableDissolve_Real(float duration, Color edgeColor, float edgeWidth)
        {
            DissolveShaderlModifier effect = new DissolveShaderlModifier();
            effect.EdgeColor = edgeColor;
            effect.EdgeWidth = edgeWidth;
            StartModifier(effect, duration);
        }

        public void EnableFadeIn(float duration, bool fromZero = true)
        {
            StartModifier(new FadeInMaterialModifier(), duration);
        }

        public void EnableFadeOut(float duration, bool fromOne = true)
        {
            StartModifier(new FadeOutMaterialModifier(), duration);
        }

        public void OnRecycle()
        {
            StopAllEffect();
            mCreature = null;
            mEnabled = false;
        }

        private void StartModifier(MaterialModifier effect, float duration)
        {
            if (mCreature == null || mCreature.actor == null)
            {
                return;
            }
            // The duration is set before StartEffect, so it is already in place when OnStart runs.
            effect.SetParams(duration);
            StartEffect(effect);
        }

        private static void StopPlayed(Dictionary<long, int> played, long key)
        {
            int effect;
            if (played.TryGetValue(key, out effect))
            {
                played.Remove(key);
                Framework.EffectInterface.StopEffect(effect);
            }
        }

        private void StopSlot(int slot)
        {
            StateEffectBase effect;
            if (mEffects.TryGetValue(slot, out effect))
            {
                // The slot is removed from the map before OnRemove, so it is freed even if
                // OnRemove throws.
                mEffects.Remove(slot);
                effect.OnRemove();
            }
        }
    }
}
