/*
 * Loads a skin image from disk or streaming assets into a RawImage, then fades the image from
 * black to loadFinishColor once the texture arrives. Awake or LoadImgFromLua joins GetRootPath,
 * which depends on the platform and elsewhere on type, with a relative path. LoadImg then resolves
 * that path through CheckExists and downloads it with WWW, so type must be set before a load
 * starts.
 */
using AdvancedInspector;
using Common;
using DG.Tweening;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    /// <summary>
    /// 用于加载本地的UISkin图片，可以做渐变效果
    /// </summary>
    public class CSGUIUISkinLoader : MonoBehaviour
    {
        public RawImage rawImage;

        [Descriptor(Name = "UnityEditor中路径")]
        public string imgPath_UnityEditor;
        [Descriptor(Name = "发布后路径")]
        public string imgPath_Package;
        [Descriptor(Name = "读取路径")]
        public UISkinPathType type;

        public Color loadFinishColor = Color.white;
        [Descriptor(Name = "渐变时间")]
        public float loadFinishDuration = 0.2f;

        private RuntimePlatform platform = Application.platform;

        private void Awake()
        {
            var p = GetImgPath();
            // An empty relative path for the current platform means no image is configured, so
            // nothing loads and the RawImage keeps its color.
            if (string.IsNullOrEmpty(p)) { return; }
            var usePath = Path.Combine(GetRootPath(), p);
            StartCoroutine(LoadImg(usePath));
        }

        public void SetType(int t)
        {
            // Parsing the number's text accepts any integer, so a value with no named
            // UISkinPathType member makes GetRootPath return an empty string.
            type = (UISkinPathType)System.Enum.Parse(typeof(UISkinPathType), t.ToString());
        }

        public string GetRootPath()
        {
            switch (platform)
            {
                case RuntimePlatform.WindowsEditor:
                    // In the Windows editor the root is the project's data folder as a file URL,
                    // whatever type says.
                    return string.Format("file://" + Application.dataPath);
                default:
                    switch (type)
                    {
                        case UISkinPathType.LocalFiles:
                            return Path.Combine(GamePath.WritableAssetURL, "skin");
                        case UISkinPathType.StreamingAsset:
                            return GamePath.StreamingAssetsAssetBundleURL;
                    }
                    break;
            }
            // Path.Combine with this empty root yields the relative path unchanged.
            return string.Empty;
        }

        public string GetImgPath()
        {
            switch (platform)
            {
                case RuntimePlatform.WindowsEditor:
                    return imgPath_UnityEditor;
                default:
                    break;
            }
            return imgPath_Package;
        }

        bool CheckExists(string path, out string truePath)
        {
            if (type == UISkinPathType.StreamingAsset)
            {//从非streaming asset路径直接加载如果找不到，会立即修改streaming asset路径。必须加file://前缀
                truePath = path;
                return true;
            }

            string path_without_prefix = path.Replace("file://", string.Empty);

            if (File.Exists(path_without_prefix))
            {
                truePath = "file://" + path_without_prefix;
                return true;
            }

            string path_png = path_without_prefix + ".png";

            if (File.Exists(path_png))
            {
                truePath = "file://" + path_png;
                return true;
            }

            string path_jpg = path_without_prefix + ".jpg";

            if (File.Exists(path_jpg))
            {
                truePath = "file://" + path_jpg;
                return true;
            }

            truePath = string.Empty;
            return false;
        }

        public IEnumerator LoadImg(string p)
        {
            // Black is the fade's starting color; if the file is missing or the download fails,
            // the image stays black.
            rawImage.color = Color.black;
            string usePath;
            if (!CheckExists(p, out usePath))
            {
                Debug.LogError(string.Format("UISkinLoader 找不到文件（包括png/jpg）：{0}", p));
                yield break;
            }
            using (WWW www = new WWW(usePath))
            {
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    rawImage.texture = www.texture;
                    // Killing earlier tweens on the image stops an unfinished fade from a previous
                    // load from running alongside the new one.
                    rawImage.DOKill();
                    rawImage.DOColor(loadFinishColor, loadFinishDuration);
                }
                else
                {
                    Debug.LogError(www.error);
                }
            }
        }

        /// <summary>
        /// 在导出lua代码到tolua中需要写一部分code：
        /// 在Class_RawImage中添加System.Reflection.MethodInfo.VELNOZO_VELNOZO.UISkinLoader.CSGUIUISkinLoaderWrap.LoadImgFromLua即可。
        /// </summary>
        /// <param name="unityEditorPath"></param>
        /// <param name="releasePath"></param>
        public void LoadImgFromLua(string unityEditorPath, string releasePath)
        {
            string p = string.Empty;
            switch (platform)
            {
                case RuntimePlatform.WindowsEditor:
                    p = Path.Combine(GetRootPath(), unityEditorPath);
                    break;
                default:
                    p = Path.Combine(GetRootPath(), releasePath);
                    break;
            }
            // Storing the paths changes what GetImgPath returns later; unlike Awake, an empty path
            // here is not skipped.
            imgPath_UnityEditor = unityEditorPath;
            imgPath_Package = releasePath;
            StartCoroutine(LoadImg(p));
        }
    }
}
