/*
 * Installs data into the writable directory. Based on the stored and packaged engine version
 * numbers, it chooses a full reinstall, a partial reinstall or a cleanup of old asset bundles. It
 * then copies each bundle named in the install_bundles config from StreamingAssets and unzips the
 * .zip files. The coroutine waits for all unzip callbacks, counted by mUnZipCount, before
 * OnInstallFinish either moves the application to the loading state or shows an error box. Update
 * mirrors mockProgress into the progress image and text every frame.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine.UI;
using GameState;
using VELNOZO;
using Helpers;
using UpdateSystem;
using UnityCommon;
using PoolSystem;
using UnityEngine;
using DG.Tweening;

public class FirstInstallScript : MonoBehaviour
{
    public static int sWritablePathVersion;
    public static int sAppVersion;
    public GameObject installCanvas;
    public CanvasGroup canvasGroup;
    public Text progressTxt;
    public Image progressValue;
    GameCore.MsgDispatcher.EventHandler m_OnUnzipProgress;
    GameCore.MsgDispatcher.EventHandler m_OnUnzipCallback;
    string m_zip;
    int mUnZipCount = 0;
    float mockProgress = 0;
    string mInstallError = null;

    void Start()
    {
        mockProgress = 0;
        StartCoroutine(StartInstall());
    }

    IEnumerator StartInstall()
    {
        mockProgress = 0;
        string bundleliststring = AppDataModel.AppConfig_GetString("install_bundles", string.Empty);

        // An empty setting or a doubled comma yields empty entries, which the loop skips; for
        // example, "a.ab,,b.zip" gives three entries and the middle one is ignored.
        string[] bundlelist = bundleliststring.Split(',');
        string bundleURL = Common.GamePath.StreamingAssetsAssetBundleURL;

        string U3DVesionKey = "UnityEngine.version";


        int appU3DVersion = AppDataModel.AppConfig_GetInt(U3DVesionKey, 0);
        int localU3DVersion = AppDataModel.GetVersionJsonByKey(U3DVesionKey, 0);

        // A stored engine version of 0 counts as no previous install. That case, or a newer
        // packaged value, forces a full reinstall, which first resets sWritablePathVersion and
        // recreates the version JSON.
        if (localU3DVersion == 0 || appU3DVersion > localU3DVersion)
        {
            UnityCommon.GameLogger.LogInfo("UnityEngine 版本号更新了,等同于重新安装");
            sWritablePathVersion = 0;

            AppDataModel.CreateVersionJson();
            AppDataModel.SetVersionJsonByKey("INSTALL_FLAG", 1);

            yield return UnityCommon.SharedSingletonBehaviour<UpdateManager>.Instance.FullReInstall();
        }
        else if (sWritablePathVersion != 0 && sAppVersion > sWritablePathVersion)  ////如果是覆盖安装，且包内内容比可读写目录内容的版本号高的情况！
        {
            UnityCommon.GameLogger.LogInfo("如果是覆盖安装，且包内内容比可读写目录内容的版本号高的情况！");

            AppDataModel.SetVersionJsonByKey("INSTALL_FLAG", 1);
            yield return UnityCommon.SharedSingletonBehaviour<UpdateManager>.Instance.PartialReInstall(1, null);
        }
        else
        {
            // In every other case, the writable asset bundle directory is only cleaned up before
            // the bundles are copied again.
            UnityCommon.GameLogger.LogInfo("FileHelper.CleanupDirectory");
            yield return Common.FileHelper.CleanupDirectory(Common.GamePath.WritableAssetBundlePath, 8);

            AppDataModel.SetVersionJsonByKey("INSTALL_FLAG", 1);
        }

        AppDataModel.SetResourceVersion(AppDataModel.GetAppResourceVersion());
        // Stores at least 1, so after a package whose config lacks the key (read as 0), the next
        // launch reads 1 instead of 0 and skips the full reinstall.
        AppDataModel.SetVersionJsonByKey(U3DVesionKey, Mathf.Max(appU3DVersion, 1));

        sWritablePathVersion = AppDataModel.GetResourceVersion();

        UnityCommon.GameLogger.LogInfo("sWritablePathVersion-->" + sWritablePathVersion);
        UnityCommon.GameLogger.LogInfo("sAppVersion-->" + sAppVersion);

        UnityCommon.GameLogger.LogInfo("StreamingAssetsURL-->" + Common.GamePath.StreamingAssetsURL);
        UnityCommon.GameLogger.LogInfo("StreamingAssetsAssetBundleURL-->" + Common.GamePath.StreamingAssetsAssetBundleURL);

        for (int i = 0; i < bundlelist.Length; i++)
        {
            var bundlename = bundlelist[i];

            if(string.IsNullOrEmpty(bundlename))
            {
                continue;
            }

            GameCore.MsgDispatcher.SendMessage(GameCore.GlobalEventType.INSTALL_PROGRESS, bundlename, i, bundlelist.Length);

            string bundlepath = null;
            // Names starting with '/' are resolved against the StreamingAssets root with the slash
            // removed, so "/config.zip" becomes StreamingAssetsURL + "config.zip"; all other
            // names, including a lone "/", are resolved under the StreamingAssets asset bundle
            // URL.
            if (bundlename.Length > 1 && bundlename[0] == '/')
            {
                bundlepath = Common.GamePath.StreamingAssetsURL + bundlename.Substring(1);
            }
            else
            {
                bundlepath = Common.GamePath.StreamingAssetsAssetBundleURL + bundlename;
            }
            using (WWW www = new WWW(bundlepath))
            {
                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    // Zip archives are unpacked asynchronously into the writable root and counted
                    // until OnUnZip reports back; other files are written as they are under the
                    // writable asset bundle path with the same name.
                    if (bundlepath.EndsWith(".zip"))
                    {
                        mUnZipCount++;
                        ResourceHelper.Unzip(bundlename, www.bytes, Common.GamePath.WritablePath, null, OnUnZip);
                    }
                    else
                    {
                        string writepath = Path.Combine(Common.GamePath.WritableAssetBundlePath, bundlename);

                        Common.FileHelper.SaveBytes(writepath, www.bytes);
                    }
                }
                else
                {
                    // A failed request does not stop the loop; only the most recent error is kept
                    // and reported at the end.
                    Debug.LogErrorFormat("install_bundles {0} {1}", bundlepath, www.error);
                    mInstallError = bundlename + " " + www.error;
                }
            }

            // Skipped empty entries never reach this line, but the total still counts them; with
            // three entries and an empty middle one, progress goes from 1/3 straight to 3/3.
            mockProgress = (float)(i + 1) / bundlelist.Length;
        }

        yield return WaitUnZipFinish();

        UnityCommon.GameLogger.LogInfo("OnInstallFinish");
        OnInstallFinish(mInstallError);
    }

    /// <summary>
    /// Any nonzero code makes the whole install fail in OnInstallFinish, even if every later step
    /// succeeds.
    /// </summary>
    void OnUnZip(int code)
    {
        mUnZipCount--;
        if(code != 0)
        {
            Debug.LogError("unzip error");
            mInstallError = "unzip error " + code;
        }
    }

    /// <summary>
    /// Checks once per frame, at the end of the frame, until every started unzip has called
    /// OnUnZip.
    /// </summary>
    IEnumerator WaitUnZipFinish()
    {
        while (mUnZipCount > 0)
        {
            yield return Yielders.EndOfFrame;
        }
    }

    private void DoneRevert()
    {
    }

    delegate void UnzipCallbacks(object[] data);

    /// <summary>
    /// Convert.ToInt32 rounds to the nearest integer, so a progress of 2/3 shows as 67%.
    /// </summary>
    void Update()
    {
        progressValue.fillAmount = mockProgress;
        progressTxt.text = Convert.ToInt32(mockProgress * 100) + "%";
    }

    void LateUpdate()
    {

    }

    void FixedUpdate()
    {
    }

    void OnLevelLoaded(int level)
    {

    }

    void OnDestroy()
    {
        GameCore.MsgDispatcher.RemoveEventListener(GameCore.GlobalEventType.UNZIP_PROGRESS, m_OnUnzipProgress);
        GameCore.MsgDispatcher.RemoveEventListener(GameCore.GlobalEventType.UNZIP_COMPLETE, m_OnUnzipCallback);
    }

    /// <summary>
    /// On success, it fades the install canvas out over 0.5 seconds, destroys it after 0.6 seconds
    /// so the fade completes first, and switches to the loading state. On error, it only shows the
    /// error box and the application stays in this state.
    /// </summary>
    void OnInstallFinish(string errorcode)
    {
        if(errorcode == null)
        {
            AppDataModel.SetOpenAppCount(1);
            isInstanlFinish = true;

            AppDataModel.SetAPILevel();

            canvasGroup.DOFade(0, 0.5f);
            GameObject.Destroy(installCanvas, 0.6f);

            ApplicationStateController.ChangeState(ApplicationStateController.eApplicationState.eLoading);
        }
        else
        {
            VELNOZOManager.Instance.ShowErrorBox(string.Format("unable install {0}", errorcode), string.Empty, LogType.Error);
        }
    }

    bool isInstanlFinish = false;
 }
