/*
 * Keeps a static list of creatures that are walking. RegWalker adds a creature once, UnRegWalker
 * removes it, and StopWalkers empties the list and stops each one. SendMoveToServer sends move
 * requests only for the player avatar or its pet. OnDrawGizmos draws the rest of each registered
 * walker's path as green lines.
 */
using System.Collections.Generic;
using UnityEngine;
using GameState;

namespace GameLogic
{
    public static class EntityUtils
    {
        static readonly List<Creature> sWalkers = new List<Creature>();

        public static void RegWalker(Creature creature)
        {
            // Null creatures and repeats are ignored, so each walker appears at most once.
            if (creature != null && !sWalkers.Contains(creature))
            {
                sWalkers.Add(creature);
            }
        }

        public static void UnRegWalker(Creature creature)
        {
            sWalkers.Remove(creature);
        }

        // Stops every walking creature (their paths may cross an obstacle that just changed).
        public static void StopWalkers()
        {
            // The list is copied and cleared before the loop, so any change StopMove makes to
            // sWalkers cannot disturb the iteration.
            Creature[] walkers = sWalkers.ToArray();
            sWalkers.Clear();
            for (int i = 0; i < walkers.Length; ++i)
            {
                if (walkers[i] != null)
                {
                    walkers[i].StopMove(true);
                }
            }
        }

        // Only the main player and its pets move on the client's word; the server moves everything else.
        public static void SendMoveToServer(Creature creature, Vector3 src, Vector3 target, bool stopMove)
        {
            if (creature == null)
                return;
            // A stop is sent as a move from src to src.
            if (stopMove)
                target = src;
            if (creature is PlayerAvatar)
            {
                MoveControl.Req_MovePlayer(src, target);
            }
            else if (creature is PlayerPet)
            {
                MoveControl.Req_MovePet(creature.Handle, src, target);
            }
        }

        public static void OnDrawGizmos()
        {
            Gizmos.color = Color.green;
            for (int i = 0; i < sWalkers.Count; ++i)
            {
                Creature walker = sWalkers[i];
                if (walker == null || walker.NavMeshPathEx == null)
                    continue;
                AStarPathFinder.NavMeshPathEx path = walker.NavMeshPathEx;
                // Lines start at the walker's position and then join each node from CurIndex on;
                // drawing ends at the first node GetNode cannot give.
                Vector3 from = walker.ThisTransform.position;
                for (int n = path.CurIndex; n < path.PathLength; ++n)
                {
                    Vector3 to;
                    if (!path.GetNode(n, out to))
                        break;
                    Gizmos.DrawLine(from, to);
                    from = to;
                }
            }
        }
    }
}
