/*
 * A component that loads one sprite at a time, either by bundle and asset name or from an atlas by
 * icon name. A session counter keeps only the latest request's result, and its ref is stored in
 * the inherited holder. Subclasses must override OnSpriteLoaded to use the sprite, because the
 * base version throws.
 */
using LuaInterface;
using Message;
using System;
using UnityEngine;
using UnityEngine.UI;
using PureMVC.Global;
using UnityCommon;

namespace Loaders
{
    public class AssetRefSpriteLoaderMono : AssetRefHolderMono
    {
        protected int m_loadSessionID = 0;

        /// <summary>
        /// Loads do not clear Sleeping, so after OnDespawn every result is dropped until OnRespawn
        /// is called.
        /// </summary>
        [NoToLua]
        public void LoadSpriteAsset(string assetbundleName, string assetName, bool syncLoad = true, bool cache = true, bool reserved = true)
        {
            AssetLoader.LoadAssetSprite(new object[] { ++m_loadSessionID }, assetbundleName, assetName, syncLoad, cache, OnAssetRefLoaded, reserved);
        }

        [NoToLua]
        public void LoadIconAsset(string assetName, bool syncLoad = true, bool cache = true, bool reserved = true)
        {
            AssetLoader.LoadAssetSpriteFromAtlas(new object[] { ++m_loadSessionID }, assetName, syncLoad, cache, OnAssetRefLoaded, true);
        }

        protected void OnAssetRefLoaded(object[] args, Sprite result, IAssetRef newAssetRef)
        {
            // A null holder means the component has been destroyed.
            if (m_assetRefHolder == null || m_assetRefHolder.Sleeping)
                return;
            
            int sid = (int)args[0];
            if (m_loadSessionID != sid)
                return;
            
            assetRef = newAssetRef;

            OnSpriteLoaded(result);
        }

        protected virtual void OnSpriteLoaded(Sprite sprite)
        {
            throw new NotSupportedException();
        }

        [NoToLua]
        public void OnDespawn()
        {
            Sleeping = true;
            assetRef = null;
        }

        [NoToLua]
        public void OnRespawn()
        {
            Sleeping = false;
        }
    }
}
