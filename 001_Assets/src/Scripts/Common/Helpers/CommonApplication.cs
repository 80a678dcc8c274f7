/*
 * Gives a static facade over the update, download, unzip, HTTP and config-reload systems. Each
 * method builds arguments and hands off to a singleton: CDNManager for file downloads and its
 * UncompressMgr for zip and CRC jobs, WWWRequest or a per-call BestHTTPRequestText for HTTP,
 * UpdateManager and UpdateCacheManager for group downloads and installs, and static flags on
 * loader classes for settings. Callbacks that arrive later are wrapped so the caller's delegate is
 * skipped once GameFrame.IsQuitted is set. Unzip and CRC jobs travel as CompressTask objects,
 * whose getters the manager reads and whose OnFinishUnCompress delivers the result code.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using ConfigData;
using Loaders;
using AssetBundles;
using AssetBundleBuilder;
using UpdateSystem;
using UnityCommon;
using LuaInterface;

namespace Helpers
{
    /// <summary>
    /// 解压zip文件信息
    /// </summary>
    public static class ResourceHelper
    {
        /// <summary>
        /// 下载文件完成回调函数
        /// </summary>
        /// <param name="code">结果代码</param>
        /// <param name="stateCode">状态代码</param>
        /// <param name="customID">自定义ID</param>
        /// <param name="lastError">如果失败的话，这里会有错误信息</param>
        public delegate void OnDownloadCallback(int code, int stateCode, string customID, string lastError);

        /// <summary>
        /// 下载大文件(超过30M), 采用多线程方式
        /// </summary>
        /// <param name="url">文件地址</param>
        /// <param name="resourceName">资源名</param>
        /// <param name="OnDownload">完成回调, 注意回调函数不会被调用对象不存在的情况下</param>
        /// <param name="onProgress">下载进度回调</param>
        /// <param name="fileLen">文件长度</param>
        /// <param name="fileCRC">文件验证码</param>
        public static void DownloadLarge(string url, string resourceName, string customID, OnDownloadCallback OnDownload, Action<int, int> onProgress = null, int fileLen = 0, string fileCRC = null)
        {
            // Adapts the downloader's callback: the code becomes an int, and StateCode, CustomID
            // and LastError are read off the finished task, so the caller receives plain values
            // instead of the task object.
            WebHelper.OnDownloadDelegate onDownload = (task, code) =>
            {
                // 解决停止游戏时导致的lua资源错乱
                if (GameFrame.IsQuitted) return;

                OnDownload((int)code, task.StateCode, task.CustomID, task.LastError);
            };
            // Stays null when no progress callback is given, so no wrapper is passed down at all.
            WebHelper.OnProgressDelegate onProg = null;
            if (null != onProgress)
            {
                onProg = (task, v0, v1) =>
                {
                    // 解决停止游戏时导致的lua资源错乱
                    if (GameFrame.IsQuitted) return;

                    // Only the two progress numbers are passed on; the task argument is dropped.
                    onProgress(v0, v1);
                };
            }
            // fileLen is widened to long. In this call the progress delegate comes before length
            // and CRC, while DownloadSmall passes it after them.
            UpdateHelper.CDNManager.getInstance().DownloadLarge(url, resourceName, customID, onDownload, onProg, Convert.ToInt64(fileLen), fileCRC);
        }

        /// <summary>
        /// 下载大文件(小于30M), 采用单线程方式
        /// </summary>
        /// <param name="url">文件地址</param>
        /// <param name="resourceName">资源名</param>
        /// <param name="OnDownload">回调函数</param>
        /// <param name="onProgress">下载进度回调</param>
        /// <param name="fileLen">文件长度</param>
        /// <param name="fileCRC">文件验证码</param>
        public static void DownloadSmall(string url, string resourceName, string customID, OnDownloadCallback OnDownload, Action<int, int> onProgress = null, int fileLen = 0, string fileCRC = null)
        {
            // Same adapter as in DownloadLarge: int code plus the task's StateCode, CustomID and
            // LastError.
            WebHelper.OnDownloadDelegate onDownload = (task, code) =>
            {
                // 解决停止游戏时导致的lua资源错乱
                if (GameFrame.IsQuitted) return;

                OnDownload((int)code, task.StateCode, task.CustomID, task.LastError);
            };
            WebHelper.OnProgressDelegate onProg = null;
            if (null != onProgress)
            {
                onProg = (task, v0, v1) =>
                {
                    // 解决停止游戏时导致的lua资源错乱
                    if (GameFrame.IsQuitted) return;

                    onProgress(v0, v1);
                };
            }
            // Argument order follows CDNManager.DownloadSmall, with the progress delegate last and
            // the length widened to long.
            UpdateHelper.CDNManager.getInstance().DownloadSmall(url, resourceName, customID, onDownload, Convert.ToInt64(fileLen), fileCRC, onProg);
        }

        /// <summary>
        /// 资源安装回调
        /// </summary>
        /// <param name="zipFileName">资源名(带路径)</param>
        /// <param name="destFoldName">目标路径</param>
        /// <param name="fileCRC">资源CRC验证码</param>
        /// <param name="finishCallback">完成时回调函数</param>
        public static void Unzip(string zipFileName, string destFoldName, string fileCRC, Action<int> finishCallback)
        {
            Action<int> onFinish = (code) =>
            {
                // 解决停止游戏时导致的lua资源错乱
                if (GameFrame.IsQuitted) return;

                finishCallback(code);
            };
            // Marked as an extract job through isZip; FileCRC sends the same task type with isZip
            // false.
            CompressTask unCompressTask = new CompressTask();
            unCompressTask.zipFileName = zipFileName;
            unCompressTask.destFoldName = destFoldName;
            unCompressTask.fileCRC = fileCRC;
            unCompressTask.isZip = true;
            unCompressTask.finishCallback = onFinish;
            // The method returns once the task is queued; the result code reaches finishCallback
            // later through CompressTask.OnFinishUnCompress.
            UpdateHelper.CDNManager.getInstance().UncompressMgr.SendTask(unCompressTask);
        }

        /// <summary>
        /// 资源安装回调 从内存
        /// </summary>
        /// <param name="zipFileName">资源名(带路径)</param>
        /// <param name="destFoldName">目标路径</param>
        /// <param name="fileCRC">资源CRC验证码</param>
        /// <param name="finishCallback">完成时回调函数</param>
        [LuaInterface.NoToLuaAttribute]
        public static void Unzip(string zipFileName, byte[] zipfileContent, string destFoldName, string fileCRC, Action<int> finishCallback)
        {
            Action<int> onFinish = (code) =>
            {
                // 解决停止游戏时导致的lua资源错乱
                if (GameFrame.IsQuitted) return;

                finishCallback(code);
            };
            CompressTask unCompressTask = new CompressTask();
            // A null file name together with a stream set in zipfileContent is what sets this
            // overload apart from the file-based Unzip; the manager reads the data through
            // getMemoryStream.
            unCompressTask.zipFileName = null;
            // MemoryStream wraps the caller's array without copying it, so that array must stay
            // unchanged until the job finishes.
            unCompressTask.zipfileContent = new MemoryStream(zipfileContent);
            unCompressTask.destFoldName = destFoldName;
            unCompressTask.fileCRC = fileCRC;
            unCompressTask.isZip = true;
            unCompressTask.finishCallback = onFinish;

            UpdateHelper.CDNManager.getInstance().UncompressMgr.SendTask(unCompressTask);
        }

        /// <summary>
        /// 资源CRC校验
        /// </summary>
        /// <param name="zipFileName">资源名(带路径)</param>
        /// <param name="destFoldName">目标路径</param>
        /// <param name="fileCRC">资源CRC验证码</param>
        /// <param name="finishCallback">完成时回调函数</param>
        public static void FileCRC(string zipFileName, string destFoldName, string fileCRC, Action<int> finishCallback)
        {
            Action<int> onFinish = (code) =>
            {
                // 解决停止游戏时导致的lua资源错乱
                if (GameFrame.IsQuitted) return;

                finishCallback(code);
            };
            CompressTask unCompressTask = new CompressTask();
            unCompressTask.zipFileName = zipFileName;
            unCompressTask.destFoldName = destFoldName;
            unCompressTask.fileCRC = fileCRC;
            // Same task type and same queue as Unzip; the manager tells the two apart only through
            // IsZip returning false.
            unCompressTask.isZip = false;
            unCompressTask.finishCallback = onFinish;
            UpdateHelper.CDNManager.getInstance().UncompressMgr.SendTask(unCompressTask);
        }

        /// <summary>
        /// Data carrier for one job: UncompressMgr reads it through the getters and reports back
        /// through OnFinishUnCompress.
        /// </summary>
        public class CompressTask : CompressHelper.IUnCompressTask
        {
            public string zipFileName;
            public string destFoldName;
            public string fileCRC;

            /// <summary>
            /// True for both Unzip overloads, false for FileCRC; exposed to the manager through
            /// IsZip.
            /// </summary>
            public bool isZip;

            // 解压文件放在内存中 zipfileContent = null
            public System.IO.MemoryStream zipfileContent;

            /// <summary>
            /// Each factory method stores a wrapper here that drops the call once the game has
            /// quit; OnFinishUnCompress clears it after use.
            /// </summary>
            public Action<int> finishCallback;

            public string getZipFileName()
            {
                return zipFileName;
            }

            public string getDestFoldName()
            {
                return destFoldName;
            }

            public string getFileCRC()
            {
                return fileCRC;
            }

            public bool IsZip()
            {
                return isZip;
            }


            public System.IO.MemoryStream getMemoryStream()
            {
                return zipfileContent;
            }


            public void OnFinishUnCompress(CommonStateCode eCode)
            {
                // The CommonStateCode enum is cast to int so the caller gets a plain number.
                this.finishCallback((int)eCode);
                // Cleared right after the call so the task no longer holds the caller's closure;
                // the method is meant to be called once per task.
                finishCallback = null;
            }
        }

        /// <summary>
        /// Http回调函数
        /// </summary>
        /// <param name="state">错误码</param>
        /// <param name="response">是否得到HTTP回传</param>
        /// <param name="code">返回码(200为成功)</param>
        /// <param name="message">返回信息</param>
        public delegate void OnHttpReceivedCallback(int state, bool response, int code, string message);

        /// <summary>
        /// 服务器HTTP请求
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="methodTypeInput">方法类型(WebHelper.HTTP_GET|WebHelper.HTTP_POST)</param>
        /// <param name="isKeepAlive">是否连接</param>
        /// <param name="disableCache">是否Disable Http cache</param>
        /// <param name="finishCallback">回调</param>
        public static void HttpRequest(string url, int methodTypeInput, bool isKeepAlive, bool disableCache,
           OnHttpReceivedCallback finishCallback)
        {
            // A fresh request object is made per call; Prepare has to run before Send.
            WebHelper.BestHTTPRequestText textRequest = new WebHelper.BestHTTPRequestText();
            WebHelper.BestHTTPRequestText.OnReceivedCallback onFinish = (state, response, code, message) =>
            {
                // 解决停止游戏时导致的lua资源错乱
                if (GameFrame.IsQuitted) return;

                // The state enum is cast to int before reaching the caller, as in the download
                // adapters.
                finishCallback((int)state, response, code, message);
            };
            textRequest.Prepare(url, methodTypeInput, isKeepAlive, disableCache, onFinish);
            textRequest.Send();
        }

        /// <summary>
        /// 服务器HTTP请求
        /// </summary>
        /// <param name="url">URL</param>
        /// <param name="methodTypeInput">方法类型(WebHelper.HTTP_GET|WebHelper.HTTP_POST)</param>
        /// <param name="args">数据参数(仅对Post起作用)</param>
        /// <param name="utf8">是否进行utf8编码</param>
        /// <param name="isKeepAlive">是否连接</param>
        /// <param name="disableCache">是否Disable Http cache</param>
        /// <param name="finishCallback">回调</param>
        public static void HttpRequestWithArgs(string url, int methodTypeInput, string args, bool utf8, bool withBOM, bool isKeepAlive, bool disableCache,
            OnHttpReceivedCallback finishCallback)
        {
            WebHelper.BestHTTPRequestText textRequest = new WebHelper.BestHTTPRequestText();
            WebHelper.BestHTTPRequestText.OnReceivedCallback onFinish = (state, response, code, message) =>
            {
                // 解决停止游戏时导致的lua资源错乱
                if (GameFrame.IsQuitted) return;

                finishCallback((int)state, response, code, message);
            };
            textRequest.Prepare(url, methodTypeInput, isKeepAlive, disableCache, onFinish);
            // The body is set between Prepare and Send; the utf8 and withBOM flags decide how args
            // is encoded into it.
            textRequest.SetRawData(args, utf8, withBOM);
            textRequest.Send();
        }

        //HTTP 相关
        public static int HttpGetRequest(string url, Action<string, string> callback = null)
        {
            // Returns the request id from WWWRequest, which is the value CancelHttpRequest takes.
            return SharedSingletonBehaviour<WWWRequest>.Instance.HttpGetRequest(url, callback);
        }

        public static int HttpPostRequest(string url, string[] args, Action<string, string> callback = null)
        {
            Dictionary<string, string> mArgs = new Dictionary<string, string>();
            // args is read as alternating key and value, so its length must be even; a repeated
            // key makes Dictionary.Add throw ArgumentException.
            for (int i = 0; i < args.Length; i += 2)
            {
                mArgs.Add(args[i], args[i + 1]);
            }
            return SharedSingletonBehaviour<WWWRequest>.Instance.HttpPostRequest(url, mArgs, callback);
        }

        public static int HttpPostBI(string url, string[] args)
        {
            Dictionary<string, string> mArgs = new Dictionary<string, string>();
            for (int i = 0; i < args.Length; i += 2)
            {
                mArgs.Add(args[i], args[i + 1]);
            }
            // Same pairing rule as HttpPostRequest, but the request is sent with no callback.
            return SharedSingletonBehaviour<WWWRequest>.Instance.HttpPostRequest(url, mArgs);
        }

        /// <summary>
        /// 取消http请求
        /// </summary>
        public static void CancelHttpRequest(int id)
        {
            SharedSingletonBehaviour<WWWRequest>.Instance.CancelHttpRequest(id);
        }

        public static void CancelAllHttpRequest()
        {
            SharedSingletonBehaviour<WWWRequest>.Instance.CancelAllHttpRequest();
        }

        //重新加载
        public static void ReLoadBinaryBundle()
        {
            DataLoader.LoadBinaryBundle();
        }
        public static void ReLoadConfigBundle()
        {
            DataLoader.LoadConfigBundle();
        }

        /// <summary>
        /// 检查版本
        /// </summary>
        /// <param name="appSvnVersion"></param>
        /// <returns></returns>
        public static bool CheckVersionDownloadBaseLua(int appSvnVersion)
        {
            return SharedSingletonBehaviour<UpdateManager>.Instance.CheckVersionDownloadBaseLua(appSvnVersion);
        }

        /// <summary>
        /// 下载分组数据
        /// </summary>
        /// <param name="groupid">分组号</param>
        /// <param name="checkFileExists">是否对文件已存在做CRC检测</param>
        /// <param name="maxDownloadCount">最大下载数量</param>
        /// <param name="progress">下载过程中的回调</param>
        /// <param name="result">下载结果回调</param>
        /// <returns>需要下载的分组大小,单位为比特位</returns>
        public static float DownloadGroup(int groupid, bool checkFileExists, int maxDownloadCount, Action<float, string, float> progress, Action<string, int, int> result)
        {
            return SharedSingletonBehaviour<UpdateManager>.Instance.DownloadGroup(groupid, checkFileExists, maxDownloadCount, progress, result);
        }
        public static float SetDownloadGroup(int groupid, bool checkFileExists, Action<float, string, float> progress, Action<string, int, int> result)
        {
            return SharedSingletonBehaviour<UpdateManager>.Instance.SetDownloadGroup(groupid, checkFileExists, progress, result);
        }
        public static bool StartDownloadGroup(int maxDownload)
        {
            return SharedSingletonBehaviour<UpdateManager>.Instance.StartDownloadGroup(maxDownload);
        }
        public static void StopDownloadGroup(int maxDownload)
        {
            SharedSingletonBehaviour<UpdateManager>.Instance.Stop();
        }

        /// <summary>
        /// 开始拉取缓存文件
        /// </summary>
        /// <param name="files">文件列表</param>
        public static void StartFetchCache(string[] files)
        {
            SharedSingletonBehaviour<UpdateCacheManager>.Instance.FetchCache(files);
        }
        public static void PauseFetchCache(bool flag)
        {
            // Pausing works by disabling the behaviour: flag true sets enabled false, so Unity
            // stops sending it Update messages until flag is false again.
            SharedSingletonBehaviour<UpdateCacheManager>.Instance.enabled = !flag;
        }


        public static void SetDownloadParam(float checkinterval, int count)
        {
            // Both values are written straight onto the shared WWWLoader singleton.
            SharedSingletonBehaviour<WWWLoader>.Instance.m_downloadTimeCheckInterval = checkinterval;
            SharedSingletonBehaviour<WWWLoader>.Instance.m_downloadingMax = count;
        }

        public static void SetUpdateParam(int GCInterval)
        {
            // Static field, so the interval applies to UpdateManager as a whole, not to one call.
            UpdateManager.GCInteval = GCInterval;
        }

        /// <summary>
        /// 初始化下载信息
        /// </summary>
        /// <param name="serverUrl"></param>
        /// <param name="args"></param>
        /// <param name="callback"></param>
        public static void DownloadCDNData(string serverUrl, string[] args, Action<string, string> callback)
        {
            SharedSingletonBehaviour<UpdateManager>.Instance.DownloadCDNData(serverUrl, args, callback);
        }

        /// <summary>
        /// 设置CDN的BaseURL
        /// </summary>
        /// <param name="url"></param>
        public static void SetCDNBaseURL(string url)
        {
            SharedSingletonBehaviour<UpdateManager>.Instance.SetCDNBaseURL(url);
        }

        public static void DownloadFileListManifest(string resUrl, Action<string, int> callback)
        {
            SharedSingletonBehaviour<UpdateManager>.Instance.DownloadFileListManifest(resUrl, callback);
        }

        public static void UpdateManager_DeleteGroup(int groupid, int deleteFilePreframe, Action callback)
        {
            SharedSingletonBehaviour<UpdateManager>.Instance.DeleteGroup(groupid, deleteFilePreframe, callback);
        }

        public static void UpdateManager_ReInstall(int flag, Action callback)
        {
            //把数据保存起来，以免服务器断开下载了一半的不安全数据 
            AppDataModel.SetVersionJsonByKey("INSTALL_FLAG", flag);
            //执行安装，自动下载需要的文件
            SharedSingletonBehaviour<UpdateManager>.Instance.ReInstall(flag, callback);
        }

        public static void UpdateManager_DeleteAll(int deleteFilePreframe, Action callback)
        {
            SharedSingletonBehaviour<UpdateManager>.Instance.DeleteAll(deleteFilePreframe, callback);
        }

        public static void SetDownloadCRCOptions(bool updateCRC, bool cacheCRC, bool assetCRC)
        {
            // Three independent switches: update downloads, cache fetches and asset bundle loads
            // each read their own static IsCheckCRC.
            UpdateManager.IsCheckCRC = updateCRC;
            UpdateCacheManager.IsCheckCRC = cacheCRC;
            AssetBundleWWWLoader.IsCheckCRC = assetCRC;
        }

        public static void UpdateScript_LoadGameObjectFromBundle(string assetBundleName, string assetName, UnityEngine.Events.UnityAction<UnityEngine.GameObject> callback, bool syncAB = true, bool syncAsset = true)
        {
            // The loaded GameObject is handed to callback when one is given; with a null callback
            // the load still runs and its result is dropped.
            Loaders.AssetLoader.LoadAssetAsGameObject(null, assetBundleName, assetName, false, 0,
                (args, sp, assetRef) =>
               {
                   if (null != callback)
                   {
                       callback(sp);
                   }
               }, null, eABLoadPriority.eMid);
        }

        /// <summary>
        /// 创建窗口（仅供Update内部调用）
        /// </summary>
        /// <param name="prefab"></param>
        /// <param name="canvasIndex"></param>
        /// <param name="abname"></param>
        /// <returns></returns>
        public static Lua.VELNOZOWindowLua UpdateScript_CreateWindow(UnityEngine.GameObject prefab, int canvasIndex, string abname)
        {
            // Returns the window that UIManager builds from the prefab on the given canvas index.
            return Lua.UIManager.CreateWindow(prefab, canvasIndex, abname);
        }

        public static void UpdateScript_CloseUILoading()
        {
            // Does nothing when the startup UI has no instance.
            if (UIApplicationStartup.Instance == null) return;
            UIApplicationStartup.Instance.CloseUI();
        }

        public static void UpdateScript_BindUILoading(Lua.VELNOZOWindowLua window)
        {
            if (UpdateScriptUtils.Instance == null) return;
            // Does nothing when UpdateScriptUtils has no instance.
            UpdateScriptUtils.Instance.BindUILoading(window);
        }

        public static void AssetBundleCacheManager_SetDependencies(string name, string[] dep)
        {
            AssetBundleBuilder.AssetBundleCacheManager.SetDependencies(name, dep);
        }

        public static void AssetbundleProperty_MarkAssetBundleStatic(string name)
        {
            AssetBundleBuilder.AssetbundleProperty.MarkAssetBundleStatic(name);
        }

        public static void ReloadRawData(string key)
        {
            // The key must exist in s_RawDataDictAll; a missing key makes the indexer throw
            // KeyNotFoundException.
            RawDataConfig.s_RawDataDictAll[key].ReadAll();
        }

        public static void ReloadAllRawData()
        {
            Dictionary<string, IRawDataCollection> allData = RawDataConfig.s_RawDataDictAll;
            // Reloads every registered raw-data collection, one after another, in dictionary
            // order.
            foreach (var d in allData)
            {
                d.Value.ReadAll();
            }
        }

        public static int GetNetworkReachability()
        {
            // Unity's NetworkReachability as an int: 0 not reachable, 1 carrier data network, 2
            // local area network.
            return (int)UnityEngine.Application.internetReachability;
        }

        public static void SetUseBestHTTP(bool flag)
        {
            UpdateDefines.useBestHTTP = flag;
        }

        public static void StartWWWLogGroup(int groupID, bool flag)
        {
            // flag true starts logging for the group; false stops it.
            if (flag)
            {
                UpdateDefines.StartWWWLogGroup(groupID);
            }
            else
            {
                UpdateDefines.StopWWWLogGroup(groupID);
            }
        }

        public static float UpdateManager_CheckDownloadInGroup(int groupid)
        {
            return SharedSingletonBehaviour<UpdateManager>.Instance.CheckDownloadInGroup(groupid);
        }

        public static float UpdateManager_GetGroupSize(int groupid)
        {
            return SharedSingletonBehaviour<UpdateManager>.Instance.GetGroupSize(groupid);
        }

        public static float UpdateManager_GetPackSize(int packId)
        {
            return SharedSingletonBehaviour<UpdateManager>.Instance.GetPackSize(packId);
        }

        public static float UpdateManager_CheckDownloadInPack(int packId)
        {
            return SharedSingletonBehaviour<UpdateManager>.Instance.CheckDownloadInPack(packId);
        }

        public static bool UpdateManager_CheckDownloadedAll()
        {
            return SharedSingletonBehaviour<UpdateManager>.Instance.CheckDownloadedAll();
        }

        public static int[] UpdateManager_GetNeedDownloadGroupInPack(int packId)
        {
            return SharedSingletonBehaviour<UpdateManager>.Instance.GetNeedDownloadGroupInPack(packId);
        }

        public static int[] UpdateManager_GetPackFileCount(int packId)
        {
            return SharedSingletonBehaviour<UpdateManager>.Instance.GetPackFileCount(packId);
        }

        public static float UpdateManager_GetFileSize(string abName)
        {
            return SharedSingletonBehaviour<UpdateManager>.Instance.GetFileSize(abName);
        }
        public static void UpdateManager_InitPackInfo()
        {
            SharedSingletonBehaviour<UpdateManager>.Instance.InitPackInfo();
        }

        public static void UpdateManager_InitGroupList(int[] groupList)
        {
            SharedSingletonBehaviour<UpdateManager>.Instance.InitGroupList(groupList);
        }

        
        public static void FileWriteThread_UseThread(bool flag)
        {
            // Static switch read by FileWriteThread; it is not tied to any single write.
            FileWriteThread.s_UseThread = flag;
        }

        public static void ThreadPool_SetMaxThreads(int workerThreads, int completionPortThreads)
        {
            // ThreadPool.SetMaxThreads returns false and leaves the limits unchanged when a value
            // is below the processor count or the current minimum; that result is discarded here.
            ThreadPool.SetMaxThreads(workerThreads, completionPortThreads);
        }
    }
}
