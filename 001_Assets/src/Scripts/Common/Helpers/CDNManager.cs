/*
 * Downloads a file over HTTP with BestHTTP, checks its length and CRC, saves it under
 * GamePath.WritablePath, and reports the outcome through onDownload. Download builds a
 * DownloadTask and sends the request. OnFinished runs in the response callback and checks, in
 * order, the request state, the response status, the length and the CRC, stopping at the first
 * failure. Each outcome passes through Finish, which sets task.LastError before it calls
 * onDownload. The single CDNManager instance also holds the UnCompressManager that is used for
 * extracting downloads.
 */
using System;
using System.IO;
using BestHTTP;
using Common;
using CompressHelper;
using WebHelper;

namespace UpdateHelper
{
    public class CDNManager
    {
        static CDNManager s_Instance;

        readonly UnCompressManager m_UncompressMgr = new UnCompressManager();

        /// <summary>
        /// The instance is created on the first call and kept after that.
        /// </summary>
        public static CDNManager getInstance()
        {
            if (s_Instance == null)
            {
                s_Instance = new CDNManager();
            }
            return s_Instance;
        }

        public UnCompressManager UncompressMgr
        {
            get { return m_UncompressMgr; }
        }

        public void DownloadLarge(string url, string resourceName, string customID, OnDownloadDelegate onDownload, OnProgressDelegate onProgress, long fileLen, string fileCRC)
        {
            Download(url, resourceName, customID, onDownload, onProgress, fileLen, fileCRC);
        }

        /// <summary>
        /// Works the same as DownloadLarge, except that onProgress comes last in the parameter
        /// list; nothing differs by file size.
        /// </summary>
        public void DownloadSmall(string url, string resourceName, string customID, OnDownloadDelegate onDownload, long fileLen, string fileCRC, OnProgressDelegate onProgress)
        {
            Download(url, resourceName, customID, onDownload, onProgress, fileLen, fileCRC);
        }

        void Download(string url, string resourceName, string customID, OnDownloadDelegate onDownload, OnProgressDelegate onProgress, long fileLen, string fileCRC)
        {
            DownloadTask task = new DownloadTask();
            task.Url = url;
            // A null resourceName saves to the writable folder path itself, and a rooted
            // resourceName is used as it stands, as Path.Combine does.
            task.SavePath = Path.Combine(GamePath.WritablePath, resourceName ?? string.Empty);
            task.CustomID = customID;
            task.FileLength = fileLen;
            task.FileCRC = fileCRC;

            Uri uri;
            // A relative or malformed url fails at once: onDownload is called before Download
            // returns, and no request is sent.
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                Finish(task, onDownload, HTTPResponseStates.REQUEST_ERROR, "bad url " + url);
                return;
            }
            new HTTPRequest(uri, HTTPMethods.Get, (request, response) => OnFinished(task, request, response, onDownload, onProgress)).Send();
        }

        static void OnFinished(DownloadTask task, HTTPRequest request, HTTPResponse response, OnDownloadDelegate onDownload, OnProgressDelegate onProgress)
        {
            // Timeouts and aborts are told apart before the response is looked at.
            if (request.State == HTTPRequestStates.TimedOut || request.State == HTTPRequestStates.ConnectionTimedOut)
            {
                Finish(task, onDownload, HTTPResponseStates.TIMEOUT, "timed out " + task.Url);
                return;
            }
            if (request.State == HTTPRequestStates.Aborted)
            {
                Finish(task, onDownload, HTTPResponseStates.ABORTED, "aborted " + task.Url);
                return;
            }
            if (response == null)
            {
                Finish(task, onDownload, HTTPResponseStates.REQUEST_ERROR, request.Exception != null ? request.Exception.Message : "no response from " + task.Url);
                return;
            }
            // StateCode is set only once a response exists, so the failures above leave it at the
            // task's default.
            task.StateCode = response.StatusCode;
            if (!response.IsSuccess)
            {
                Finish(task, onDownload, HTTPResponseStates.HTTP_ERROR, string.Format("{0} {1} {2}", task.Url, response.StatusCode, response.Message));
                return;
            }
            byte[] data = response.Data ?? new byte[0];
            // Progress is reported once, with the whole body, after it has arrived and before the
            // checks below, so it fires even for a download that then fails them.
            if (onProgress != null)
            {
                onProgress(task, data.Length, data.Length);
            }
            // A FileLength of 0 or less skips the size check; with fileLen 1024, a 1000-byte body
            // fails with HTTP_ERROR.
            if (task.FileLength > 0 && data.Length != task.FileLength)
            {
                Finish(task, onDownload, HTTPResponseStates.HTTP_ERROR, string.Format("{0}: {1} bytes, expected {2}", task.Url, data.Length, task.FileLength));
                return;
            }
            long crc;
            // The CRC must be a decimal number, which is compared with the body's CRC-32. A value
            // that does not parse, such as one holding letters, counts as a mismatch, and an empty
            // or null value skips the check.
            if (!string.IsNullOrEmpty(task.FileCRC) && (!long.TryParse(task.FileCRC, out crc) || crc != UnCompressManager.CRC(data)))
            {
                Finish(task, onDownload, HTTPResponseStates.HTTP_ERROR, "crc mismatch " + task.Url);
                return;
            }
            try
            {
                // Any missing folders of the save path are created, and any write failure becomes
                // WRITE_ERROR instead of escaping the callback.
                string dir = Path.GetDirectoryName(task.SavePath);
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                File.WriteAllBytes(task.SavePath, data);
            }
            catch (Exception e)
            {
                Finish(task, onDownload, HTTPResponseStates.WRITE_ERROR, string.Format("unable to write {0}: {1}", task.SavePath, e.Message));
                return;
            }
            Finish(task, onDownload, HTTPResponseStates.SUCCESS, null);
        }

        /// <summary>
        /// LastError is set (null on success) before the callback, so onDownload can read it from
        /// the task.
        /// </summary>
        static void Finish(DownloadTask task, OnDownloadDelegate onDownload, HTTPResponseStates code, string error)
        {
            task.LastError = error;
            if (onDownload != null)
            {
                onDownload(task, code);
            }
        }
    }
}
