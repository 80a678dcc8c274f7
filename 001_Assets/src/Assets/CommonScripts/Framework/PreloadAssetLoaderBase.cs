/*
 * Brings the set of loaded prefab pools into line with a new list of wanted ids. For each id
 * already recorded in idWithPrefabPoolDic, its pools found in the spawn pool named by
 * spawnPoolName are either kept (the id is still wanted) or culled (it is not). The ids still left
 * to load are returned, so derived classes call FilterWantLoadIds before loading anything new.
 */
using Loaders;
using PoolSystem;
using System.Collections.Generic;


namespace Framework 
{
    /// <summary>
    /// 预加载管理器基类
    /// 预加载管理器基类提供了缓存管理预加载内存的方法
    /// 1.根据需要预加载内存指定的预加载数据
    /// 2.已经预加载到内存的数据，之后又不需要加载了，从内存释放出来
    /// </summary>
    public class PreloadAssetLoaderBase
    {
        protected string spawnPoolName;
        /// <summary>
        /// Id to the prefab pool names loaded for it; this class only reads the map and never adds
        /// or removes entries.
        /// </summary>
        protected Dictionary<int, List<string>> idWithPrefabPoolDic = new Dictionary<int, List<string>>();

        /// <summary>
        /// Example: ids {1,3} and recorded keys {1,2} give {3}, and the pools of id 2 are culled.
        /// An id whose names match no existing pool stays in the result.
        /// </summary>
        protected int[] FilterWantLoadIds(int[] ids)
        {
            List<int> leftWantLoadIds = new List<int>();
            leftWantLoadIds.AddRange(ids);
            
            List<PrefabPool> wantRemovePrefabPools = new List<PrefabPool>();

            foreach(int id in idWithPrefabPoolDic.Keys)
            {
                List<string> prefabNameList = idWithPrefabPoolDic[id];
                if(prefabNameList == null)
                {
                    continue;
                }

                for(int i=0; i<prefabNameList.Count; i++)
                {                
                    PrefabPool curPool = GetPrefabPoolByName(prefabNameList[i]);

                    if(curPool == null)
                    {
                        continue;
                    }

                    if(System.Array.IndexOf(ids, id) >= 0)
                    {
                        //如果要继续加载的id已经加载过了，不需要处理
                        leftWantLoadIds.Remove(id);
                    }
                    else
                    {
                        if(!wantRemovePrefabPools.Contains(curPool))
                        {
                            wantRemovePrefabPools.Add(curPool);
                        }
                    }
                }
            }

            RemoveAndDestoryPrefabPools(wantRemovePrefabPools);

            return leftWantLoadIds.ToArray();
        }

        protected void RemoveAndDestoryPrefabPools(List<PrefabPool> wantRemovePrefabPools)
        {
            for(int i=0; i<wantRemovePrefabPools.Count; i++)
            {
                // The pool is flagged to cull itself once empty, with a cull limit of zero, before
                // ClearDespawned runs.
                wantRemovePrefabPools[i].cullSelfWhenEmpty = true;
                wantRemovePrefabPools[i].cullAbove = 0;
                wantRemovePrefabPools[i].ClearDespawned(-1);
            }
        }

        /// <summary>
        /// spawnPoolName is not assigned in this class, so it must be set before any lookup.
        /// </summary>
        protected PrefabPool GetPrefabPoolByName(string prefabPoolName)
        {
            return AssetPoolLoader.GetPrefabPoolByName(spawnPoolName,prefabPoolName);
        }
    }
}
