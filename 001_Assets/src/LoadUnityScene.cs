using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class LoadUnityScene : MonoBehaviour
{
    public string abundleName;
    public string sceneName;

    bool ShowUI = false;

	// Use this for initialization
    void Start()
    {
        StartCoroutine(this.InitAssetBundleLoader());
    }

    // Update is called once per frame
    void Update()
    {

        return;
    }


    void OnGUI()
    {
        if (ShowUI)
        {
        }
    }

    protected IEnumerator InitAssetBundleLoader()
    {
        DontDestroyOnLoad(gameObject);

        Looper.CreateForTest();

        Common.GamePath.Init();
        string subPath = AssetBundleBuilder.Utility.GetPlatformName() + "/";
        string localPath = Common.GamePath.WritablePath;

#if UNITY_EDITOR
		UnityCommon.GameLogger.Init(Common.GamePath.LogPath + "log.txt", 1);
#else
        UnityCommon.GameLogger.Init(Common.GamePath.LogPath + "log.txt", 1);
#endif

        AssetBundleBuilder.AssetBundleWWWLoader.Initialize();
        AssetBundleBuilder.AssetBundleCacheManager.SetAssetBundleWritablePath(Common.GamePath.WritableAssetBundlePath);
        AssetBundleBuilder.AssetBundleCacheManager.SetAssetBundleStreamingPath(Common.GamePath.StreamingAssetsAssetBundleURL);

        var request = AssetBundleBuilder.AssetBundleCacheManager.Initialize();
        if (request != null)
        {
            yield return StartCoroutine(request);
        }

        ShowUI = true;
    }
}
