/*
 * Shows a variable-length list of items cloned from one prefab under a parent transform, and hands
 * each visible item to a Lua function named by OnRefreshFun to fill it. SetListData grows a cache
 * of clones indexed by position, never destroys them, and hides the extras. RefreshItem re-runs
 * the same Lua function for one cached item. Both go through CallLuaFunc, which does nothing until
 * winlua is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Lua;
using Com.Game.Utils;
namespace VELNOZO
{
    /// <summary>
    /// ugui简易list
    /// </summary>
    public class VELNOZOSimpleList : MonoBehaviour
    {
        [LuaInterface.NoToLua]
        public VELNOZOWindowLua winlua;
        [LuaInterface.NoToLua]
        public GameObject ItemPrefab;
        [LuaInterface.NoToLua]
        public Transform Context;
        [LuaInterface.NoToLua]
        public string OnRefreshFun = "OnSimpleRefresh";
        /// <summary>
        /// Clones are keyed 0..n-1 and keys are only added in order, so ItemCache.Count &gt; i
        /// means key i exists.
        /// </summary>
        [LuaInterface.NoToLua]
        Dictionary<int, GameObject> ItemCache = new Dictionary<int, GameObject>();
        public void SetListData(int Count)
        {
            if (ItemPrefab == null || Context == null) return;
            // Walks up to the cache size as well so that leftover clones get hidden: with 5 cached
            // and Count 3, items 0-2 are shown and refreshed and items 3-4 are hidden.
            int maxitem = Mathf.Max(Count, ItemCache.Count);
            for (int i = 0; i < maxitem; i++)
            {
                if (Count > i)
                {
                    GameObject o = null;
                    if (ItemCache.Count > i)
                    {
                        o = ItemCache[i];
                    }
                    else
                    {
                        o = GameObject.Instantiate(ItemPrefab);
                        o.transform.SetParent(Context, false);
                        ItemCache[i] = o;
                    }
                    o.SetActive(true);
                    // Lua receives a 1-based index.
                    CallLuaFunc(o, i+1,OnRefreshFun);
                }
                else
                {
                    if (ItemCache.Count > i) ItemCache[i].SetActive(false);
                }
            }
        }

        public void RefreshItem(int index)
        {
            GameObject o;

            // index is 1-based, matching what Lua was given, and an index with no cached item is
            // ignored.
            if (ItemCache.TryGetValue(index - 1, out o))
            {
                CallLuaFunc(o, index,OnRefreshFun);
            }
        }

        public void SetListDataAndWinlua(int Count,VELNOZOWindowLua winlua)
        {
            this.winlua = winlua;
            SetListData(Count);
        }

        [LuaInterface.NoToLua]
        void CallLuaFunc(GameObject go,int index,string funcName)
        {
            if (winlua)
            {
                if (string.IsNullOrEmpty(funcName))
                {
                    return;//如果没有部署函数；
                }
                // An item that carries its own VELNOZOWindowLua is passed as that component,
                // otherwise as the bare GameObject.
                VELNOZOWindowLua itemwinlua = go.GetComponent<VELNOZOWindowLua>();
                if(itemwinlua)
                {
                    winlua.Call<VELNOZOWindowLua, int>(funcName, itemwinlua, index);
                    
                }
                else
                {
                    winlua.Call<GameObject, int>(funcName, go, index);
                }
                
            }
        }
    }
}
