/*
 * Debug helper that hides and shows effects by editing GameEffectMgr's effect table. Hiding chosen
 * ids moves their EffectInfo into a local stash, and showing them puts the stashed entry back;
 * hiding all clears the table, and showing all reloads the configs.
 */
using Lua;
using UnityEngine;
using System.Collections.Generic;
using GameCore;
using UnityCommon;
using ConfigData;
using GameEffects;

public class ActorCloneEffectManager : MonoBehaviour
{
    private static ActorCloneEffectManager mInstance;
    public static ActorCloneEffectManager Instance
    {
        get
        {
            return mInstance;
        }
    }

    private Dictionary<int, EffectInfo> removedEffectInfo = new Dictionary<int, EffectInfo>();


    void Awake()
    {
        mInstance = this;
    }

    /// <summary>
    /// Clearing stashes nothing, so ShowOrHideTargetEffect cannot restore ids removed this way; the
    /// true case calls LoadConfigs instead.
    /// </summary>
    public void ShowOrHideAllEffect(bool isShow)
    {
        if (isShow)
        {
            SharedSingletonBehaviour<GameEffectMgr>.Instance.LoadConfigs();
        }
        else
        {
            SharedSingletonBehaviour<GameEffectMgr>.Instance.EffectInfoDict.Clear();
        }
    }

    public void ShowOrHideTargetEffect(bool isShow,params int[] idList)
    {
        if (idList != null)
        {
            if (isShow)
            {
                RawDataIntDictionary<EffectInfo> dict = SharedSingletonBehaviour<GameEffectMgr>.Instance.EffectInfoDict;
                if (dict != null)
                {
                    for (int i = 0; i < idList.Length; i++)
                    {
                        // Restores only ids that are missing from the table and were hidden
                        // earlier; for example, hiding 5 then showing 5 puts the same EffectInfo
                        // back. The stash keeps its copy afterwards.
                        if (!dict.Data.ContainsKey(idList[i])&&removedEffectInfo.ContainsKey(idList[i]))
                        {
                            dict.Data[idList[i]] = removedEffectInfo[idList[i]];
                        } 
                    }
                }
            }
            else
            {
                RawDataIntDictionary<EffectInfo> dict = SharedSingletonBehaviour<GameEffectMgr>.Instance.EffectInfoDict;
                if (dict != null)
                {
                    for (int i = 0; i < idList.Length; i++)
                    {
                        // Ids not in the table are skipped, so hiding the same id twice keeps the
                        // first stashed value.
                        if (dict.Data.ContainsKey(idList[i]))
                        {
                            EffectInfo info = dict.Data[idList[i]];
                            removedEffectInfo[idList[i]] = info;
                            dict.Data.Remove(idList[i]);
                        }
                    }
                }
            }
        }

    }

}
