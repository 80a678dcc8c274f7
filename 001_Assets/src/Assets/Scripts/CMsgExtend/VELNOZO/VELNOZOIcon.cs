/*
 * Image that loads its sprite through the base sprite loader, either by item id through the item
 * model's icon name or by asset bundle and image name. When needAlphe0 is set, Awake sizes the
 * image and makes it fully transparent. OnSpriteLoaded then makes it opaque once a sprite arrives,
 * so nothing shows before loading.
 */
using UnityEngine;
using Loaders;
using UnityEngine.UI;
using AdvancedInspector;

namespace VELNOZO
{
    public class VELNOZOIcon : AssetRefSpriteLoaderMono
    {
        [Inspect]
        [Group("components")]
        public Image selfImage;

        [Inspect]
        [Group("components")]
        public bool needAlphe0 = true;   //初始是否alphe=0

        //test button
        [Inspect]
        [Group("test")]
        [Descriptor("SetIcon")]
        void SetIcon()
        {
            // Inspector test button that loads the icon for a hard-coded item id.
            SetIcon(150);
        }

        //-----------------以上是编辑器测试函数-----------------

        private bool _isRegistedCallBack;
        internal void Awake()
        {
            if (selfImage != null && needAlphe0)
            {
                // 使其原始尺寸和图片像素尺寸完全相同同。注：必须指定为完美像素大小。
                selfImage.SetNativeSize();
                var color = selfImage.color;
                selfImage.color = new Color(color.r,color.g,color.b,0);
            }
        }

        protected override void OnSpriteLoaded(Sprite sprite)
        {
            if (sprite != null && selfImage != null)
            {
                selfImage.overrideSprite = sprite;

                if (needAlphe0)
                {
                    var color = selfImage.color;
                    selfImage.color = new Color(color.r, color.g, color.b, 1);
                }
            }
        }

        public void SetIcon(int id)
        {
            string icon = GameState.ItemsModel.GetItemIconName(id);
            // A null icon name skips loading and keeps the current sprite.
            if (icon == null) return;

            LoadIconAsset(icon);
        }

        public void SetIcon(string assetbundleName, string imageName)
        {
            // Loading is skipped only when both names are null; if just one name is null, the call
            // still reaches the loader.
            if (assetbundleName == null && imageName == null) return;

            LoadSpriteAsset(assetbundleName, imageName);

        }
    }
}
