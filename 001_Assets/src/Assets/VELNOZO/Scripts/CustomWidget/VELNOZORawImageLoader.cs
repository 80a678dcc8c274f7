/*
 * Downloads a texture in a coroutine and puts it into a RawImage, then can resize the image and
 * tween its color. A request made before Awake is only stored in the preload fields, and Awake
 * starts it. Requests made later start at once. The path type either adds a base URL to the file
 * name or uses the name as the full URL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Common;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    public class VELNOZORawImageLoader : MonoBehaviour
    {
        public RawImage rawImage;        

        public float loadFinishDuration;
        public Color loadFinishColor = Color.white;
        public PathType preloadPathType;
        public string preloadFilename;
        public bool loadFinishIsNativeSize;
        /// <summary>
        /// Until Awake sets this, LoadTexture only records the request, and a second early call
        /// replaces the first.
        /// </summary>
        protected bool _hasAwaken;
        void Awake()
        {
            _hasAwaken = true;
            if (!String.IsNullOrEmpty(preloadFilename))
            {
                LoadTexture_Impl(preloadPathType, preloadFilename);
            }
        }
        public void LoadTexture(PathType pathType, string filename)
        {
            //因为加载是异步的，saveload的加载机制外层会回收slot，awake会在加载之前发生，因此预先设置要加载的东西保证初始化顺序
            if (_hasAwaken == false)
            {
                preloadPathType = pathType;
                preloadFilename = filename;
                return;
            }

            LoadTexture_Impl(pathType, filename);
        }

        protected void LoadTexture_Impl(PathType pathType, string filename)
        {
            // A PathType value with no case here starts no load.
            switch (pathType)
            {
                case PathType.streamingAsset:
                    StartCoroutine(LoadTexture_Impl(Path.Combine(GamePath.StreamingAssetsURL, filename)));
                    break;
                case PathType.localFiles:
                    StartCoroutine(LoadTexture_Impl(Path.Combine(GamePath.WritableAssetURL, filename)));
                        
                    break;
                case PathType.absoluteURL:
                    StartCoroutine(LoadTexture_Impl(filename));
                    break;
            }
        }

        IEnumerator LoadTexture_Impl(string aburl)
        {
            using (WWW www = new WWW(aburl))
            {
                // Waits until the download finishes or fails. The using block disposes the WWW
                // only after its texture has been assigned.
                yield return www;
                if (string.IsNullOrEmpty(www.error))
                {
                    rawImage.texture = www.texture;
                    if (loadFinishIsNativeSize)
                    {
                        rawImage.SetNativeSize();
                    }

                    // A duration of zero or less skips the tween, and the image keeps its current
                    // color.
                    if (loadFinishDuration > 0f)
                    {
                        // Kills any earlier tween on this image so that two overlapping loads
                        // don't tween the color against each other.
                        rawImage.DOKill();
                        rawImage.DOColor(loadFinishColor, loadFinishDuration);
                    }
                }
                else
                {
                    // On failure the error is logged and the old texture stays.
                    Debug.LogError(www.error);
                }
            }
        }
    }
}
