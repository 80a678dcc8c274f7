/*
 * Static access point for shared configuration tables: the common config row, shader settings,
 * object paths, script options, item lookups, drop outfits and entity attribute descriptions. The
 * common config, shader and path tables are built lazily on first request and cached in static
 * fields, while the other four are created when the class is initialized. Drop outfit queries can
 * map an item id through itemlookup first and fall back to a fixed default row when no outfit
 * entry exists.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using ConfigData;
using FileUtility;
using GameLogic;

namespace Framework
{
    /// <summary>
    /// 一些通用配置
    /// </summary>
    public class CommonConfigModel
    {
        private static RawDataIntDictionary<commonconfig> _mConfigDict;
        private static commonconfig _mConfig;

        private static RawDataIntDictionary<entityscriptoptions> _mEntityscriptoptions = entityscriptoptions.CreateRawDataIntDictionary();                                      //创建代码显示配置表
        private static RawDataIntDictionary<dropobject_outfit_config> _mDropobject_outfit_config = dropobject_outfit_config.CreateRawDataIntDictionary();                       //创建代码显示配置表
        private static RawDataIntDictionary<itemlookup> _mItemlookup = itemlookup.CreateRawDataIntDictionary();                                                                  //创建代码显示配置表
        private static RawDataIntDictionary<entity_attr_desc> _mEntity_attr_desc = entity_attr_desc.CreateRawDataIntDictionary();                                             //创建代码显示配置表
        private static Dictionary<int, PathInfomation> _mPathInfomation;
        private static RawDataDictionary<string, shaderconfig> _mShaderConfigDict;

        /// <summary>
        /// Fallback keys into the drop outfit table, used when an item or money id has no row of
        /// its own.
        /// </summary>
        private const int DefaultDropItem = -256;
        private const int DefaultDropMoney = -255;

        public static commonconfig GetConfig(bool warning = true)
        {
            // _mConfig doubles as the loaded flag; if row 0 is missing and stays null, the table
            // is rebuilt on every call.
            if (null == _mConfig)
            {
                _mConfigDict = commonconfig.CreateRawDataIntDictionary();
                _mConfig = _mConfigDict.Get(0, warning);
            }
            return _mConfig;
        }

        public static RawDataIntDictionary<ConfigData.itemlookup> Itemlookup { get { return _mItemlookup; } }

        public static ConfigData.shaderconfig GetShader(string key, bool warning = true)
        {
            if (null == _mShaderConfigDict)
            {
                _mShaderConfigDict = shaderconfig.CreateRawDataDictionary();
            }
            return _mShaderConfigDict.Get(key, warning);
        }

        public static PathInfomation GetPath(int id)
        {
            if (null == _mPathInfomation)
            {
                // Loaded on the first call only; later calls reuse the cached dictionary.
                _mPathInfomation = PathInfomation.CreateFromFile(Common.GamePath.WritablePath, "config/setting/objpath.bytes");
            }
            PathInfomation temp = null;
            // TryGetValue leaves temp null for an unknown id, so callers receive null rather than
            // an exception.
            _mPathInfomation.TryGetValue(id,out temp);
            return temp;
        }

        /// <summary>
        /// 获取脚本配置表
        /// </summary>
        public static entityscriptoptions GetEntityscriptoptions(int id)
        {
            entityscriptoptions _mEntityconfig = _mEntityscriptoptions.Get(id, true) as entityscriptoptions;
            if (null == _mEntityconfig)
                return null;

            return _mEntityconfig;
        }

        /// <summary>
        /// 获取掉落物外显表
        /// </summary>
        public static dropobject_outfit_config GetDropOutfitConfig(int id, bool warning = true)
        {
            // Item ids are first translated through itemlookup: if item 1001's row has dropOutfit
            // 7, outfit row 7 is read; with no lookup row the id itself is used as the outfit id.
            itemlookup _itemLookup = _mItemlookup.Get(id, true) as itemlookup;
            if (null != _itemLookup)
            {
                id = _itemLookup.dropOutfit;
            }
            dropobject_outfit_config _dropOutfitConfig = _mDropobject_outfit_config.Get(id, warning) as dropobject_outfit_config;

            // A missing outfit row falls back to DefaultDropItem, which can still yield null if
            // that row is absent too.
            if (null == _dropOutfitConfig)
                return _mDropobject_outfit_config.Get(DefaultDropItem, warning) as dropobject_outfit_config;

            return _dropOutfitConfig;
        }

        /// <summary>
        /// 获取金币掉落物外显表
        /// </summary>
        public static dropobject_outfit_config GetDropMoneyOutfitConfig(int id)
        {
            // Money ids skip the itemlookup translation and index the outfit table directly,
            // falling back to DefaultDropMoney.
            dropobject_outfit_config _dropOutfitConfig = _mDropobject_outfit_config.Get(id, true) as dropobject_outfit_config;

            if (null == _dropOutfitConfig)
                return _mDropobject_outfit_config.Get(DefaultDropMoney, true) as dropobject_outfit_config;

            return _dropOutfitConfig;
        }

        public static itemlookup GetItemLookup(int id)
        {
            itemlookup temp = _mItemlookup.Get(id, true);
            return temp;
        }

        public static entity_attr_desc GetEntity_attr_desc(int id)
        {
            // Passes false as the warning flag, unlike the other getters here that fix it to true.
            return _mEntity_attr_desc.Get(id, false);
        }
    }
}
