/*
 * Holds shared update-system state and helpers. DownloadEntry tracks one group's batch of bundle
 * downloads: it counts completions, reports progress and speed, and after the last success records
 * the group's version before calling its completion callback. PriorityData orders requests by
 * priority, then by id. UpdateDefines carries the static switches set at startup, the update log
 * writer and the per-group byte counters used by the WWW logging. It also turns BestHTTP request
 * states into error strings, where null means success.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using Common;
using BestHTTP;

namespace UpdateSystem
{
    public class DownloadEntry
    {
        public bool IsDownloading { get; set; }

        public int m_groupid;
        public Action<float, string, float> m_progressCallBack;
        public Action<string, int, int> m_LoadAllfileOk;
        public List<AssetBundleInfo> m_tempDownloadList;
        public uint m_hasloadOkNum;
        public int m_groupLatestSvnVersion;

		DateTime LastTime = DateTime.Now;
        /// <summary>
        /// Completion callback for one file. index must parse as a position in m_tempDownloadList,
        /// and a null list means the batch was already finished or cancelled, so late callbacks are
        /// ignored.
        /// </summary>
        public void OnDownloadFinish(WWW www, string error, string index)
        {
            if (m_tempDownloadList == null)
                return;

            int assetIndex = 0;
            if (!int.TryParse(index, out assetIndex))
            {
                Debug.LogErrorFormat("unexpected error");
                return;
            }

            AssetBundleInfo info = this.m_tempDownloadList[assetIndex];

            if (!string.IsNullOrEmpty(error))
            {
                String error_assetbundle = info.filePath + ";" + error;
                if (UpdateDefines.UpdateLog) UpdateDefines.WriteUpdateLog(string.Format("group={0} groupLatestSvnVersion={1} error={2}", m_groupid, m_groupLatestSvnVersion, error_assetbundle));
                // The callback is copied first because Cancel clears m_LoadAllfileOk; the first
                // error stops the whole batch and reports the failing path and the message joined
                // by a semicolon.
                var callback = m_LoadAllfileOk;
                Cancel();
                callback(error_assetbundle, m_groupid, m_groupLatestSvnVersion);
                return;
            }
            m_hasloadOkNum++;

            // Time since the previous completion in milliseconds, plus one so the division below
            // never divides by zero; LastTime starts at construction, so the first file's interval
            // includes any wait before it.
            var ms = (int)(DateTime.Now - LastTime).TotalMilliseconds + 1;
            LastTime = DateTime.Now;
            
            // Fraction of files completed, e.g. 3 of 12 gives 0.25.
            float progress = m_hasloadOkNum / (float)m_tempDownloadList.Count;
            if (UpdateDefines.UpdateLog) UpdateDefines.WriteUpdateLog(string.Format("OnDownloadProgress group={0} progress={1} file={2}", m_groupid, progress, info.filePath));
            if (m_progressCallBack != null)
            {
                if (UpdateDefines.useBestHTTP)
                {
                    // Bytes per second from the listed file size: 512000 bytes over 249 ms gives
                    // ms = 250 and a speed of 2048000.
                    var speed = info.fileSize * 1000f / ms;
                    m_progressCallBack(progress, info.filePath, speed);
                }
                else
                {
                    var speed = www.bytesDownloaded * 1000f / ms;
                    m_progressCallBack(progress, info.filePath, speed);
                }                
            }
            UpdateSystem.UpdateManager.Instance.UpdateLocalFileVersion(info.filePath);
            if (m_hasloadOkNum >= m_tempDownloadList.Count)
            {
                // Stores the group's version under a key such as g2 for group 2, before Cleanup
                // drops the list and the callbacks.
                AppDataModel.SetVersionJsonByKey(string.Format(UpdateSystem.UpdateDefines.VERSION_CONFIG_GROUP_FMT, m_groupid), m_groupLatestSvnVersion);
                var callback = m_LoadAllfileOk;
                Cleanup();
                callback(null, m_groupid, m_groupLatestSvnVersion);
            }
            // Forces a collection after every GCInteval successful files; a value of zero or less
            // turns this off.
            if (UpdateSystem.UpdateManager.GCInteval > 0 && m_hasloadOkNum % UpdateSystem.UpdateManager.GCInteval == 0)
            {
                GC.Collect();
            }   
        }

        void Cleanup()
        {
            m_progressCallBack = null;
            m_LoadAllfileOk = null;
            m_tempDownloadList = null;
        }

        /// <summary>
        /// Asks WWWLoader to cancel each bundle in the batch against this entry's callback, then
        /// drops the list and the callbacks.
        /// </summary>
        public void Cancel()
        {
            if (this.m_tempDownloadList != null)
            {
                for (int i = 0; i < this.m_tempDownloadList.Count; i++)
                {
                    AssetBundleInfo info = this.m_tempDownloadList[i];
                    WWWLoader.Instance.Cancel(info, OnDownloadFinish);
                }
            }
            Cleanup();
        }
    }


    public class PriorityData
    {
        public sbyte priority;
        public int id;

        /// <summary>
        /// Only ever lowers the stored priority and returns true when the new value is smaller;
        /// smaller values sort first in Compare.
        /// </summary>
        public bool CheckPriorityChange(sbyte input_priority)
        {
            if (input_priority < priority)
            {
                priority = input_priority;
                return true;
            }
            return false;
        }

        internal static int Compare(PriorityData n1, PriorityData n2)
        {
            // Orders by priority, then by id, both ascending.
            int diff = n1.priority - n2.priority;
            if (diff == 0)
            {
                return n1.id - n2.id;
            }
            return diff;
        }
    }





    public static class UpdateDefines
    {
        public static bool IsSaveAsJson = false;
        public static bool logWWWOnGUI {
            get;
            set;
        }
        public static bool logWWW {
            get;
            set;
        }
		
		public static void StartWWWLogGroup(int groupID)
		{
			if (!logWWW)
				return;
			// Groups are tracked only when a groupDownloadProgress listener exists; each newly
			// added group id starts WWWLoader's group logging.
			if (groupDownloadProgress != null && !totalGroupDownloaded.ContainsKey(groupID))
			{
				totalGroupDownloaded.Add(groupID, 0L);
                WWWLoader.Instance.StartWWWLogGroup();
			}
		}
		
		public static void StopWWWLogGroup(int groupID)
		{
			if (!logWWW)
				return;
			bool removed = totalGroupDownloaded.Remove(groupID);
			// Loader logging stops only when the last tracked group is removed.
			if(removed && totalGroupDownloaded.Count == 0)
			{
				var logger = WWWLoader.Instance.GetComponent<WWWLogger>();
                WWWLoader.Instance.StopWWWLogGroup();
            }
		}

        internal static void WriteUpdateLog(string msg)
        {
            Debug.Log(msg);
            if (UpdateLogFile)
            {
                // When file logging is on, each message is also appended to updatelog.txt in the
                // writable path with a UTC timestamp.
                msg = string.Format("[{0}]{1}\n", DateTime.UtcNow, msg);
                File.AppendAllText(Path.Combine(GamePath.WritablePath, "updatelog.txt"), msg);
            }
        }

        public static bool useBestHTTP = false;


        public static bool UpdateLog = false;
        public static bool UpdateLogFile = false;

        public static float logWWWInterval = 1f;

        public static Action<int, int> groupDownloadProgress = null;
        public static Dictionary<int, long> totalGroupDownloaded = new Dictionary<int, long>();
        public static Dictionary<int, long> tempGroupDownloaded = new Dictionary<int, long>();

        private static string OnReceiveHTTPResponse(Uri uri, HTTPResponse response)
        {
            // Null signals success; any status other than 200 becomes an error string.
            if (response.StatusCode == 200)
            {
                return null;
            }
            else
            {
                return string.Format("[BestHTTP] {0} error response.StatusCode Code: {1}", uri, response.StatusCode);
            }
        }
        public const int BASE_GROUP = 0;
        public const string VERSION_CONFIG_GROUP_FMT = "g{0}";
        public const string server_filename = "assetbundleServerInfo.bytes";
        public const string local_filename = "localFileListVersion.bytes";

        public const string baseBundleName = "base.ab";

        internal static string OnBestHTTPReceived(HTTPRequest request)
        {
            string error = null;
            // Returns null only for a finished request whose response status is 200; both timeout
            // states produce the same message.
            switch (request.State)
            {
                // The request finished without any problem.
                case HTTPRequestStates.Finished:
                    error = OnReceiveHTTPResponse(request.Uri, request.Response);
                    break;

                // The request aborted, initiated by the user.
                case HTTPRequestStates.Aborted:
                    error = string.Format("[BestHTTP] {0} error {1}", request.Uri, "Request Aborted!");
                    break;

                // Connecting to the server is timed out.
                case HTTPRequestStates.ConnectionTimedOut:
                    error = string.Format("[BestHTTP] {0} error {1}", request.Uri, "Connection Timed Out!");
                    break;

                // The request didn't finished in the given time.
                case HTTPRequestStates.TimedOut:
                    error = string.Format("[BestHTTP] {0} error {1}", request.Uri, "Connection Timed Out!");
                    break;

                // The request finished with an unexpected error. The request's Exception property may contain more info about the error.
                default:
                    if (request.Exception == null)
                        error = string.Format("[BestHTTP] {0} error unknown", request.Uri);
                    else
                        error = string.Format("[BestHTTP] {0} error {1}", request.Uri, request.Exception.Message);
                    break;
            }
            return error;
        }
    }
}
