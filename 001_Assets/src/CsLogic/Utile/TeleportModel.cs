/*
 * Finds a chain of teleports from one scene to another. InitData indexes the teleport config rows
 * by source scene, and FindTeleport searches that index one depth at a time, so InitData must run
 * first or any search between two different scenes returns null.
 */
using System.Collections.Generic;
using ConfigData;

namespace AStarPathFinder
{
    public class TeleportModel
    {
        const int TeleportPosType = 2;

        /// <summary>
        /// Teleports of the wanted position type, grouped by the scene they leave from.
        /// </summary>
        readonly Dictionary<int, List<teleportconfig>> m_BySourceScene = new Dictionary<int, List<teleportconfig>>();

        public void InitData()
        {
            m_BySourceScene.Clear();
            Dictionary<int, teleportconfig> rows = teleportconfig.CreateRawDataIntDictionary().GetData();
            foreach (KeyValuePair<int, teleportconfig> row in rows)
            {
                teleportconfig config = row.Value;
                // Rows of another position type, and teleports that stay inside one scene, are
                // never indexed.
                if (config.posType != TeleportPosType || config.fromSceneid == config.toSceneid)
                {
                    continue;
                }
                List<teleportconfig> list;
                if (!m_BySourceScene.TryGetValue(config.fromSceneid, out list))
                {
                    list = new List<teleportconfig>();
                    m_BySourceScene.Add(config.fromSceneid, list);
                }
                list.Add(config);
            }
        }

        /// <summary>
        /// Returns teleport ids in travel order. Example: with 1→2 (id 10) and 2→3 (ids 20, 21),
        /// going from 1 to 3 queues scene 2, then picks whichever of 20 and 21 lands nearer the
        /// target point, returning [10, 20] or [10, 21].
        /// </summary>
        public int[] FindTeleport(int currentSceneID, int targetSceneID, int targetX, int targetY)
        {
            // Already in the target scene gives an empty array, unlike the null returned when no
            // route exists.
            if (currentSceneID == targetSceneID)
            {
                return new int[0];
            }
            // Breadth-first over scenes; every teleport into the target scene at the shortest depth is a candidate.
            Dictionary<int, teleportconfig> cameBy = new Dictionary<int, teleportconfig>();
            HashSet<int> seen = new HashSet<int>();
            seen.Add(currentSceneID);
            List<int> frontier = new List<int>();
            frontier.Add(currentSceneID);
            while (frontier.Count > 0)
            {
                teleportconfig best = null;
                long bestDistance = long.MaxValue;
                List<int> next = new List<int>();
                for (int i = 0; i < frontier.Count; i++)
                {
                    List<teleportconfig> exits;
                    if (!m_BySourceScene.TryGetValue(frontier[i], out exits))
                    {
                        continue;
                    }
                    for (int j = 0; j < exits.Count; j++)
                    {
                        teleportconfig exit = exits[j];
                        if (exit.toSceneid == targetSceneID)
                        {
                            long dx = exit.toPosx - targetX;
                            long dy = exit.toPosy - targetY;
                            // Squared distance keeps the ordering without a square root; the
                            // strict less-than keeps the first of equally near exits.
                            long distance = dx * dx + dy * dy;
                            if (distance < bestDistance)
                            {
                                best = exit;
                                bestDistance = distance;
                            }
                        }
                        else if (seen.Add(exit.toSceneid))
                        {
                            cameBy[exit.toSceneid] = exit;
                            next.Add(exit.toSceneid);
                        }
                    }
                }
                // The path is rebuilt backwards from the chosen exit through cameBy to the start,
                // then reversed.
                if (best != null)
                {
                    List<int> path = new List<int>();
                    path.Add(best.id);
                    int scene = best.fromSceneid;
                    teleportconfig step;
                    while (scene != currentSceneID && cameBy.TryGetValue(scene, out step))
                    {
                        path.Add(step.id);
                        scene = step.fromSceneid;
                    }
                    path.Reverse();
                    return path.ToArray();
                }
                frontier = next;
            }
            return null;
        }
    }
}
