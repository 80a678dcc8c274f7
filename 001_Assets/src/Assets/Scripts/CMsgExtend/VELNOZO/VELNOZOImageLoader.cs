/*
 * Image that can be given a bundle and asset, or just an asset name, in the inspector and loads it
 * in Start. SetTexture calls made before Start only store the names, so Start loads the latest
 * ones.
 */
using PoolSystem;
using UnityCommon;
using UnityEngine;

namespace VELNOZO
{
    public class VELNOZOImageLoader : VELNOZOImage
    {
        protected bool _hasStarted = false;
        public string assetBundleNameToLoad;
        public string assetNameToLoad;

        protected void Start()
        {
            _hasStarted = true;

            // A bundle name takes precedence. An asset name given alone is loaded as an icon name.
            if (!string.IsNullOrEmpty(assetBundleNameToLoad))
            {
                this.SetSprite(assetBundleNameToLoad, assetNameToLoad);
            }
            else if (!string.IsNullOrEmpty(assetNameToLoad))
            {
                this.SetIcon(assetNameToLoad);
            }
        }

        public override void SetTexture(string ab, string asset)
        {
            if (string.IsNullOrEmpty(ab))
            {
                IconImage.overrideSprite = null;
            }
            else
            {
                if (!_hasStarted)
                {
                    assetBundleNameToLoad = ab;
                    assetNameToLoad = asset;
                    return;
                }

                LoadSpriteAsset(ab, asset);
            }
        }
    } 
}
