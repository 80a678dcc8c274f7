/*
 * Keeps idle commands for reuse, one queue per eCommandType value, reached through a static
 * instance set in Awake, so every static method needs Awake to have run first. Spawn reuses a
 * queued command after Reset or constructs a new one when the queue is empty; Despawn enqueues a
 * command under the given key.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GameState.Command
{
    public class CommandPool : MonoBehaviour
    {
        [HideInInspector]
        public List<Queue<Command>> CommandPools { get { return mPools; } }

        private static CommandPool sIntance;
        private List<Queue<Command>> mPools = new List<Queue<Command>>();

        void Awake()
        {
            sIntance = this;
            // Queues are indexed by the enum value cast to int, so each eCommandType used must be
            // below this count.
            int count = 24;
            for (int i = 0; i < count; ++i)
            {
                mPools.Add(new Queue<Command>());
            }
        }

        public static void Clear()
        {
            List<Queue<Command>> pools = sIntance.mPools;
            for (int i = 0; i < pools.Count; ++i )
            {
                pools[i].Clear();
            }
        }

        public static void Despawn(eCommandType key, Command command)
        {
            sIntance.mPools[(int)key].Enqueue(command);
        }

        public static T Spawn<T>(eCommandType key) where T : Command, new()
        {
            Queue<Command> pool = sIntance.mPools[(int)key];
            if (pool.Count == 0)
            {
                return new T();
            }

            Command command = pool.Dequeue();
            // Reset runs only for reused objects; new T() relies on the constructor's defaults,
            // and as T yields null if the queued object is not a T.
            command.Reset();
            return command as T;
        }
    }
}
