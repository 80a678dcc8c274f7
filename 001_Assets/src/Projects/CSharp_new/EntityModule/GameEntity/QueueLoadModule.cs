/*
 * Holds buffs that must wait for a creature's model load queue, then starts them all at once in
 * Restore. Each entry keeps the handle, config and replace flag it was queued with, so
 * RemoveQueueBuffer can cancel one by handle before it starts.
 */
using AttributeFunc;
using GameLogic;
using UnityEngine;
using GameState.Effect;
using System.Collections.Generic;

namespace EntityModule
{
    [AdvancedInspector.Inspect]
    public class QueueLoadModule : IEntityModule
    {
        [AdvancedInspector.Inspect]
        public List<QueueLoadBuff> mQueueBuffer = new List<QueueLoadBuff>();

        public struct QueueLoadBuff
        {
            public ConfigData.buffconfig buff;
            public bool replace;
            public long buff_handle;
        }

        public QueueLoadModule()
        {
        }

        public void Restore(GameLogic.Creature creature)
        {
            // The actor's load queue is flushed before any queued buff is started.
            creature.actor.FlushLoadQueue();
            var detachBuffs = creature.NetBufferInfo;
            StateEffectManager m = creature.stateEffect;
            foreach (var b in mQueueBuffer)
            {
                // Buffs start in queue order with their original handles. The list is then
                // cleared, so a second Restore starts nothing.
                m.StartBuff(b.buff_handle, b.buff, b.replace, -1, 0, 0);
            }
            mQueueBuffer.Clear();
        }

        public void AddQueueBuffer(long handle, ConfigData.buffconfig buffconf, bool flag)
        {
            mQueueBuffer.Add(new QueueLoadBuff() { buff_handle = handle, buff = buffconf, replace = flag});
        }

        public void RemoveQueueBuffer(long handle)
        {
            for (int i = 0; i < mQueueBuffer.Count; i++)
            {
                // Removes only the first entry with this handle.
                if (mQueueBuffer[i].buff_handle == handle)
                {
                    mQueueBuffer.RemoveAt(i);
                    break;
                }
            }
        }

        public void OnRecycle()
        {
            mQueueBuffer.Clear();
        }
    }

}
