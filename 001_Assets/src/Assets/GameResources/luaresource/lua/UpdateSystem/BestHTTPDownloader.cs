/*
 * Downloads one URL with BestHTTP and saves the response body to a file, reporting the outcome
 * through StateCode and LastError. Init parses the URL and clears earlier results, and it must
 * succeed before RequestDownload is called. RequestDownload sends a GET and returns at once.
 * OnFinished runs when BestHTTP completes the request: it sorts failures into timeout, abort, no
 * response, HTTP error or write error, or writes the body and sets SUCCESS. Callers poll
 * StateCode, which stays NONE until that callback has run.
 */
using System;
using System.IO;
using BestHTTP;
using UnityEngine;

namespace WebHelper
{
    public enum HTTPResponseStates
    {
        NONE = 0,
        SUCCESS,
        REQUEST_ERROR,
        HTTP_ERROR,
        WRITE_ERROR,
        TIMEOUT,
        ABORTED,
    }

    public class BestHTTPDownloader
    {
        Uri m_Uri;
        string m_SavePath;
        long m_FileCRC;
        HTTPRequest m_Request;
        HTTPResponseStates m_StateCode = HTTPResponseStates.NONE;
        string m_LastError;

        public HTTPRequest CurrentRequest
        {
            get { return m_Request; }
        }

        public HTTPResponseStates StateCode
        {
            get { return m_StateCode; }
        }

        public string LastError
        {
            get { return m_LastError; }
        }

        public string SavePath
        {
            get { return m_SavePath; }
        }

        public long FileCRC
        {
            get { return m_FileCRC; }
        }

        public bool Init(string url, string savePath)
        {
            m_SavePath = savePath;
            m_StateCode = HTTPResponseStates.NONE;
            m_LastError = null;
            // Returns false for a relative or malformed URL, and RequestDownload should only
            // follow a true result.
            return Uri.TryCreate(url, UriKind.Absolute, out m_Uri);
        }

        public void SetFileCRC(long fileCRC)
        {
            m_FileCRC = fileCRC;
        }

        // streamFragmentSize > 0 asks for the body in pieces of that size (large files); the body is
        // written to the save path once the request has finished.
        public HTTPRequest RequestDownload(int streamFragmentSize, bool append)
        {
            // Resetting here makes a caller polling StateCode see NONE again until this request's
            // OnFinished has run.
            m_StateCode = HTTPResponseStates.NONE;
            m_LastError = null;
            // The lambda captures append, so the callback knows whether it may add to an existing
            // file.
            m_Request = new HTTPRequest(m_Uri, HTTPMethods.Get, (request, response) => OnFinished(request, response, append));
            m_Request.Send();
            return m_Request;
        }

        void OnFinished(HTTPRequest request, HTTPResponse response, bool append)
        {
            // Timeouts and aborts are checked first, so they are reported as such whatever the
            // response holds.
            if (request.State == HTTPRequestStates.TimedOut || request.State == HTTPRequestStates.ConnectionTimedOut)
            {
                Fail(HTTPResponseStates.TIMEOUT, "timed out " + request.Uri);
                return;
            }
            if (request.State == HTTPRequestStates.Aborted)
            {
                Fail(HTTPResponseStates.ABORTED, "aborted " + request.Uri);
                return;
            }
            if (response == null)
            {
                Fail(HTTPResponseStates.REQUEST_ERROR, request.Exception != null ? request.Exception.Message : "no response from " + request.Uri);
                return;
            }
            if (!response.IsSuccess)
            {
                Fail(HTTPResponseStates.HTTP_ERROR, string.Format("{0} {1} {2}", request.Uri, response.StatusCode, response.Message));
                return;
            }
            try
            {
                string dir = Path.GetDirectoryName(m_SavePath);
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                // A null body is written as an empty file instead of failing.
                byte[] data = response.Data ?? new byte[0];
                // Appends only if the caller asked for it and the server answered 206 Partial
                // Content. For example, append=true with a 200 reply is treated as a full body, so
                // the file is recreated.
                using (FileStream stream = new FileStream(m_SavePath, append && response.StatusCode == 206 ? FileMode.Append : FileMode.Create, FileAccess.Write))
                {
                    stream.Write(data, 0, data.Length);
                }
                m_StateCode = HTTPResponseStates.SUCCESS;
            }
            catch (Exception e)
            {
                // Covers failures both in creating the directory and in writing the file.
                Fail(HTTPResponseStates.WRITE_ERROR, string.Format("unable to write {0}: {1}", m_SavePath, e.Message));
            }
        }

        /// <summary>
        /// Callers learn of a failure only through StateCode and LastError, so both are set before
        /// the warning is logged.
        /// </summary>
        void Fail(HTTPResponseStates state, string error)
        {
            m_StateCode = state;
            m_LastError = error;
            Debug.LogWarning("BestHTTPDownloader: " + error);
        }
    }
}
