/*
 * Wraps one BestHTTP request whose result comes back as text through a single callback. Prepare
 * builds the request, SetRawData may set its body, and Send starts it. OnFinished turns the
 * request state into a response state, a received flag, a status code and a message.
 */
using System;
using System.Text;
using BestHTTP;

namespace WebHelper
{
    public class BestHTTPRequestText
    {
        public delegate void OnReceivedCallback(HTTPResponseStates state, bool response, int code, string message);

        const int HTTP_POST = 1;

        HTTPRequest m_Request;
        OnReceivedCallback m_Callback;

        public void Prepare(string url, int methodType, bool isKeepAlive, bool disableCache, OnReceivedCallback callback)
        {
            m_Callback = callback;
            Uri uri;
            // An invalid absolute URL leaves no request, and Send then reports a bad-url error
            // through the callback straight away.
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
            {
                m_Request = null;
                return;
            }
            // methodType 1 means POST; any other value sends GET.
            m_Request = new HTTPRequest(uri, methodType == HTTP_POST ? HTTPMethods.Post : HTTPMethods.Get, OnFinished);
        }

        public void SetRawData(string data, bool utf8, bool withBOM)
        {
            if (m_Request == null || data == null)
            {
                return;
            }
            Encoding encoding = utf8 ? (Encoding)new UTF8Encoding(withBOM) : Encoding.ASCII;
            // The UTF-8 byte order mark is three bytes and ASCII has none, so "ab" with utf8 and
            // withBOM set gives 5 bytes.
            byte[] preamble = encoding.GetPreamble();
            byte[] body = encoding.GetBytes(data);
            byte[] raw = new byte[preamble.Length + body.Length];
            Buffer.BlockCopy(preamble, 0, raw, 0, preamble.Length);
            Buffer.BlockCopy(body, 0, raw, preamble.Length, body.Length);
            m_Request.RawData = raw;
        }

        public void Send()
        {
            if (m_Request == null)
            {
                if (m_Callback != null)
                {
                    m_Callback(HTTPResponseStates.REQUEST_ERROR, false, 0, "bad url");
                }
                return;
            }
            m_Request.Send();
        }

        void OnFinished(HTTPRequest request, HTTPResponse response)
        {
            if (m_Callback == null)
            {
                return;
            }
            // The bool argument is true only when a response arrived; the code and the body come
            // from that response.
            if (request.State == HTTPRequestStates.TimedOut || request.State == HTTPRequestStates.ConnectionTimedOut)
            {
                m_Callback(HTTPResponseStates.TIMEOUT, false, 0, "timed out");
            }
            else if (request.State == HTTPRequestStates.Aborted)
            {
                m_Callback(HTTPResponseStates.ABORTED, false, 0, "aborted");
            }
            else if (response == null)
            {
                m_Callback(HTTPResponseStates.REQUEST_ERROR, false, 0, request.Exception != null ? request.Exception.Message : "no response");
            }
            else
            {
                // Unsuccessful responses still pass their status code and body text.
                m_Callback(response.IsSuccess ? HTTPResponseStates.SUCCESS : HTTPResponseStates.HTTP_ERROR, true, response.StatusCode, response.DataAsText);
            }
        }
    }
}
