/*
 * Defines the lifecycle that each state effect is driven through. OnStart binds the creature and
 * sets the running and applied flags, OnUpdate reports a StateUpdateFlag on each tick, and OnStop
 * clears both flags. OnRemove goes through OnStop, so a subclass that overrides OnStop also gets
 * its cleanup on removal.
 */
using ActorSystem;
using GameLogic;
using System.Collections.Generic;
using UnityCommon;
using UnityEngine;

namespace GameState.Effect
{
    public class StateEffectBase
    {
        public StateEffectBase() { }

        public int mID;

        /// <summary>
        /// The setter is empty, so assignments are ignored; subclasses fix their slot by overriding
        /// the getter.
        /// </summary>
        virtual public int slotID { get { return 0; } set { } }
        public bool mIsRunning = false;
        public long m_handle = 0;
        public List<int> args0 = null;

        virtual public bool needUpdate { get { return false; } }
        virtual public bool supportAlphaModifier
        {
            get { return true; }
        }

        /// <summary>
        /// Overrides must call this first, because mCreature stays null until it runs.
        /// </summary>
        virtual public void OnStart(Creature c) { mCreature = c; mIsRunning = true; mIsApplied = true; }
		virtual public StateUpdateFlag OnUpdate() { return StateUpdateFlag.eRunning; }
		virtual public void OnStop() { mIsRunning = false; mIsApplied = false; }
		virtual public void OnEnterExitUpdate() { }
		virtual public bool OnExitUpdate() { return true; }
        virtual public void OnRemove() { OnStop(); }

        virtual public void OnMask(bool value) { }

        protected Creature mCreature;

        protected float mTimePass = 0.0f;
        public bool mIsApplied = false;
        protected bool mIsMask = false;
    }
}
