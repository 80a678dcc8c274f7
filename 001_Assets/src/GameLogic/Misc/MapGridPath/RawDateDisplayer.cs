/*
 * A debug panel that AdvancedInspector draws for this MonoBehaviour. Its marked methods become
 * buttons, and its marked fields and properties are shown as values. In the pathfinding group,
 * srcPos and endPos are set in the inspector. One button logs whether MapHelper reports a 2D path
 * between them, and another orders the local player avatar to walk to endPos. The read-only
 * properties show the raw data object and a sprite-index listing, which is rebuilt from
 * SpriteConfig on each read.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using AdvancedInspector;
using LuaInterface;
using UnityEngine;
using System;

namespace GameLogic
{
    [AdvancedInspector(false)]
    public class RawDataDisplayer : MonoBehaviour
    {
        /// <summary>
        /// Only the x and z components of srcPos and endPos reach HasPath2D. The log line prints
        /// both vectors followed by True or False.
        /// </summary>
        [Inspect]
        [Descriptor(Name = "寻路")]
        [Group("寻路测试")]
        public void TestFindPath()
        {
            Vector3 new_srcPos = Common.PhysicsUtil.GetTerrainPosition(srcPos);
            Vector3 new_endPos = Common.PhysicsUtil.GetTerrainPosition(endPos);

            //寻路
            bool findState = Helpers.MapHelper.HasPath2D(srcPos.x, srcPos.z, endPos.x, endPos.z);
            Debug.LogFormat("{0} to {1} is {2}", srcPos, endPos, findState);
        }

        [Inspect]
        [Descriptor(Name = "移动玩家")]
        [Group("寻路测试")]
        public void TestMovePlayer()
        {
            // Without a player avatar the button does nothing, so pressing it before a player
            // exists is harmless.
            if (GameState.PlayerAvatarControl.HasPlayer)
            {
                // The walk target is the result of GetTerrainPosition for endPos, not the raw
                // inspector value.
                Vector3 new_endPos = Common.PhysicsUtil.GetTerrainPosition(endPos);
                GameState.PlayerAvatarControl.PlayerAvatar.CommandWalk(new_endPos, 1);
            }
        }
        //类型预览面板：begin
        public RawDataDisplayer()
        {
        }

        //原始数据字典（文件自定义类型，此处暂时设为object）
        [HideInInspector]
        
        public object mRawDataDict = null;

        //数据显示
        [NoToLua]
        [Inspect]
        [Descriptor(Name = "测试传送点Start")]
        [Group("传送点功能")]
        public string TestS;
        [NoToLua]
        [Inspect]
        [Descriptor(Name = "测试传送点End")]
        [Group("传送点功能")]
        public string TestE;

        [Inspect]
        [Descriptor(Name = "起点")]
        [Group("寻路测试")]
        public Vector3 srcPos;
        [Inspect]
        [Descriptor(Name = "终点")]
        [Group("寻路测试")]
        public Vector3 endPos;

        //显示原始数据字典(文件自定义类型，此处暂时设为object）
        [Inspect]
        [Descriptor(Name = "文件数据内容")]
        public object RawDataDict
        {
            get
            {
                return this.mRawDataDict;
            }
        }

        //显示图集（图集类型集合）
        [Inspect]
        [Descriptor(Name = "icon图集")]
        public List<string> SpriteData
        {
            get
            {
                // A fresh list is built on every read, so the inspector always reflects the
                // current sprite config.
                Common.TypeData.SpriteData obj = UnityCommon.Singleton<SpriteConfig>.Instance().GetSpriteData();
                List<string> lstResult = new List<string>();

                // When the config returns no data, the result is an empty list, not null.
                if (null != obj)
                {
                    foreach (var item in obj.SpriteIndex)
                    {
                        // Each index value is used as a position in Assetbundles. For example, an
                        // entry with key icon and value 3 produces "icon=" followed by
                        // Assetbundles[3].
                        lstResult.Add(String.Format("{0}={1}", item.Key, obj.Assetbundles[item.Value]));
                    }
                }

                return lstResult;
            }
        }

        [Inspect]
        [Descriptor(Name = "加载icon图集")]
        private void LoadSpriteConfig()
        {

        }

        private void Awake()
        {
        }
        //类型预览面板：end
    }
}
