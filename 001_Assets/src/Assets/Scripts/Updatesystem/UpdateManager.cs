/*
 * Downloads and tracks asset bundle updates using three views of the bundles. One is the list
 * shipped inside the app (internal, read from StreamingAssets). Another is the latest server list
 * (external, saved under the writable path). The third is m_LocalVersion, the map of bundles
 * already downloaded. Initialize loads these in that order, and the external list falls back to a
 * copy of the internal one. A group download works in steps: GetTotalNeedUpdateFileSize compares
 * external entries against local records, SetDownloadGroup parks the result in m_currentDownload,
 * StartDownloadGroup hands each file to WWWLoader, and OnFinish stores the group version and
 * clears the entry. Group and pack sizes come from config through InitGroupList and then
 * InitPackInfo.
 */
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using BestHTTP;
using UnityCommon;
using UnityEngine;
using Newtonsoft.Json;
using VELNOZO;
using ConfigData;
using System.Text;

namespace UpdateSystem
{
    /// <summary>
    /// Singleton that owns all update state. m_currentDownload being non-null is the single busy
    /// flag shared by the download, stop and finish paths.
    /// </summary>
    public class UpdateManager : SharedSingletonBehaviour<UpdateManager>
    {
    
        /// <summary>
        /// Per-group version and byte size, keyed by group id.
        /// </summary>
        public class CDNINFO
        {
            /// <summary>
            /// Pairs a group's version with its size in bytes; the constructor only copies both
            /// arguments.
            /// </summary>
            public struct GroupInfo
            {      
                public int version;
                public long size;
                public GroupInfo(int _version,long _size)
                {
                    version = _version;
                    size = _size;
                }
            }
            /// <summary>
            /// Keyed by group id; starts empty and is filled by whoever receives CDN data.
            /// </summary>
            public Dictionary<int,GroupInfo> groupVersion = new Dictionary<int, GroupInfo>();
        }

        /// <summary>
        /// Aggregate for one pack, built by InitPackInfo from config rows. It is a struct, so any
        /// change must be written back into m_packInfo.
        /// </summary>
        public struct PackInfo
        {
            /// <summary>
            /// Sum in MB of the distinct groups in the pack, each counted once.
            /// </summary>
            public float size;
            public struct GroupInfo
            {
                public float size;
                public int fileCount;
            }
            /// <summary>
            /// Group id to that group's size in MB and its number of config rows within this pack.
            /// </summary>
            public Dictionary<int, GroupInfo> groupInfo;
            /// <summary>
            /// Number of config rows that belong to this pack, across all its groups.
            /// </summary>
            public int fileCount;
        }

        /// <summary>
        /// Set by SetDownloadGroup and cleared by OnFinish or DOStop; while it is non-null, no
        /// other group can be prepared.
        /// </summary>
        [NonSerialized]
        public DownloadEntry m_currentDownload;

        /// <summary>
        /// Caller's result callback for the current group, invoked once by OnFinish with (error,
        /// groupid, version) and then cleared.
        /// </summary>
        public Action<string, int, int> m_finishDownload;
 
        /// <summary>
        /// Passed to WWWLoader for every file so that downloads are CRC-checked.
        /// </summary>
        public static bool IsCheckCRC = true;

        public static int GCInteval = 32;

        public AssetBundleInfo m_BaseAB;
        // 要查询本地文件是否都有的时候才读写的文件
        private List<AssetBundleInfo> m_ServerAssetBundleListExternal = new List<AssetBundleInfo>();
        /// <summary>
        /// Path-keyed index over m_ServerAssetBundleListExternal; both are replaced together so
        /// they always describe the same entries.
        /// </summary>
        private Dictionary<string, AssetBundleInfo> m_ServerAssetBundleLookupExternal = new Dictionary<string, AssetBundleInfo>();
        // 应用内资源列表
        private List<AssetBundleInfo> m_ServerAssetBundleListInternal = new List<AssetBundleInfo>();
        /// <summary>
        /// Path-keyed index over the internal list. GetLocalFile uses it to treat group 0 bundles
        /// as already present in StreamingAssets.
        /// </summary>
        private Dictionary<string, AssetBundleInfo> m_ServerAssetBundleLookupInternal = new Dictionary<string, AssetBundleInfo>();

        // 已经下载成功的
        [NonSerialized]
        public Dictionary<string,FileAssetInfo> m_LocalVersion = new Dictionary<string, FileAssetInfo>();

        /// <summary>
        /// Base URL prefixed to every download URL; SetCDNBaseURL must set it before any URL is
        /// built.
        /// </summary>
        public string m_CDNURL = string.Empty;

        /// <summary>
        /// Bundle paths read from the comma-separated "reboot_bundles" config value. Queuing any of
        /// them for download sets mIsNeedReboot.
        /// </summary>
        private List<string> m_rebootAssetBundleList = new List<string>();

        /// <summary>
        /// Reset to false by Initialize and raised only by GetTotalNeedUpdateFileSize, so it
        /// reflects download lists built since startup.
        /// </summary>
        public bool mIsNeedReboot = false;

        //记录每个组的大小
        Dictionary<int, float> m_groupListSize = new Dictionary<int, float>();

        /// <summary>
        /// Pack id to PackInfo, filled by InitPackInfo using the sizes already stored in
        /// m_groupListSize.
        /// </summary>
        Dictionary<int, PackInfo> m_packInfo = new Dictionary<int, PackInfo>();

        // 绝对路径
        public string AbsoluteLocalABInfoFile 	{ get { return Common.GamePath.WritableAssetBundlePath + "localFileListVersion.bytes"; } }
        /// <summary>
        /// Server list cached in the writable folder; it overrides the app-bundled list once it
        /// exists.
        /// </summary>
        public string AbsoluteServerABInfoFileExternal  { get { return Common.GamePath.WritableAssetBundlePath + "assetbundleServerInfo.bytes"; } }
        /// <summary>
        /// App-bundled list under StreamingAssets, read through WWW because that location may not
        /// be a plain file path.
        /// </summary>
        public string AbsoluteServerABInfoFileInternal  { get { return Common.GamePath.StreamingAssetsAssetBundleURL + "assetbundleServerInfo.bytes"; } }

        // 是否正在忙碌
        public bool IsBusy {
            // This is true as soon as a group is prepared, even before StartDownloadGroup begins
            // the transfers.
            get { return m_currentDownload != null; }
        }
    #region 提供给外部的接口
        /// <summary>
        /// With non-null args, args is read as flattened key/value pairs and sent by POST; with
        /// null args, a GET is sent instead. The callback receives (error, null) on failure and
        /// (null, result) on success.
        /// </summary>
        public void DownloadCDNData(string serverUrl, string[] args, Action<string , string> callback)
        {
            if (args != null) {
                Dictionary<string, string> paramDict = new Dictionary<string, string>();
                // args must hold an even number of entries, or the final args[i+1] read goes out
                // of range. A repeated key makes Dictionary.Add throw.
                for ( int i = 0 ; i < args.Length ; i += 2 ) {
                   paramDict.Add(args[i], args[i+1]);
                }
                WWWRequest.Instance.HttpPostRequest(serverUrl, paramDict, (result, errorStr)=>{
                    if (!string.IsNullOrEmpty(errorStr)) {
                        callback (errorStr, null);
                        return ;
                    }
                    
                    callback (null, result);   
                });
            }
            else {
                WWWRequest.Instance.HttpGetRequest(serverUrl, (result, errorStr) => {
                    if(!string.IsNullOrEmpty(errorStr)) { 
                        callback (errorStr, null);
                        return ;
                    }

                    callback (null, result);
                });
            }
        }

        /// <summary>
        /// The manifest is parsed first and written to disk only after it parses. A corrupt
        /// download therefore never replaces the cached external file, and the callback receives
        /// the exception text with -1.
        /// </summary>
        private void OnDownloadFileListManifest(byte[] bytes, Action<string , int> callback)
        {
            try {
                using (MemoryStream stream = new MemoryStream(bytes)) {
                    Debug.Log("OnDownloadFileListManifest");
                    string header;
                    List<AssetBundleInfo> list;
                    Dictionary<string, AssetBundleInfo> lookup;
                    // topVersion is the highest bundle version in the manifest and is passed to
                    // the callback on success.
                    int topVersion = ReadAssetbundleInfoList(stream, out list, out lookup ,out header);
                    m_ServerAssetBundleListExternal = list;
                    m_ServerAssetBundleLookupExternal = lookup;
                    // Runs after the in-memory list is replaced, so the optional JSON dump written
                    // alongside reflects the new list.
                    WriteExternalAssetbundleInfoList(bytes);
                    callback (null , topVersion);          
                }
            }
            catch (Exception ex) {
                callback (ex.ToString() , -1);
            }
        }
        /// <summary>
        /// Fetches the manifest with BestHTTP or with Unity's WWW, depending on
        /// UpdateDefines.useBestHTTP. Either way, a transport error reaches the callback as (error,
        /// -1) and nothing is parsed.
        /// </summary>
        private IEnumerator _DownloadFileListManifest(string resUrl, Action<string , int> callback)
        {
            if (UpdateDefines.useBestHTTP) {
                var url = resUrl;
                Uri urlUri;
                // RelativeOrAbsolute accepts most strings; if even that fails, the callback gets
                // an error and no request is sent.
                if (Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out urlUri)) {
                    HTTPRequest www_list = new HTTPRequest(urlUri);
                    www_list.Send();
                    yield return www_list;

                    string error = UpdateDefines.OnBestHTTPReceived(www_list);
                    if (!string.IsNullOrEmpty(error)) {
                        callback (error , -1);
                        yield break;
                    }
            
                    OnDownloadFileListManifest(www_list.Response.Data , callback);
                }
                else {
                    callback (string.Format("Uri.TryCreate failed {0}" , url) , -1);
                }
            } ///www
            else {
                using (WWW www_list = new WWW(resUrl)) {
                    yield return www_list;
                
                    if (!string.IsNullOrEmpty(www_list.error)) {
                        callback (www_list.error , -1);
                        yield break;
                    }
                    OnDownloadFileListManifest(www_list.bytes ,callback);
                }
            }
        }
        /// <summary>
        /// Runs the fetch as a coroutine on this behaviour, so the callback fires on a later frame.
        /// </summary>
        public void DownloadFileListManifest(string resUrl, Action<string , int> callback)
        {
            StartCoroutine(_DownloadFileListManifest(resUrl, callback));
        }
        /// <summary>
        /// The internal list must be loaded before the external one, because a missing or corrupt
        /// external file is rebuilt from the internal entries.
        /// </summary>
        public IEnumerator Initialize()
        {
            // Start Check Server Resource
            yield return ReadResourceInfoListInternal(false);
            yield return ReadResourceInfoListExternal();
            
            // LoadLocalVersionFile returns false only for an unreadable file. In that case the
            // partly read map is discarded and an empty file is written in its place. A missing
            // file yields an empty map and no file.
            if (!LoadLocalVersionFile(AbsoluteLocalABInfoFile,out m_LocalVersion)) {
                CreateLocalVersionFile();
            }

            string bundleliststring = AppDataModel.AppConfig_GetString ("reboot_bundles", string.Empty);
            // An empty config value splits into a single empty entry, so the list is never null.
            m_rebootAssetBundleList = new List<string>(bundleliststring.Split(','));

            mIsNeedReboot = false;
        }
        /// <summary>
        /// Reads the app-bundled list into the internal fields, replacing their previous contents.
        /// With copyToExternal, it also persists the raw bytes as the external file. Any failure
        /// shows an error box and then throws, which aborts the calling coroutine.
        /// </summary>
        IEnumerator ReadResourceInfoListInternal(bool copyToExternal)
        {           
            string url = AbsoluteServerABInfoFileInternal;

            using (WWW www = new WWW(url)) {
                yield return www;

                string hasError = null;
                if (string.IsNullOrEmpty(www.error)) {
                    m_ServerAssetBundleListInternal.Clear();
                    m_ServerAssetBundleLookupInternal.Clear();

                    var stream = new MemoryStream(www.bytes);
                    try {
                        Debug.Log("ReadResourceInfoListInternal");
                        string header;
                        // The out arguments are assigned directly to the fields, so a parse that
                        // fails partway can leave them holding a partial list.
                        int topVersion = ReadAssetbundleInfoList(stream, out m_ServerAssetBundleListInternal, out m_ServerAssetBundleLookupInternal,out header);
                        
                        if (copyToExternal) {
                            WriteExternalAssetbundleInfoList(www.bytes);
                        }

                        if (copyToExternal) {
                            WriteExternalAssetbundleInfoList(www.bytes);
                        }
                    }
                    catch (Exception ex) {
                        hasError = ex.Message;
                        VELNOZO.VELNOZOManager.Instance.ShowErrorBox(ex.Message,ex.StackTrace, LogType.Exception);
                    }
                    finally {
                        stream.Close();
                    }
                } else {
                    hasError = www.error;
                    VELNOZO.VELNOZOManager.Instance.ShowErrorBox(hasError,string.Empty, LogType.Error);
                }

                // The throw happens inside the using block, so the WWW object is still disposed
                // first.
                if (!string.IsNullOrEmpty(hasError)) {
                    throw new Exception("ReadResourceInfoListInternal error->" + hasError);
                }
            }
        }
        /// <summary>
        /// The external list and lookup are rebuilt to hold the same entry objects as the internal
        /// list, and INSTALL_FLAG is stored as 1.
        /// </summary>
        void MemoryCopy_ServerAssetBundleListExternal_from_Internal()
        {
            m_ServerAssetBundleListExternal = new List<AssetBundleInfo>();
            m_ServerAssetBundleLookupExternal = new Dictionary<string, AssetBundleInfo>();
            for (int i = 0; i < m_ServerAssetBundleListInternal.Count; ++i) {
                var info = m_ServerAssetBundleListInternal[i];
                m_ServerAssetBundleListExternal.Add (info);
                m_ServerAssetBundleLookupExternal.Add (info.filePath, info);
            }
            AppDataModel.SetVersionJsonByKey("INSTALL_FLAG",1);
        }
        /// <summary>
        /// If no external file exists, the internal list is used. If the file exists but fails to
        /// parse, the internal list is used and the file is deleted, so the next start does not hit
        /// the same corrupt data again.
        /// </summary>
        public IEnumerator ReadResourceInfoListExternal()
        {
            string resListPath = AbsoluteServerABInfoFileExternal;
            if (!File.Exists(resListPath)) {
                MemoryCopy_ServerAssetBundleListExternal_from_Internal();
                yield return null;
            }
            else {
                bool IsError = false;
                using (FileStream stream = new FileStream(resListPath, FileMode.Open)) {
                    try {
                        Debug.Log("ReadResourceInfoListExternal");
                        string header;
                        // ReadAssetbundleInfoList closes the underlying stream itself; the
                        // surrounding using then disposes an already closed stream.
                        int topVersion = ReadAssetbundleInfoList(stream, out
                            m_ServerAssetBundleListExternal, out
                            m_ServerAssetBundleLookupExternal ,out
                            header);
                    }
                    catch (Exception ex) {
                        IsError = true;
                        Debug.LogException(ex);
                    }
                }

                if (IsError) {
                    Debug.LogErrorFormat("ReadResourceInfoListExternal Failed try to load from Internal");
                    MemoryCopy_ServerAssetBundleListExternal_from_Internal();
                    // The delete runs after the using block has closed the FileStream.
                    File.Delete(resListPath);
                    yield return null;
                }
            }

            // Optional debug dump of whichever list ended up loaded, written next to the external
            // file path.
            if (UpdateDefines.IsSaveAsJson) {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(m_ServerAssetBundleListExternal);
                File.WriteAllText(resListPath + ".ReadResourceInfoListExternal.json", json);
            }
        }

        // 只和Internal里面的进行更新，因为Internal里面的那个就是外部发包的时候带的那份
        public long GetTotalNeedUpdateFileSize(int groupid, int local_version, bool checkFileExists, out int lastest_version, out List<AssetBundleInfo> tempDownloadList)
        {
            // The sum is in bytes, using info.fileSize of each queued entry.
            long sum = 0;
            tempDownloadList = new List<AssetBundleInfo>();
            // The comparison runs against the external list. local_version is the version already
            // recorded for this group.
            var needList =  m_ServerAssetBundleListExternal;
            string search = AssetBundleBuilder.AssetBundleCacheManager.WritableFilePath;
            lastest_version = local_version;
            eFileLocation temp_location;
            System.Text.StringBuilder sb = null;
            if (UpdateDefines.UpdateLog) {
                sb = new System.Text.StringBuilder();
            }
            // Because of the early breaks, results are complete only when entries are ordered by
            // ascending group. The loop also stops at the first entry of the group whose version
            // is below local_version.
            for (int i = 0; i < needList.Count; ++i) {
                AssetBundleInfo info = needList[i];
                if (info.group > groupid) {
                    break;
                }
                if (info.group == groupid) {
                    if (local_version > info.version) {
                        break;
                    }
                    // For example, with local_version 5 and group entries at versions 7 and 6,
                    // lastest_version becomes 7.
                    if (info.version > lastest_version) {
                        lastest_version = info.version;
                    }
                    FileAssetInfo local_info;
                    // A file is skipped when a local record has at least the server version and
                    // either lives in the writable folder (and, with checkFileExists, is really on
                    // disk) or is a group 0 bundle served from StreamingAssets. Every other case
                    // falls through and is queued.
                    if (GetLocalFile(info.filePath, out local_info, out temp_location)) {
                        if (local_info.version >= info.version) {
                            if (temp_location == eFileLocation.eWritablePath) {
                                if (checkFileExists && !File.Exists(Path.Combine(search, info.filePath))) {
                                    if (UpdateDefines.UpdateLog) {
                                        sb.Append(string.Format("本地不存在{0}", info.filePath));
                                    }
                                }
                                else {
                                    if (UpdateDefines.UpdateLog) {
                                        sb.Append(string.Format("本地存在{0}", info.filePath));
                                    }
                                    continue;
                                }
                            }
                            else {
                                if (UpdateDefines.UpdateLog) {
                                    sb.Append(string.Format("來自apk内部{0}", info.filePath));
                                }
                                continue;
                            }
                        }
                        if (UpdateDefines.UpdateLog)
                        {
                            sb.Append(string.Format("GetLocalFile后找不到{0}", info.filePath));
                        }
                    }
                    // Queued entries add their byte size. For example, two files of 1048576 and
                    // 524288 bytes give a sum of 1572864.
                    sum += info.fileSize;
                    if(m_rebootAssetBundleList.Contains(info.filePath))
                    {
                        mIsNeedReboot = true;
                    }
                    tempDownloadList.Add(info);
                    if (UpdateDefines.UpdateLog) {
                        sb.Append(string.Format("加入下載列表{0}", info.filePath));
                    }
                }
            }
            if (UpdateDefines.UpdateLog) {
                Debug.Log(string.Format("熱更新m_ServerAssetBundleLookupInternal:{0}",m_ServerAssetBundleLookupInternal.Count));
                Debug.Log(string.Format("熱更新needlist:{0}",needList.Count));
                Debug.Log(string.Format("熱更新tempDownloadList:{0}",tempDownloadList.Count));
                Debug.Log(string.Format("需要下載的總大小：{0}",sum));
                Debug.Log(sb.ToString());
            }
            return sum;
        }

        /// <summary>
        /// Builds base/version/path. For a bundle at version 12 with path ui/main.ab, the result is
        /// m_CDNURL followed by /12/ui/main.ab.
        /// </summary>
        public string MakeDownloadURL(AssetBundleInfo info)
        {
            // CDN/[版本/0110/assetbundlename.assetbundle]
            string format = "{0}/{1}/{2}";
            return string.Format(format, m_CDNURL, info.version, info.filePath);
        }

        // 返回需要下载
        public float SetDownloadGroup(int groupid,bool checkFileExists,Action<float, string, float> progress, Action<string, int, int> result)
        {
            // 如果正在忙碌则返回
            if (m_currentDownload != null) {
                // Returns -1 when another group is already prepared or downloading, and 0 when
                // nothing needs downloading. Otherwise it returns the size in MB and leaves a
                // DownloadEntry waiting for StartDownloadGroup.
                return -1f;
            }

            // 根据本地变动，过滤出本次需要下载的列表
            var version = AppDataModel.GetVersionJsonByKey(string.Format("g{0}", groupid), 0);
            List<AssetBundleInfo> tempDownloadList = null;
            int lastestSvn;
            float sum = GetTotalNeedUpdateFileSize(groupid, version, checkFileExists, out lastestSvn, out tempDownloadList);
            int needDownloadCnt = tempDownloadList.Count;
            if (UpdateDefines.UpdateLog) {
                UpdateDefines.WriteUpdateLog(string.Format("SetDownloadGroup id={0} version={1}", groupid, version));
            }
            if (needDownloadCnt <= 0) {
                return 0f;
            }

            if (UpdateDefines.UpdateLog) {
                UpdateDefines.WriteUpdateLog(string.Format("SetDownloadGroup download count {0}", needDownloadCnt));
                for (int i = 0; i < needDownloadCnt; i++) {
                    AssetBundleInfo temp = tempDownloadList[i];
                    UpdateDefines.WriteUpdateLog(string.Format("SetDownloadGroup download file={0} version={1} svn={2} groupid={3}", temp.filePath, temp.version, temp.svn, temp.group));
                }
            }

            m_finishDownload = result;
            // The entry's completion path leads to OnFinish, which saves lastestSvn as the group
            // version on success.
            m_currentDownload = new DownloadEntry()
            {
                m_groupid = groupid,
                m_progressCallBack = progress,
                m_LoadAllfileOk = SharedSingletonBehaviour<UpdateManager>.Instance.OnFinish,
                m_tempDownloadList = tempDownloadList,
                m_groupLatestSvnVersion = lastestSvn, 
            };
            // Bytes to MB. For example, 3145728 bytes gives 3.0.
            return sum / (1024.0f * 1024.0f);
        }

        // 如果正在下载别的组才会返回FALSE
        public bool StartDownloadGroup(int maxDownloadCount)
        {
            // Returns false when no group has been prepared or when the prepared one is already
            // running, so calling this twice starts nothing new.
            if (m_currentDownload == null || m_currentDownload.IsDownloading) {
                return false;
            }

            UpdateDefines.StartWWWLogGroup(m_currentDownload.m_groupid);

            m_currentDownload.IsDownloading = true;

            string url = string.Empty;
            // The loader's m_downloadingMax is set from maxDownloadCount before any file is
            // queued.
            SharedSingletonBehaviour<WWWLoader>.Instance.m_downloadingMax = maxDownloadCount;
            var needDownloadList = m_currentDownload.m_tempDownloadList;
            int needDownloadCount = needDownloadList.Count;
            for (int i = 0; i < needDownloadCount; ++i) {
                AssetBundleInfo info = needDownloadList[i];
                url = MakeDownloadURL(info);
                // Each file is queued with its index as a string tag, and every completion reports
                // back to the shared DownloadEntry.
                SharedSingletonBehaviour<WWWLoader>.Instance.StartDownload(info, 0x5, IsCheckCRC, m_currentDownload.OnDownloadFinish, i.ToString());
            }
            return true;
        }

        // 返回需要下载的大小(MB)
        public float DownloadGroup(int groupid, bool checkFileExists, int maxDownloadCount, Action<float, string, float> progress, Action<string, int, int> result)
        {
            // When SetDownloadGroup returns 0 (nothing to do) or -1 (busy), the StartDownloadGroup
            // call that follows starts nothing, and that same value is returned.
            float sizeInMB = SetDownloadGroup(groupid, checkFileExists, progress, result);
    
            StartDownloadGroup(maxDownloadCount);
            return sizeInMB;
        }

        /// <summary>
        /// Reports the reboot flag raised while building download lists; appSvnVersion does not
        /// affect the result.
        /// </summary>
        public bool CheckVersionDownloadBaseLua(int appSvnVersion)
        {
            return mIsNeedReboot;
        }

        public void WriteExternalAssetbundleInfoList(byte[] bytes)
        {
            string filePath = AbsoluteServerABInfoFileExternal;
            WriteAssetbundleInfoListBytes(filePath, bytes, true);
        }

        /// <summary>
        /// Writes the manifest bytes unchanged, truncating any existing file. The optional JSON
        /// dump uses the singleton's current in-memory list, so the list should be updated before
        /// this is called.
        /// </summary>
        static private void WriteAssetbundleInfoListBytes(string path, byte[] bytes, bool isExternal)
        {
            using (BinaryWriter bin = new BinaryWriter(new FileStream(path, FileMode.Create))) {
                bin.Write(bytes);
            }

            if (UpdateDefines.IsSaveAsJson) {
                if (isExternal) {
                    string json = Newtonsoft.Json.JsonConvert.SerializeObject(SharedSingletonBehaviour<UpdateManager>.Instance.m_ServerAssetBundleListExternal);
                    File.WriteAllText(path + ".External.WriteAssetbundleInfoListBytes.json", json);
                }
                else {
                    string json = Newtonsoft.Json.JsonConvert.SerializeObject(SharedSingletonBehaviour<UpdateManager>.Instance.m_ServerAssetBundleListInternal);
                    File.WriteAllText(path + ".Internal.WriteAssetbundleInfoListBytes.json", json);
                }
            }
        }

        /// <summary>
        /// Layout: header string, Int32 count, then for each entry the path string followed by
        /// version, crc, fileSize, group and svn, then a trailer string. ReadAssetbundleInfoList
        /// reads these back as Int32, Int64, Int64, Int32 and Int32, so field types and order must
        /// stay matched.
        /// </summary>
        public static void SaveAssetbundleInfoList(string path, string header, List<AssetBundleInfo> list)
        {        
            using (BinaryWriter bin = new BinaryWriter(new FileStream(path, FileMode.Create))) {
                int headerLen = header.Length;
                bin.Write(header);                
                bin.Write(list.Count);
                foreach (AssetBundleInfo info in list) {
                    bin.Write(info.filePath);
                    bin.Write(info.version);
                    bin.Write(info.crc);
                    bin.Write(info.fileSize);
                    bin.Write(info.group);
                    bin.Write(info.svn);
                }
                // The reader consumes this trailer string without checking it.
                bin.Write("\r\n" + "FILEEND");
            }

            if (UpdateDefines.IsSaveAsJson) {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(list);
                File.WriteAllText(path + ".SaveAssetbundleInfoList.json", json);
            }
        }
   
        // 读取assetbundleServerInfo.bytes，顺便剔除无用数据
        public static int ReadAssetbundleInfoList(Stream stream, out List<AssetBundleInfo> list, out Dictionary<string, AssetBundleInfo> lookup , out string header)
        {
            BinaryReader bin = new BinaryReader(stream);
            header = bin.ReadString();
            int cnt = bin.ReadInt32();
            if (UpdateDefines.UpdateLog) {
                Debug.Log("ReadAssetbundleInfoList count:" + cnt);
            }
            if (cnt < 0) {
                throw new InvalidDataException("ReadAssetbundleInfoList invalid count " + cnt);
            }
            // 每条记录至少 29 字节（路径长度前缀 + 5 个数值字段）
            int capacity = stream.CanSeek ? (int)Math.Min((long)cnt, Math.Max(0L, stream.Length - stream.Position) / 29) : 0;
            list = new List<AssetBundleInfo>(capacity);
            lookup = new Dictionary<string, AssetBundleInfo>(capacity);
            int topVersion = 0;
            for (int i = 0; i < cnt; ++i) {
                AssetBundleInfo info = new AssetBundleInfo();
                info.filePath = bin.ReadString();
                // Rooted paths and paths containing ".." segments are rejected, so an entry cannot
                // point outside the bundle folder.
                if (!IsBundleRelativePath(info.filePath)) {
                    throw new InvalidDataException("ReadAssetbundleInfoList invalid file path " + info.filePath);
                }
                info.version = bin.ReadInt32();
                info.crc = bin.ReadInt64();
                info.fileSize = bin.ReadInt64();
                info.group = bin.ReadInt32();
                info.svn = bin.ReadInt32();
                if (info.version > topVersion) {
                    topVersion = info.version;
                }
                list.Add(info);
                lookup.Add(info.filePath, info);
            }
            bin.ReadString();
            bin.Close();
            Debug.LogFormat("ReadAssetbundleInfoList top version {0}\r\n{1}", topVersion, header);
            return topVersion;
        }

        /// <summary>
        /// Checks segments split on both / and \. For example, a/b passes, while a/../b and ..\x
        /// fail.
        /// </summary>
        private static bool IsBundleRelativePath(string path)
        {
            if (path == null || Path.IsPathRooted(path)) {
                return false;
            }
            foreach (string segment in path.Split('/', '\\')) {
                if (segment == "..") {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Records the server's version and group for a file that has just been downloaded, then
        /// rewrites the whole local version file. A filename missing from the external list is only
        /// logged.
        /// </summary>
        public void UpdateLocalFileVersion(string filename)
        {
            AssetBundleInfo info;
            if (m_ServerAssetBundleLookupExternal.TryGetValue(filename,out info)) {
                m_LocalVersion[filename] = new FileAssetInfo{ version = info.version, group = info.group };
                if (UpdateDefines.UpdateLog) {
                    string log = string.Format("update local file version {0} = {1} loc = {2} group = {3}", info.filePath, info.version, eFileLocation.eWritablePath, info.group);
                    UpdateDefines.WriteUpdateLog(log);
                }
                SaveLocalVersionFile();

                // The call into AssetBundleCacheManager comes after the record is saved, so the
                // new file's version is already on disk at that point.
                AssetBundleBuilder.AssetBundleCacheManager.Instance.SetAssetbundleSearchPath(filename);
            }
            else {
                Debug.LogErrorFormat("UpdateLocalFileVersion {0} not found in m_ServerAssetBundleLookup", filename);
            }
        }
   
        public void SaveLocalVersionFile()
        {
            SaveLocalVersionFile(AbsoluteLocalABInfoFile,m_LocalVersion);
        }
        
        /// <summary>
        /// Layout: Int32 count, then for each entry the key string followed by FileAssetInfo.Write.
        /// The file is truncated and fully rewritten on every call.
        /// </summary>
        public static void SaveLocalVersionFile(string rootPath, Dictionary<string,FileAssetInfo> input)
        {
            string filePath = rootPath;
            using (BinaryWriter bw = new BinaryWriter(new FileStream(filePath, FileMode.Create))) {
                bw.Write(input.Count);
                foreach (var item in input) {
                    bw.Write(item.Key);
                    FileAssetInfo.Write(item.Value, bw);
                }
            }
            if (UpdateDefines.IsSaveAsJson) {
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(input);
                File.WriteAllText(filePath + ".SaveLocalVersionFile.json", json);
            }
        }
        /// <summary>
        /// A missing file returns true with an empty map. A read error returns false, and the map
        /// keeps whatever entries were read before the error.
        /// </summary>
        public static bool LoadLocalVersionFile(string rootPath, out Dictionary<string,FileAssetInfo> input)
        {
            string filePath = rootPath;
            bool isOk = true;
            input = new Dictionary<string, FileAssetInfo>();
            if (File.Exists(filePath)) {
                using (BinaryReader br = new BinaryReader(new FileStream(filePath, FileMode.Open))) {
                    try {
                        int cnt = br.ReadInt32();
                        for (int i = 0; i < cnt; ++i) {
                            string key = br.ReadString();
                            input.Add(key, FileAssetInfo.Read(br));
                        }
                    }
                    catch (Exception e) {
                        isOk = false;
                        Debug.LogException(e);
                    }
                }
                if (UpdateDefines.IsSaveAsJson) {
                    string json = Newtonsoft.Json.JsonConvert.SerializeObject(input, Newtonsoft.Json.Formatting.Indented);
                    File.WriteAllText(filePath + ".LoadLocalVersionFile.json", json);
                }
                return isOk;
            }
            return true;
        }
        /// <summary>
        /// Keys are collected first because a Dictionary cannot be modified while it is being
        /// enumerated. Only the records are dropped; the files on disk are left in place.
        /// </summary>
        private void RevertLocalVersionFile(int groupid)
        {
            var remove = new List<string>();
            foreach (var item in m_LocalVersion) {
                if (item.Value.group == groupid) {
                    remove.Add(item.Key);
                }
            }
            for (int i = 0; i < remove.Count; ++i) {
                m_LocalVersion.Remove(remove[i]);
            }
            SaveLocalVersionFile();
        }
        private void CreateLocalVersionFile()
        {
            m_LocalVersion = new Dictionary<string, FileAssetInfo>();
            SaveLocalVersionFile();
        }
        /// <summary>
        /// The local record takes priority. Without one, only group 0 entries of the internal list
        /// count as present, located in StreamingAssets. Other groups count as absent.
        /// </summary>
        public bool GetLocalFile(string abname,out FileAssetInfo info,out eFileLocation fileLocation)
        {
            if (m_LocalVersion.TryGetValue(abname, out info)) {
                fileLocation = eFileLocation.eWritablePath;
                return true;
            }

            AssetBundleInfo serverInfo = null;
            if (m_ServerAssetBundleLookupInternal.TryGetValue(abname,out serverInfo) && serverInfo.group == 0) {
                info = new FileAssetInfo{ version = serverInfo.version, group = serverInfo.group };
                fileLocation = eFileLocation.eStreamingAsset;
                return true;
            } // 0组是基础资源，不能发布到CDN
            fileLocation = eFileLocation.eNone;
            return false;
        }

        public bool GetServerFile(string abname,out AssetBundleInfo info)
        {
            return m_ServerAssetBundleLookupExternal.TryGetValue(abname, out info);
        }
        /// <summary>
        /// Returns null for a bundle that is not in the external list.
        /// </summary>
        public string GetDownloadURL(string abname)
        {
            AssetBundleInfo info;
            if (m_ServerAssetBundleLookupExternal.TryGetValue(abname,out info)) {
                return MakeDownloadURL(info);
            }
            return null;
        }
        #endregion
        // 读取内部资源列表，更新到本地外部资源列表，当外部资源列表刷新之后才去刷新本地StreamingAssets里面的东西

        // 这里是特殊情况重新安装StreamingAssets资源的时候才会出现的
        public IEnumerator PartialReInstall(int flag, Action callback)
        {
            if (UpdateDefines.UpdateLog) {
                UpdateDefines.WriteUpdateLog(string.Format("DOReInstall flag = {0} version = {1}", flag, AppDataModel.GetAppResourceVersion()));
            }
            yield return ReadResourceInfoListInternal(true); //将内部资源列表更新到外部资源列表，并存储
            RevertLocalVersionFile(0);
            AppDataModel.SetResourceVersion(AppDataModel.GetAppResourceVersion());             
            if (callback != null) {
                callback();
            }
        }

        /// <summary>
        /// Like PartialReInstall, but it empties every local record instead of only group 0, and it
        /// takes no callback.
        /// </summary>
        public IEnumerator FullReInstall()
        {
            if (UpdateDefines.UpdateLog) {
                UpdateDefines.WriteUpdateLog(string.Format("FullReInstall version = {0}", AppDataModel.GetAppResourceVersion()));
            }
            yield return ReadResourceInfoListInternal(true);
            CreateLocalVersionFile();
            AppDataModel.SetResourceVersion(AppDataModel.GetAppResourceVersion());
        }
        public void ReInstall(int flag, Action callback)
        {
            StartCoroutine(PartialReInstall(flag, callback));
        }

        // 以下是删除一个组内的东西的方法
        IEnumerator DODeleteGroup(int groupid, int deleteFilePreframe, Action callback)
        {
            yield return DeleteAssetByGroupID(groupid, deleteFilePreframe);
            RevertLocalVersionFile(groupid);
            callback();
        }
        public void DeleteGroup(int groupid, int deleteFilePreframe, Action callback)
        {
            StartCoroutine(DODeleteGroup(groupid, deleteFilePreframe, callback));
        }

        // 以下是删除全部本地资源的方法
        IEnumerator DODeleteAll(int deleteFilePreframe, Action callback)
        {
            yield return DeleteAllAsset(deleteFilePreframe);
            callback();
        }
        public void DeleteAll(int deleteFilePreframe, Action callback)
        {
            StartCoroutine(DODeleteAll(deleteFilePreframe, callback));
        }

        /// <summary>
        /// Cancels the in-flight transfers only if they started, then frees the slot so another
        /// group can be prepared.
        /// </summary>
        private void DOStop()
        {
            if (m_currentDownload != null) {
                if (m_currentDownload.IsDownloading) {
                    m_currentDownload.Cancel();
                }
                m_currentDownload = null;
            }
        }

        public void Stop()
        {
            DOStop();
        }

        /// <summary>
        /// On success, the group's version is stored under "g" plus id; on failure, the stored
        /// version is unchanged.
        /// </summary>
        public void OnFinish(string error, int groupid, int version)
        {
            UpdateDefines.StopWWWLogGroup(groupid);

            if (UpdateDefines.UpdateLog) {
                UpdateDefines.WriteUpdateLog(string.Format("OnFinish error = {0} groupid = {1} version = {2}", error, groupid, version));
            }
         
            // 如果全部ok的话，就要写入组到SavedData
            if (string.IsNullOrEmpty(error)) {
                AppDataModel.SetVersionJsonByKey(string.Format("g{0}", groupid), version);
            }
            // 不管成功失败：Finish
            m_currentDownload = null;
            DOStop();
            if (m_finishDownload != null) {
                // The callback is cleared before it is invoked, so it can start another group
                // download without being overwritten or called twice.
                var temp = m_finishDownload;
                m_finishDownload = null;
                temp(error, groupid, version);
            }
        }

        /// <summary>
        /// Drops the record and saves, so the file counts as absent from now on. The file itself is
        /// not deleted.
        /// </summary>
        public void RemoveLocalVersionFileRecord(string filename)
        {
            if (UpdateDefines.UpdateLog) {
                string log = string.Empty;

                AssetBundleInfo info;
                if (m_ServerAssetBundleLookupExternal.TryGetValue(filename, out info)) {
                    log = string.Format("remove local file version {0} = {1} loc = {2}", info.filePath, info.version , eFileLocation.eStreamingAsset);
                }
                else {
                    log = string.Format("remove local file version {0} missing", filename);
                }
                UpdateDefines.WriteUpdateLog(log);
            }
            m_LocalVersion.Remove(filename);
            SaveLocalVersionFile();
        }

        /// <summary>
        /// Deletes every recorded file under WritablePath, spreading the work across frames.
        /// m_LocalVersion must not change while this runs, because its foreach spans yields.
        /// </summary>
        IEnumerator DeleteAllAsset(int delpercount)
        {
            if (m_LocalVersion.Count == 0) {
                yield break;
            }
            // 计数，删除一堆后就yield return null
            int delcount = 0;
            WaitForEndOfFrame wait = new WaitForEndOfFrame();
            List<string> needDelFileList = new List<string>();
            foreach (var item in m_LocalVersion) {
                string temp = Path.Combine(Common.GamePath.WritablePath,item.Key);
                Common.FileHelper.DelFile(temp);
                // The pre-increment means delpercount + 1 files go between waits. For example,
                // delpercount 10 yields after every 11 deletions.
                if (++delcount > delpercount) {
                    delcount = 0;
                    yield return wait;
                }
            }

            m_LocalVersion.Clear();
            SaveLocalVersionFile();

            if (UpdateDefines.UpdateLog) {
                UpdateDefines.WriteUpdateLog(string.Format("delete all local file version"));
            }
        }
     
        /// <summary>
        /// Selects recorded files that belong to groupId, plus any recorded file no longer on the
        /// external list, whatever its group. Nothing is deleted if either map is empty.
        /// </summary>
        IEnumerator DeleteAssetByGroupID(int groupId,int delpercount)
        {
            if (m_LocalVersion.Count == 0) {
                yield break;
            }
            if (m_ServerAssetBundleLookupExternal.Count == 0) {
                yield break;
            }
            // 计数，删除一堆后就yield return null
            int delcount = 0;
            WaitForEndOfFrame wait = Yielders.EndOfFrame;
            List<string> needDelFileList = new List<string>();
            // Candidates are gathered first so that records can be removed in the next loop
            // without breaking the enumeration.
            foreach (var item in m_LocalVersion) {
                AssetBundleInfo info;
                if (m_ServerAssetBundleLookupExternal.TryGetValue(item.Key, out info)) {
                    if (info.group == groupId) {
                        needDelFileList.Add(item.Key);
                    }
                } else {
                    needDelFileList.Add(item.Key);
                }
            }
            for (int i = 0; i < needDelFileList.Count; ++i) {
                // Files here are resolved under WritableAssetBundlePath.
                string temp = Common.GamePath.WritableAssetBundlePath + needDelFileList[i];
                Common.FileHelper.DelFile(temp);
                m_LocalVersion.Remove(needDelFileList[i]);
                if (UpdateDefines.UpdateLog) {
                    string log = string.Format("delete local file version {0} of group {1} ", needDelFileList[i], groupId);
                    UpdateDefines.WriteUpdateLog(log);
                }
                if (++delcount > delpercount) {
                    delcount = 0;
                    yield return wait;
                }
            }
            SaveLocalVersionFile();
        }
        public void SetCDNBaseURL(string url)
        {
            m_CDNURL = url;
        }
        /// <summary>
        /// Returns true when the server holds a newer version, or when there is no local copy but
        /// the server lists the file. It returns false when the local copy is current. A bundle
        /// that is not on the external list throws in either branch.
        /// </summary>
        public bool  CheckDownload(string assetbundlename, out eFileLocation file_location, out AssetBundleInfo serverinfo)
        {
            FileAssetInfo fileInfo;
            if (GetLocalFile(assetbundlename, out fileInfo, out file_location)) {
                if (GetServerFile(assetbundlename, out serverinfo)) {
                    // 服务器上是否有新版本
                    if (serverinfo.version > fileInfo.version) {
                        return true;
                    }
                    
                } else {
                    throw new Exception(string.Format("AssetBundleCacheManager:SearchAssetbundleURL no file found {0} on serverlist", assetbundlename));

                }
            } else {           
                if (GetServerFile(assetbundlename, out serverinfo)) {
                    return true;
                }
                throw new Exception(string.Format("AssetBundleCacheManager:SearchAssetbundleURL no file found {0}", assetbundlename ));

            }
            // 已经是最新版
            return false;
        }
        
        /// <summary>
        /// 检查制定组资源是否以及下载，如果下载了则返回0，如果没有下载路径未被检索到个资源返回-1，其他返回其他数；
        /// </summary>
        /// <param name="groupId"></param>
        /// <returns></returns>
        public float CheckDownloadInGroup(int groupId)
        {        
            // Only the stored group version is checked. Any nonzero value counts as fully
            // downloaded, without looking at the files.
            int version = AppDataModel.GetGroupVersion(groupId);
            if (version != 0) {
                return 0f;
            }
            //如果没有在本机存过本资源组的版本号，则认为本资源组需要下载；
            float needDownLoadsize = GetGroupSize(groupId);
            return needDownLoadsize;
            
            
        }
        //返回打包下载的资源；
        public float CheckDownloadInPack(int packId)
        {
            if(m_packInfo != null)
            {   //因为目前只有新手教程是一包，无需记录每个组的size，
                //如果更加细粒度的话可以记录下更底层的size以便计算；
                int record = AppDataModel.GetVersionJsonByKey("recodeDownloadSize", 0);
                float downloadSize = GetPackSize(packId) - record;
                if (downloadSize < 1f)
                    return 0f;
                else
                    return downloadSize;
            }
            return -1f;
        }

        /// <summary>
        /// 返回包内已下载的文件数[0]和总文件数[1]，没找到返回null
        /// </summary>
        /// <param name="packId"></param>
        /// <returns></returns>
        public int[] GetPackFileCount(int packId)
        {
            // Index 0 is the stored "downloadfileCount" value, which is not broken down by pack.
            // Index 1 is the pack's config row count.
            int[] fileCountList = new int[2];
            if(m_packInfo != null)
            {
                PackInfo tempValue;
                int downloadFileCount = AppDataModel.GetVersionJsonByKey("downloadfileCount", 0);
                if(m_packInfo.TryGetValue(packId,out tempValue))
                {
                    fileCountList[1] = tempValue.fileCount;
                    fileCountList[0] = downloadFileCount;
                    return fileCountList;
                }
                return null;
            }
            return null;
        }

        //返回某个包下面的需要下载的组
        public int[] GetNeedDownloadGroupInPack(int packId)
        {
            List<int> needDownload = new List<int>();
            if (m_packInfo != null)
            {
                PackInfo tempValue;
                if (!m_packInfo.TryGetValue(packId, out tempValue) || tempValue.groupInfo == null)
                {
                    return needDownload.ToArray();
                }
                foreach (KeyValuePair<int,PackInfo.GroupInfo> pair in tempValue.groupInfo)
                {
                    if(CheckDownloadInGroup(pair.Key)>0f)
                    {
                        needDownload.Add(pair.Key);
                    }
                }
                return needDownload.ToArray();
            }
            Debug.LogError("packInfo == null" );
            return null;
        }

        //返回特定文件的大小(MB)
        public float GetFileSize(string abname)
        {
            AssetBundleInfo info;
            if (m_ServerAssetBundleLookupExternal.TryGetValue(abname, out info))
            {
                return info.fileSize / (1024.0f * 1024.0f);
            }
            return 0f;
        }

        /// <summary>
        /// Returns false as soon as any pack reports a nonzero remaining size. With no packs
        /// registered, the loop is skipped and true is returned.
        /// </summary>
        public bool CheckDownloadedAll()
        {
            if(m_packInfo != null)
            {
                foreach (var pair in m_packInfo)
                {
                    float size = CheckDownloadInPack(pair.Key);
                    if (size != 0 || size == -1)
                        return false;
                }
                return true;

            }
            return false;
        }
        /// <summary>
        /// Returns the size in MB, or 0 for a group that InitGroupList never registered.
        /// </summary>
        public float GetGroupSize(int groupid)
        {
            if(m_groupListSize != null)
            {
                float value = 0f;
                m_groupListSize.TryGetValue(groupid,out value);
                return value;
            }
            Debug.LogError("m_groupSize == null");
            return -1f;
        }
        /// <summary>
        /// Returns the summed size in MB, or -1 for an unknown pack.
        /// </summary>
        public float GetPackSize(int packId)
        {
            if(m_packInfo != null)
            {
                PackInfo tempValue;
                if (m_packInfo.TryGetValue(packId,out tempValue))
                {
                    return tempValue.size;
                }
                return -1f;
            }
            Debug.LogError("m_packInfo == null" );
            return -1f;
        }


        //目前只读取一次，如果之后要读多个配置的话，应该修改负加载格式
        public void InitGroupList(int[] groupList)
        {
            if (groupList == null || groupList.Length <= 0)
            {
                Debug.LogError("group list == null");
                return;
            }
            int groupCount = groupList.Length / 2;
            //resConfig 中的size 单位是b，这里转换为mb
            for (int index = 0; index < groupList.Length; index += 2)
            {
                float groupSize = 0;
                int groupId = groupList[index];
                // Sizes arrive as int bytes, so a single group cannot exceed int.MaxValue bytes.
                int size = groupList[index + 1];
                if(!m_groupListSize.TryGetValue(groupId,out groupSize))
                    m_groupListSize.Add(groupId, size / (1024.0f * 1024.0f));
            
            }
        }

        /// <summary>
        /// InitGroupList must run first, or every group size here is 0. Each config row adds 1 to
        /// its pack's and its group's fileCount. A group's size is added to the pack only the first
        /// time that group appears in the pack. Running this again adds onto the existing entries.
        /// </summary>
        public void InitPackInfo()
        {
            try
            {
                if (UpdateDefines.UpdateLog)
                {
                    Debug.Log("init InitPackInfo");
                }
                var resDataDict= resourcegroupconfig.CreateRawDataIntDictionary(null).GetData();
                foreach (var pair in resDataDict)
                {
                    PackInfo tempValue;
                    if (m_packInfo.TryGetValue(pair.Value.packId, out tempValue) == false)
                    {
                        tempValue = new PackInfo();
                        tempValue.groupInfo = new Dictionary<int, PackInfo.GroupInfo>();
                    }
                    PackInfo.GroupInfo groupinfo;
                    if (!tempValue.groupInfo.TryGetValue(pair.Value.groupId, out groupinfo))
                    {
                        float groupsize = 0;
                        m_groupListSize.TryGetValue(pair.Value.groupId, out groupsize);
                        groupinfo = new PackInfo.GroupInfo();
                        groupinfo.size = groupsize;
                        groupinfo.fileCount++;
                        tempValue.groupInfo.Add(pair.Value.groupId, groupinfo);
                        tempValue.size +=groupsize;
                    }
                    else
                    {
                        groupinfo.fileCount++;
                        // groupinfo and tempValue are struct copies, so both are stored back into
                        // their dictionaries for the increments to persist.
                        tempValue.groupInfo[pair.Value.groupId] = groupinfo;
                    }
                    tempValue.fileCount ++ ;
                    m_packInfo[pair.Value.packId] = tempValue;
                }
                if (UpdateDefines.UpdateLog)
                {
                    Debug.Log("init InitPackInfo" + m_packInfo[1].size);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, so m_packInfo may keep the packs built before the
                // failure.
                Debug.LogException(ex);
            }
        }
    }

}
