/*
 * Loads sprites into several UI Images at once. Each Image is tracked by its instance id together
 * with a load number from a shared counter, so only the latest request for each Image is applied.
 * A finished load arrives at OnAssetRefLoaded. If the Image is still tracked, it stores the new
 * ref under that id through the base holder and shows the sprite. If the Image is gone or no
 * longer tracked, it releases the ref held for that id.
 */
using PureMVC.Global;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Loaders
{
    public class AssetMultiSpriteRefLoader : AssetMultiRefHolder
    {
        protected struct LoadTarget { public Image image; public int loadID; }
        protected Dictionary<int, LoadTarget> m_loadingImage = new Dictionary<int, LoadTarget>();
        private int m_loadSessionID = 0;

        public void LoadSpriteAsset(Image image, string assetbundleName, string assetName, bool native = false, bool syncLoad = true, bool cache = true, bool reserved = true)
        {
            int iid = image.GetInstanceID();
            // Example: two loads on the same Image get loadIDs 1 and 2. When load 1 finishes, its
            // loadID no longer matches the entry, so its result is ignored.
            int loadID = ++m_loadSessionID;
            m_loadingImage[iid] = new LoadTarget() { image = image, loadID = loadID };
            AssetLoader.LoadAssetSprite(new object[] { iid, loadID, native }, assetbundleName, assetName, syncLoad, cache, OnAssetRefLoaded, reserved);
        }
        
        public void LoadIconAsset(Image image, string iconName, bool native = false, bool syncLoad = true, bool cache = true, bool reserved = true)
        {
            int iid = image.GetInstanceID();
            int loadID = ++m_loadSessionID;
            m_loadingImage[iid] = new LoadTarget() { image = image, loadID = loadID };
            AssetLoader.LoadAssetSpriteFromAtlas(new object[] { iid, loadID, native }, iconName, syncLoad, cache, OnAssetRefLoaded, true);
        }

        protected void OnAssetRefLoaded(object[] args, Sprite result, IAssetRef newAssetRef)
        {
            // Results that arrive after disposal or while Sleeping are dropped.
            if (m_isDestroyed || Sleeping)
                return;

            int iid = (int)args[0];
            int loadID = (int)args[1];
            bool nativeSize = (bool)args[2];

            LoadTarget lt;
            bool unloadFlag = false;
            if (m_loadingImage.TryGetValue(iid, out lt))
            {
                if (lt.loadID != loadID)
                    return;
                // The comparison uses Unity's null overload, so a destroyed Image counts as gone.
                unloadFlag = lt.image == null;
            }
            else
            {
                unloadFlag = true;
            }

            if (unloadFlag)
            {
                UnloadAssetRef(iid);
                return;
            }

            ReplaceAssetRef(iid, newAssetRef);

            OnSpriteLoaded(lt.image, result, nativeSize);
        }

        protected virtual void OnSpriteLoaded(Image image, Sprite sprite, bool nativeSize)
        {
            if (image.enabled == false)
                image.enabled = true;

            image.overrideSprite = sprite;

            if (image.gameObject.activeSelf == false)
                image.gameObject.SetActive(true);

            if (nativeSize)
                image.SetNativeSize();
        }
        

        public void UnloadAssetRef(Image image)
        {
            int iid = image.GetInstanceID();
            // The entry is removed first, so a load still in flight for this Image releases its
            // ref instead of displaying when it completes.
            m_loadingImage.Remove(iid);
            UnloadAssetRef(iid);
        }

        public override void OnDespawn()
        {
            Sleeping = true;
            base.OnDespawn();
        }
    }

}
