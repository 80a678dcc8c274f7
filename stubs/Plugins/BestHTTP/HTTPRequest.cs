// Stand-in for BestHTTP's HTTPRequest, HTTPResponse and their enums and delegates (plug-in not available here): called members only. Requests go through HttpClient.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using UnityEngine;

namespace BestHTTP
{
    public enum HTTPMethods : byte
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch,
        Merge,
        Options
    }

    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPResponse
    {
        internal HTTPResponse(int statusCode, string message, byte[] data, Dictionary<string, List<string>> headers)
        {
            StatusCode = statusCode;
            Message = message;
            Data = data;
            Headers = headers;
        }

        public int StatusCode { get; private set; }

        public string Message { get; private set; }

        public bool IsSuccess
        {
            get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; }
        }

        public byte[] Data { get; private set; }

        public string DataAsText
        {
            get { return Data == null ? string.Empty : Encoding.UTF8.GetString(Data); }
        }

        public Dictionary<string, List<string>> Headers { get; private set; }
    }

    public sealed class HTTPRequest : IEnumerator, IEnumerator<HTTPRequest>
    {
        private byte[] formData;
        private string formContentType;

        public HTTPRequest(Uri uri)
            : this(uri, HTTPMethods.Get, null)
        {
        }

        public HTTPRequest(Uri uri, OnRequestFinishedDelegate callback)
            : this(uri, HTTPMethods.Get, callback)
        {
        }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
            Timeout = HTTPManager.RequestTimeout;
            ConnectTimeout = HTTPManager.ConnectTimeout;
            State = HTTPRequestStates.Initial;
        }

        public Uri Uri { get; set; }

        public HTTPMethods MethodType { get; set; }

        public OnRequestFinishedDelegate Callback { get; set; }

        public TimeSpan Timeout { get; set; }

        public TimeSpan ConnectTimeout { get; set; }

        public HTTPRequestStates State { get; internal set; }

        public HTTPResponse Response { get; internal set; }

        public Exception Exception { get; internal set; }

        public byte[] RawData { get; set; }

        public void SetFields(WWWForm wwwForm)
        {
            if (wwwForm == null)
            {
                formData = null;
                formContentType = null;
                return;
            }
            formData = wwwForm.data;
            string contentType;
            formContentType = wwwForm.headers != null && wwwForm.headers.TryGetValue("Content-Type", out contentType) ? contentType : "application/x-www-form-urlencoded";
        }

        public HTTPRequest Send()
        {
            return HTTPManager.SendRequest(this);
        }

        internal HttpRequestMessage BuildMessage()
        {
            var message = new HttpRequestMessage(new HttpMethod(MethodName(MethodType)), Uri);
            HttpContent content = null;
            if (RawData != null)
            {
                content = new ByteArrayContent(RawData);
            }
            else if (formData != null)
            {
                content = new ByteArrayContent(formData);
                content.Headers.TryAddWithoutValidation("Content-Type", formContentType);
            }
            message.Content = content;
            return message;
        }


        private static string MethodName(HTTPMethods method)
        {
            switch (method)
            {
                case HTTPMethods.Head:
                    return "HEAD";
                case HTTPMethods.Post:
                    return "POST";
                case HTTPMethods.Put:
                    return "PUT";
                case HTTPMethods.Delete:
                    return "DELETE";
                case HTTPMethods.Patch:
                    return "PATCH";
                case HTTPMethods.Merge:
                    return "MERGE";
                case HTTPMethods.Options:
                    return "OPTIONS";
                default:
                    return "GET";
            }
        }

        public object Current
        {
            get { return null; }
        }

        HTTPRequest IEnumerator<HTTPRequest>.Current
        {
            get { return this; }
        }

        public bool MoveNext()
        {
            return State < HTTPRequestStates.Finished;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
        }
    }
}
