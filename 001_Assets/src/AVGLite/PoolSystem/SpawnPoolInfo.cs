/*
 * Editor-facing helpers that describe the SpawnPool on the same GameObject as a SpawnPoolInfo.
 * Each static method finds the pool with GetComponent instead of using the pool field. It builds
 * text from the pool's PrefabPools: the created count, the prefab pool names, or each prefab pool
 * followed by the names of its spawned or despawned transforms.
 */
namespace PoolSystem
{
    using System.Collections.Generic;
    using System;
    using UnityEngine;

    public class SpawnPoolInfo : MonoBehaviour
    {
        public SpawnPool pool;

        public struct Stats
        {
            public int Created;
        }

        public static Stats EditorGetStats(SpawnPoolInfo info)
        {
            Stats stats;

            SpawnPool pool = info.gameObject.GetComponent<SpawnPool>();
            stats.Created = pool.Count;

            return stats;
        }

        public static string EditorGetActive(SpawnPoolInfo info)
        {
            List<string> info_arr = new List<string>();
            SpawnPool pool = info.gameObject.GetComponent<SpawnPool>();
            List<PrefabPool> prefabs = pool.PrefabPools;
            for (int i = 0; i < prefabs.Count; i++)
            {
                // Each prefab pool gives a header line ending in a colon, then one indented line
                // per spawned instance. For example, a pool named Fx with instances a and b yields
                // the lines "Fx:", "  a" and "  b".
                info_arr.Add(string.Format("{0}:", prefabs[i].prefabPoolName));

                List<Transform> spawned = prefabs[i]._spawned;
                for (int j = 0; j < spawned.Count; j++)
                {
                    info_arr.Add(string.Format("  {0}", ((UnityEngine.Object)spawned[j]).name));
                }
            }
            // Lines are joined with a newline and no trailing newline, and with no prefab pools
            // the result is an empty string.
            return string.Join("\n", info_arr.ToArray());
        }

        public static string EditorGetPrefab(SpawnPoolInfo info)
        {
            SpawnPool pool = info.gameObject.GetComponent<SpawnPool>();
            List<string> info_arr = new List<string>();
            List<PrefabPool> prefabs = pool.PrefabPools;
            for (int i = 0; i < prefabs.Count; i++)
            {
                info_arr.Add(string.Format("{0}", prefabs[i].prefabPoolName));
            }
            return string.Join("\n", info_arr.ToArray());
        }

        public static string EditorGetInActive(SpawnPoolInfo info)
        {
            List<string> info_arr = new List<string>();
            SpawnPool pool = info.gameObject.GetComponent<SpawnPool>();
            List<PrefabPool> prefabs = pool.PrefabPools;
            for (int i = 0; i < prefabs.Count; i++)
            {
                info_arr.Add(string.Format("{0}:", prefabs[i].prefabPoolName));

                // Same layout as EditorGetActive, but it lists the instances in the despawned
                // list.
                List<Transform> despawned = prefabs[i]._despawned;
                for (int j = 0; j < despawned.Count; j++)
                {
                    info_arr.Add(string.Format("  {0}", ((UnityEngine.Object)despawned[j]).name));
                }
            }
            return string.Join("\n", info_arr.ToArray());
        }
    }

}
