/*
 * Loads every action text asset from the "actions.ab" bundle and hands each to the
 * ActionGroupPool, recording completion in a static flag. Init must be called first to start the
 * load. The request class is an enumerator whose MoveNext keeps returning true until that flag is
 * set, so a coroutine yielding it waits for loading to end.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ActionSystem;

namespace Loaders
{
    public class ActionDataSourceLoaderRequest : IEnumerator
    {
        public delegate void ProgressCallback(int i, int max);
        public ProgressCallback onProgress = null;
        public ActionDataSourceLoaderRequest()
        {
        }
        public object Current
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Returns true while loading is pending, so a yielding coroutine resumes only after
        /// OnLoadFinish has run; Current is always null.
        /// </summary>
        public bool MoveNext()
        {
            return !ActionDataSourceLoader.IsLoadedFinish();
        }

        public void Reset()
        {

        }
    }
    public static class ActionDataSourceLoader
    {
        private static bool s_isLoadFinish = false;
        public static bool Init()
        {
            ActionDefine.Initialize();
            AssetLoader.LoadAssetList<TextAsset>(null, "actions.ab", true, OnLoadFinish);
            return true;
        }

        public static void OnLoadFinish(object[] args, TextAsset[] allactions, IAssetRef assetRef)
        {
            assetRef.unloadFlag = false;
            ActionGroupPool pool = UnityCommon.Singleton<ActionGroupPool>.Instance();
            for (int i = 0; i < allactions.Length; ++i)
            {
                TextAsset s_textAsset = allactions[i];
                pool.CreateActionDataSource(s_textAsset);
            }
            s_isLoadFinish = true;
        }
        public static bool IsLoadedFinish()
        {
            return s_isLoadFinish;
        }
    }
}
