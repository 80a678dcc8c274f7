/*
 * Queues asset bundle downloads, one entry per file path, and runs at most m_downloadingMax of
 * them at a time. StartDownload creates or joins an entry and enables the component. Update then
 * calls StartNextLoading every half second by default; it sorts the waiting list by priority when
 * needed and starts entries. Each entry downloads either through BestHTTP straight to disk or
 * through WWW with a size check and a background file write, then reports to DoneLoading, which
 * drops it from the tables and runs all of its callbacks.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using Common;
using BestHTTP;
using WebHelper;
using VELNOZO;
using System.Text;
using UnityCommon;

namespace UpdateSystem
{
public class WWWLoader : SharedSingletonBehaviour<WWWLoader>
{
    public static class ePriority
    {
        /// <summary>
        /// Priority value callers can pass to StartDownload; the actual ordering is decided by
        /// PriorityData.Compare.
        /// </summary>
        public const sbyte RUNTIME_PRELOAD = 10;
    }

    /// <summary>
    /// One download per file path; several requesters share it through its callback list.
    /// </summary>
    public class WWWLoaderEntry : PriorityData
    {
        public AssetBundleInfo dlc_info = null;
        public List<WWWLoaderCallbackEntry> callbacks = new List<WWWLoaderCallbackEntry>();
        public bool checkcrc = true;
        private static int sLoadTick = 0;
        public WWWLoaderEntry(AssetBundleInfo input_dlc_info, String input_custom_id, bool input_checkcrc, SByte input_priority, Action<UnityEngine.WWW, String, String> input_callback)
        {
            this.dlc_info = input_dlc_info;
            this.checkcrc = input_checkcrc;
            this.priority = input_priority;
            // The counter is static, so each new entry of any file gets the next id: 1, 2, 3 and
            // so on.
            this.id = ++sLoadTick;
            WWWLoaderCallbackEntry entry = new WWWLoaderCallbackEntry();
            entry.callback = input_callback;
            entry.customID = input_custom_id;
            this.callbacks.Add(entry);
        }

        public void AddCallback(Action<UnityEngine.WWW, String, String> input_callback, String input_custom_id)
        {
            WWWLoaderCallbackEntry entry = new WWWLoaderCallbackEntry();
            entry.callback = input_callback;
            entry.customID = input_custom_id;
            this.callbacks.Add(entry);
        }

        /// <summary>
        /// Calls the callbacks in the order they were added, each with its own customID, then
        /// clears the list so none runs twice.
        /// </summary>
        internal void OnFinish(WWW www, String error)
        {
            for (Int32 i = 0; i < callbacks.Count; i++)
            {
                WWWLoaderCallbackEntry entry = callbacks[i];
                entry.callback(www, error, entry.customID);
            }
            callbacks.Clear();
        }

        internal void StartLoad()
        {
            string url = UpdateManager.Instance.MakeDownloadURL(this.dlc_info);
            // The download coroutine runs on the WWWLoader singleton, not on the entry.
            WWWLoader.Instance.StartCoroutine(WaitForWWW(url, dlc_info));
        }

        /// <summary>
        /// Returns null when the byte count matches the listed size, otherwise a message; for
        /// example, a listed size of 1000 with 998 bytes received gives "wrong filesize
        /// &lt;path&gt; 1000 != 998".
        /// </summary>
        private string CheckFileSize(byte[] downloadedData)
        {
            string ret = null;
            if (dlc_info.fileSize != downloadedData.Length)
            {
                ret = string.Format("wrong filesize {0} {1} != {2}", dlc_info.filePath, dlc_info.fileSize, downloadedData.Length);
            }
            return ret;
        }

        /// <summary>
        /// Each branch below ends in exactly one DoneLoading call, so the entry leaves the loading
        /// list and its callbacks run whether or not the download succeeds.
        /// </summary>
        private IEnumerator WaitForWWW(string url, AssetBundleInfo dlcInfo)
        {
            if (WWWLoader.Log)
            {
                VELNOZOManager.Instance.ShowToast("start download " + url, 3f);
                Debug.LogWarning("start download " + url);
            }
            string error = null;
            if (UpdateDefines.useBestHTTP)
            {
                string savePath = GamePath.WritableAssetBundlePath + this.dlc_info.filePath;
                BestHTTPDownloader dowloader = new BestHTTPDownloader();
                if (dowloader.Init(url, savePath))
                {
                    // Files over LargeFile (2097152 bytes) pass StreamSize (262144) as the first
                    // argument, and smaller files pass 0; both branches make the same SetFileCRC
                    // call.
                    if (dlc_info.fileSize > WWWLoader.LargeFile)
                    {
                        dowloader.SetFileCRC(dlc_info.fileSize);
                        dowloader.RequestDownload(WWWLoader.StreamSize, false);
                    }
                    else
                    {
                        dowloader.SetFileCRC(dlc_info.fileSize);
                        dowloader.RequestDownload(0, false);
                    }

                    HTTPRequest request = dowloader.CurrentRequest;
                    yield return request;

                    if (dowloader.StateCode != HTTPResponseStates.SUCCESS)
                    {
                        error = dowloader.LastError;
                    }
                    else
                    {
                        if (checkcrc == true)
                        {
                            // No bytes are passed here, only the saved path and the expected crc;
                            // any error it reports fails the download.
                            FileWriteThread.FileWriteRequest req = WWWLoader.s_fileWriteThread.WriteFile(savePath, null, dlcInfo.crc);
                            yield return req;
                            error = req.error;
                        }

                        // The local file version is recorded only when the transfer and any CRC
                        // step both succeeded.
                        if (String.IsNullOrEmpty(error))
                        {
                            UpdateManager.Instance.UpdateLocalFileVersion(dlc_info.filePath);
                        }
                    }
                    WWWLoader.Instance.DoneLoading(this, null, error);
                }
                else
                {
                    WWWLoader.Instance.DoneLoading(this, null, string.Format("Uri.TryCreate failed {0}", url));
                }
            }
            else
            {
                // The using block disposes the WWW after DoneLoading returns, so callbacks get it
                // while it is still valid and should not keep it.
                using (WWW www = new WWW(url))
                {
                    yield return www;
                    if (www.isDone && String.IsNullOrEmpty(www.error))
                    {
                        byte[] downloadedData = www.bytes;
                        // The size is checked first, so a short download is never written. The
                        // write thread then saves the bytes, with crc 0 when checkcrc is false.
                        error = CheckFileSize(downloadedData);
                        if (String.IsNullOrEmpty(error))
                        {
                            string savePath = GamePath.WritableAssetBundlePath + this.dlc_info.filePath;
                            FileHelper.CheckFileSavePath(savePath);
                            FileWriteThread.FileWriteRequest req = WWWLoader.s_fileWriteThread.WriteFile(savePath, downloadedData, checkcrc ? dlcInfo.crc : 0);
                            yield return req;
                            error = req.error;
                            if (String.IsNullOrEmpty(error))
                            {
                                UpdateManager.Instance.UpdateLocalFileVersion(dlc_info.filePath);
                                WWWLoader.Instance.DoneLoading(this, www, null);
                            }
                            else
                            {
                                WWWLoader.Instance.DoneLoading(this, null, error);
                            }
                        }
                        else
                        {
                            WWWLoader.Instance.DoneLoading(this, null, error);
                        }
                    }
                    else
                    {
                        error = www.error;
                        WWWLoader.Instance.DoneLoading(this, null, error);
                    }
                }
            }

            // Optional trace, switched on by the static Log flag.
            if (WWWLoader.Log)
            {
                if (error == null)
                {
                    VELNOZOManager.Instance.ShowToast("end download " + url, 3f);
                    Debug.LogWarning("end download " + url);
                }
                else
                {
                    VELNOZOManager.Instance.ShowToast("end download " + url + " error " + error, 3f);
                    Debug.LogWarning("end download " + url + " error " + error);
                }
            }
        }
    }

    /// <summary>
    /// One requester's callback and the customID that is passed back to it.
    /// </summary>
    public struct WWWLoaderCallbackEntry
    {
        public String customID;
        public Action<UnityEngine.WWW, String, String> callback;
    }

    /// <summary>
    /// Every tracked entry, waiting or loading, keyed by file path; this is what makes repeated
    /// requests for one file join a single download.
    /// </summary>
    [NonSerialized]
    public Dictionary<string, WWWLoaderEntry> mTotalLoadingWWWAssets = new Dictionary<string, WWWLoaderEntry>();
    /// <summary>
    /// Entries not yet started; StartNextLoading sorts them by priority when m_waitSortFlag is set.
    /// </summary>
    [NonSerialized]
    public List<WWWLoaderEntry> mWaitingWWWAssets = new List<WWWLoaderEntry>();
    /// <summary>
    /// Entries in flight, never more than m_downloadingMax after StartNextLoading.
    /// </summary>
    [NonSerialized]
    public List<WWWLoaderEntry> mLoadingWWWAssets = new List<WWWLoaderEntry>();

    private static WWWLogger m_wwwLogger;
    /// <summary>
    /// In bytes, LargeFile is 2 MiB and StreamSize is 256 KiB.
    /// </summary>
    public const Int64 LargeFile = 2097152;
    public const Int32 StreamSize = 262144;
    public Int32 m_downloadingMax = 4;
    public volatile Int32 m_downloadingCount = 0;
    /// <summary>
    /// Set when an entry is added or a priority changes, so the waiting list is sorted once before
    /// the next batch starts.
    /// </summary>
    private bool m_waitSortFlag = false;
    /// <summary>
    /// StartNextLoading runs at most once per this many seconds of Update time.
    /// </summary>
    public Single m_downloadTimeCheckInterval = 0.5f;
    private Single m_downloadTimePass = 0f;
    public const Single TIME_OUT = 10f;
    private Single timePassed = 0;
    private String m_logText = null;
    private GUIStyle m_blackBack;
    /// <summary>
    /// A single write thread is shared by all entries; it performs the file writes, with their crc
    /// argument, that the coroutines wait on.
    /// </summary>
    private static FileWriteThread s_fileWriteThread = new FileWriteThread();

    public static bool Log = false;

    /// <summary>
    /// Fire-and-forget form: OnDownloadFinish ignores the result.
    /// </summary>
    public void StartDownload(AssetBundleInfo local_info, SByte priority, bool checkcrc, String param1 = null)
    {
        this.StartDownload(local_info, priority, checkcrc, OnDownloadFinish, param1);
    }

    static void OnDownloadFinish(UnityEngine.WWW www, String arg0, String arg1)
    {

    }

    /// <summary>
    /// A second request for a file that is already tracked only adds its callback. The existing
    /// entry keeps its first checkcrc value, and a priority change marks the list for re-sorting.
    /// Setting enabled to true restarts Update, which schedules the work.
    /// </summary>
    public void StartDownload(AssetBundleInfo local_info, SByte priority, bool checkcrc, Action<UnityEngine.WWW, String, String> callbackHandler, String param1 = null)
    {
        WWWLoaderEntry entry = null;
        if (mTotalLoadingWWWAssets.TryGetValue(local_info.filePath, out entry))
        {
            entry.AddCallback(callbackHandler, param1);

            if (entry.CheckPriorityChange(priority))
            {
                m_waitSortFlag = true;
            }
        }
        else
        {
            entry = new WWWLoaderEntry(local_info, param1, checkcrc, priority, callbackHandler);

            mWaitingWWWAssets.Add(entry);
            mTotalLoadingWWWAssets.Add(local_info.filePath, entry);
            m_waitSortFlag = true;
        }
        enabled = true;
    }

    /// <summary>
    /// Yieldable handle for one bundle download: a coroutine waits on it until OnDownload marks it
    /// done. In BestHTTP mode assetbundle stays null even on success.
    /// </summary>
    public class WWWLoaderAssetbundleRequest : IEnumerator
    {
        public string error { get; private set; }

        public AssetBundle assetbundle { get; private set; }

        private bool isDone = false;

        public object Current
        {
            get { return null; }
        }

        /// <summary>
        /// Returning true keeps a yielding coroutine waiting one more frame.
        /// </summary>
        public bool MoveNext()
        {
            return !this.isDone;
        }

        public void Reset()
        {

        }

        public void OnDownload(UnityEngine.WWW www, String download_error, string key)
        {
            if (!String.IsNullOrEmpty(download_error))
            {
                this.error = download_error;
            }
            else
            {
                if (!UpdateDefines.useBestHTTP)
                {
                    this.assetbundle = www.assetBundle;
                }
                this.error = null;
            }
            this.isDone = true;
        }
    }

    public WWWLoaderAssetbundleRequest StartDownloadAssetbundle(AssetBundleInfo local_info, SByte priority, bool checkcrc)
    {
        WWWLoaderAssetbundleRequest req = new WWWLoaderAssetbundleRequest();
        StartDownload(local_info, priority, checkcrc, req.OnDownload, null);
        return req;
    }

    /// <summary>
    /// Fills free slots from the front of the waiting list. Example: with 1 loading, a maximum of 4
    /// and 5 waiting, the loop runs for i = 1, 2, 3, starting 3 entries and leaving 2 waiting; it
    /// stops early when the waiting list empties.
    /// </summary>
    void StartNextLoading()
    {
        var count = mWaitingWWWAssets.Count;
        if (count == 0)
            return;
        if (mLoadingWWWAssets.Count < m_downloadingMax)
        {
            if (m_waitSortFlag)
            {
                m_waitSortFlag = false;
                mWaitingWWWAssets.Sort(PriorityData.Compare);
            }
            var count2 = mLoadingWWWAssets.Count;
            for (int i = count2; i < m_downloadingMax; ++i)
            {
                WWWLoaderEntry job = mWaitingWWWAssets[0];
                mWaitingWWWAssets.RemoveAt(0);

                mLoadingWWWAssets.Add(job);

                job.StartLoad();

                if (mWaitingWWWAssets.Count == 0)
                    break;
            }
        }
    }

    /// <summary>
    /// The entry is removed from both tables before its callbacks run, so a callback that requests
    /// the same file again starts a new entry.
    /// </summary>
    public void DoneLoading(WWWLoaderEntry entry, WWW www, string error)
    {
        mLoadingWWWAssets.Remove(entry);
        mTotalLoadingWWWAssets.Remove(entry.dlc_info.filePath);
        entry.OnFinish(www, error);
    }

    /// <summary>
    /// Removes every registration that uses this delegate. The entry is dropped only if no
    /// callbacks remain and it is still waiting; an entry already loading keeps running and
    /// finishes with no one to notify.
    /// </summary>
    public void Cancel(AssetBundleInfo info, Action<UnityEngine.WWW, String, String> callback)
    {
        WWWLoaderEntry entry = null;
        if (mTotalLoadingWWWAssets.TryGetValue(info.filePath, out entry))
        {
            entry.callbacks.RemoveAll((WWWLoaderCallbackEntry item) => { return item.callback == callback; });
            if (entry.callbacks.Count == 0)
            {
                for (Int32 i = 0; i < mWaitingWWWAssets.Count; i++)
                {
                    if (mWaitingWWWAssets[i].dlc_info.filePath == info.filePath)
                    {
                        mWaitingWWWAssets.RemoveAt(i);
                        mTotalLoadingWWWAssets.Remove(info.filePath);
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Stopping the log group also clears the logger's list for the active backend.
    /// </summary>
    public void StartWWWLogGroup()
    {
        m_wwwLogger.enabled = true;
    }

    public void StopWWWLogGroup()
    {
        m_wwwLogger.enabled = false;
        m_wwwLogger.Clear();
    }

    /// <summary>
    /// Builds a solid-colour texture; Awake uses a 4x4 black one as the background of m_blackBack.
    /// </summary>
    private Texture2D MakeTex(int width, int height, Color col)
    {

        // Set the pixel values
        Color[] pix = new Color[width * height];
        for (int i = 0; i < pix.Length; i++)
        {
            pix[i] = col;
        }

        // Decide the pixel format, fallback to RGBA32 if RGBAFloat is unsupported
        TextureFormat format = SystemInfo.SupportsTextureFormat(TextureFormat.RGBAFloat)
            ? TextureFormat.RGBAFloat : TextureFormat.RGBA32;

        // Create a new texture with the correct pixel format
        Texture2D result = new Texture2D(width, height, format, false);
        result.hideFlags = HideFlags.DontSave;

        // Set the pixel values
        result.SetPixels(pix);
        result.Apply();

        return result;
    }

    /// <summary>
    /// base.Awake runs first, then the label style is built and the WWWLogger is added to this
    /// object and kept in a static field.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        m_blackBack = new GUIStyle();
        m_blackBack.normal.textColor = Color.white;
        m_blackBack.normal.background = MakeTex(4, 4, Color.black);

        m_wwwLogger = gameObject.AddComponent<WWWLogger>();
    }

    /// <summary>
    /// Turns itself off once nothing is tracked, and StartDownload turns it back on. Otherwise
    /// frame times accumulate until the interval passes, then the timer resets and StartNextLoading
    /// runs.
    /// </summary>
    void Update()
    {
        if (mTotalLoadingWWWAssets.Count == 0)
        {
            enabled = false;
            return;
        }

        m_downloadTimePass += Time.deltaTime;
        if (m_downloadTimePass < m_downloadTimeCheckInterval)
        {
            return;
        }
        m_downloadTimePass = 0f;

        StartNextLoading();
    }

    /// <summary>
    /// A "www" header followed by one tab-indented file path for each download in flight.
    /// </summary>
    public string GetVisibleLog()
    {
        System.Text.StringBuilder sb = new StringBuilder();

        sb.AppendLine("www");
        for (Int32 i = 0; i < this.mLoadingWWWAssets.Count; i++)
        {
            sb.Append("\t");
            sb.AppendLine(this.mLoadingWWWAssets[i].dlc_info.filePath);
        }
        return sb.ToString();
    }
}
}
