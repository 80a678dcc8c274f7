/*
 * On start, issues mBehaviorID to the creature through CommandAny, then stays running in slot 1004
 * without any per-frame work.
 */
using ActorSystem;
using GameLogic;
using UnityCommon;
using UnityEngine;

namespace GameState.Effect
{
    public class StateEffectBehavior : StateEffectBase
    {
        public StateEffectBehavior() { }

        override public int slotID { get { return 1004; } set { } }
        override public bool needUpdate { get { return false; } }

        public int mBehaviorID;

        override public void OnStart(Creature c)
        {
            // Runs first so that mCreature and the running flags are set before the command goes
            // out.
            base.OnStart(c);

            c.CommandAny(mBehaviorID, 0, null, null);
        }

        override public StateUpdateFlag OnUpdate()
        {
            return StateUpdateFlag.eRunning;
        }
    }
}
