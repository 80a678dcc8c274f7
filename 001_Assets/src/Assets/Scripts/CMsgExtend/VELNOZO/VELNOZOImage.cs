/*
 * Image wrapper that loads a sprite by icon name or by bundle and asset. It applies the result as
 * overrideSprite, with optional native sizing, a pivot taken from the sprite, and a colour fade.
 * SetIcon disables the image while loading. SetSprite first asks the bundle cache about the bundle
 * and may start a download instead of loading.
 */
using AdvancedInspector;
using Loaders;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using AssetBundleBuilder;
using DG.Tweening;

namespace VELNOZO
{
    public class VELNOZOImage : AssetRefSpriteLoaderMono
    {
        [SerializeField] public Image IconImage;

        public bool IsSetNativeSize;

        public string IconName;

        public bool IsOverridePivot;

        public Color fadeColor = Color.white;

        public float fadeTime = 0;
        public bool waitForDownload;

        protected bool m_hasRectTransform;

        protected RectTransform m_thisRectTransform;

        /// <summary>
        /// Holds the current fade tween. It is killed before a new one starts so two fades never
        /// drive the colour at once.
        /// </summary>
        protected Tween m_colorTween;

        protected virtual void Awake()
        {
        }

        [NoToLua]
        protected override void OnSpriteLoaded(Sprite go)
        {
            if (go != null)
            {
                this.IconName = go.name;
                // A disabled image, as SetIcon leaves it, is simply re-enabled with no fade. Only
                // an image that is still enabled gets the black-to-fadeColor tween.
                if (!IconImage.enabled)
                {
                    IconImage.enabled = true;
                }
                else if (fadeTime > 0)
                {
                    IconImage.color = Color.black;

                    if (m_colorTween != null)
                    {
                        m_colorTween.Kill();
                    }

                    m_colorTween = IconImage.DOColor(fadeColor, fadeTime);
                }

                IconImage.overrideSprite = go as Sprite;
                if (IsSetNativeSize)
                {
                    // 使其原始尺寸和图片像素尺寸完全相同同。注：必须指定为完美像素大小。
                    IconImage.SetNativeSize();
                }

                if (IsOverridePivot)
                {
                    if (!m_hasRectTransform)
                    {
                        m_thisRectTransform = IconImage.GetComponent<RectTransform>();
                    }

                    // Converts the sprite's pivot in pixels to a normalized pivot. A pivot of
                    // (32,16) in a 64x64 rect gives (0.5,0.25).
                    m_thisRectTransform.pivot = new Vector2(go.pivot.x/go.rect.width, go.pivot.y/go.rect.height);
                }
            }
        }

        public void SetIcon(string icon)
        {
            // Skips reloading when the requested name matches the sprite already shown.
            if (IconImage.overrideSprite != null && string.Equals(icon, IconImage.overrideSprite.name))
            {
                return;
            }

            IconName = icon;

            // An empty name clears the sprite instead of loading, and the image stays enabled.
            if (string.IsNullOrEmpty(icon))
            {
                IconImage.overrideSprite = null;
            }
            else
            {
                // The image stays hidden during the load; OnSpriteLoaded enables it again.
                if (IconImage.enabled)
                {
                    IconImage.enabled = false;
                }

                LoadIconAsset(icon);
            }
        }

        /// <summary>
        /// Virtual so a subclass can defer the load. An empty bundle name clears the sprite.
        /// </summary>
        public virtual void SetTexture(string ab, string asset)
        {
            if (string.IsNullOrEmpty(ab))
            {
                IconImage.overrideSprite = null;
            }
            else
            {
                LoadSpriteAsset(ab, asset);
            }
        }

        public void SetSprite(string ab, string asset)
        {
            // Unless waitForDownload is set, a bundle that the cache lookup reports as existing
            // starts a download and returns without loading the sprite.
            if (!waitForDownload)
            {
                bool isExist;

                UpdateSystem.AssetBundleInfo abInfo;
                AssetBundleCacheManager.Instance.SearchAssetbundleURL(ab, out isExist, out abInfo);

                if (isExist)
                {
                    if (IconImage.enabled && fadeTime > 0)
                    {
                        IconImage.color = Color.black;

                        if (m_colorTween != null)
                        {
                            m_colorTween.Kill();
                        }

                        m_colorTween = IconImage.DOColor(fadeColor, -fadeTime);
                    }

                    UpdateSystem.WWWLoader.Instance.StartDownload(abInfo, 5, true);
                    return;
                }
                else
                {
                    // When the lookup does not report the bundle, a fading image is blackened and
                    // the sprite is then loaded below.
                    if (IconImage.enabled && fadeTime > 0)
                    {
                        IconImage.color = Color.black;
                    }
                }
            }

            if (string.IsNullOrEmpty(ab))
            {
                IconImage.overrideSprite = null;
            }
            else
            {
                LoadSpriteAsset(ab, asset);
            }
        }
    }
}
