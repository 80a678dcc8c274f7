/*
 * Routes server messages about server-driven AI to creatures. At startup it registers two handlers
 * on the network manager under the same first code, one to enter and one to leave a server AI
 * state. Each handler unpacks its packet through the protocol reader and forwards the fields only
 * when the entity id resolves to a creature, so packets for unknown ids are dropped silently.
 */
using ActorSystem;
using GameLogic;
using Protocols;
using NetWorkUnit;
using UnityCommon;
using UnityEngine;

namespace GameState
{
    public class AIControl : Singleton<AIControl> , IGameStateListener
    {
        public void StartupApplication()
        {
            NetworkManager.Instance.Register((byte) 26,
                (byte) 92, AIControl.Recv_EnterAIState);
            NetworkManager.Instance.Register((byte) 26,
                (byte) 93, AIControl.Recv_LeaveAIState);
        }

        /// <summary>
        /// The game state hooks do nothing; only the startup registration has an effect.
        /// </summary>
        public void EnterGameState()
        {
        }

        public void LeaveGameState()
        {
        }

        public void QuitApplication()
        {
        }

        public static void Recv_EnterAIState(NetPacket np)
        {
            long entityId = 0;
            byte actionType = 0;
            long targetId = 0;
            int arg3 = 0;
            Protocol_26.Protocol_92_recv(np, out entityId, out actionType, out targetId, out arg3);
            Creature actor = null;
            if (EntityManager.Instance.FindEntity(entityId, out actor))
            {
                actor.EnterServerAIState(actionType, targetId, arg3);
            }
        }

        public static void Recv_LeaveAIState(NetPacket np)
        {
            long entityId = 0;
            byte actionType = 0;
            Protocol_26.Protocol_93_recv(np, out entityId, out actionType);
            Creature actor = null;
            if (EntityManager.Instance.FindEntity(entityId, out actor))
            {
                actor.LeaveServerAIState(actionType);
            }
        }
    }
}
