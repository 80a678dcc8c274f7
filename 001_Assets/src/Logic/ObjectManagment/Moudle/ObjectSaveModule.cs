/*
 * Records resource handles, such as effects and sounds, that belong to a creature, keyed by
 * handle, so they can be processed or cleared together later. SaveData adds an entry.
 * HandleResource walks the entries of one type and passes each either to a release delegate
 * registered for that type through ResgisFuc or to a caller-supplied callback. Neither
 * HandleResource nor RelaseRes removes entries. OnRecycle and ClearSaveObject empty the store.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GameLogic;
public delegate bool ResHandleDelegate(long Handle);
public delegate void FindHandleResDelegte(ResSaveData ResData);
public enum CREATURE_RES_TYPE
{
    /// <summary>
    /// 特效
    /// </summary>
    CRT_EFFECT = 0,
    //声音
    CRT_SOUND
}

namespace GameLogic
{
    public struct ResSaveData
    {
        public ResSaveData(Int64 Handle, CREATURE_RES_TYPE type, ResHandleDelegate RelaseFuc)
        {
            m_Handle = Handle;
            m_ResType = type;
            m_ClearFuc = RelaseFuc;
        }
        /// <summary>
        /// When the release delegate succeeds, the handle becomes -1. When it fails, the handle is
        /// negated, so 42 becomes -42. Either way a processed entry ends up with a non-positive
        /// handle.
        /// </summary>
        public void RelaseRes()
        {
            if (m_ClearFuc != null)
            {
                if (m_ClearFuc(m_Handle))
                {
                    m_Handle = -1;
                }
                else
                {
                    m_Handle = -1 * m_Handle;
                }
            }
        }
        public Int64 m_Handle;
        public CREATURE_RES_TYPE m_ResType;
        public ResHandleDelegate m_ClearFuc;
    }
    public class ObjectSaveModule : EntityModule.IEntityModule
    {
        public ObjectSaveModule(Creature ent)
        {
        }
        //函数缓存
        public void ResgisFuc(CREATURE_RES_TYPE ResType, ResHandleDelegate Delgete)
        {
            // Replaces any delegate already registered for the type.
            m_HandleClearfucDic[ResType] = Delgete;
        }
        public void SaveData(CREATURE_RES_TYPE ResType, Int64 Handle, ResHandleDelegate ReleaseFuc = null)
        {
            ResSaveData tmp = new ResSaveData(Handle, ResType, ReleaseFuc);
            // A handle already stored is logged and ignored, so the first entry is kept.
            if (m_ResDic.ContainsKey(Handle))
            {
                UnityEngine.Debug.LogFormat("创建器资源类型{0}存储异常",ResType);
                return;
            }
            m_ResDic[Handle] = tmp;
        }

        public void OnRecycle()
        {
            m_ResDic.Clear();
        }

        //清理资源
        public void HandleResource(CREATURE_RES_TYPE ResType,bool UseAllFuc,FindHandleResDelegte CallFuc)
        {
            foreach(var item in m_ResDic)
            {
                if (item.Value.m_ResType == ResType )
                {
                    // The registered delegate takes precedence only when UseAllFuc is true. If
                    // that entry is null, nothing is called for the item, not even CallFuc. The
                    // per-entry m_ClearFuc is not used here.
                    if (m_HandleClearfucDic.ContainsKey(ResType) && UseAllFuc)
                    {
                        if (m_HandleClearfucDic[ResType] != null)
                        {
                            m_HandleClearfucDic[ResType](item.Value.m_Handle);
                        }
                    }
                    else if (CallFuc != null)
                    {
                        CallFuc(item.Value);
                    }
                }
            }
        }

        public void ClearSaveObject()
        {
            foreach(var item in m_ResDic)
            {
                ResSaveData data = item.Value;
                CREATURE_RES_TYPE ResType = data.m_ResType;
                if (ResType == CREATURE_RES_TYPE.RES_UIEFFECT)
                {
                    // Stops each effect by its handle cast to int, and other types are only
                    // dropped from the store by the Clear that follows.
                    GameEffects.GameEffectMgr.Instance.StopEffect((int)item.Value.m_Handle);
                }
            }
            m_ResDic.Clear();
        }
        //缓存函数
        Dictionary<CREATURE_RES_TYPE, ResHandleDelegate> m_HandleClearfucDic = new Dictionary<CREATURE_RES_TYPE, ResHandleDelegate>();
        //内部缓存资源列表
        Dictionary<Int64, ResSaveData> m_ResDic = new Dictionary<Int64, ResSaveData>();
    }

}
