// Stand-in for Unity's UnityEngine.WWW and UnityEngine.WWWForm (engine not available here): reads file:// URLs and plain paths
// from disk and http(s) on loopback; done after at least one frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.StandIn;

namespace UnityEngine.StandIn
{
    internal sealed class Download
    {
        private static readonly HttpClient s_Http = new HttpClient();

        private readonly int m_StartFrame;
        private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
        private volatile bool m_Finished;

        public byte[] Bytes = new byte[0];
        public string Error;

        public Download(string url, string method, byte[] body, Dictionary<string, string> headers)
        {
            m_StartFrame = Time.frameCount;
            string scheme = SchemeOf(url);
            if (scheme == "http" || scheme == "https")
            {
                Uri uri;
                if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
                {
                    Fail("Malformed URL");
                    return;
                }
                // Any http or https host other than loopback fails at once with this error, unlike
                // Unity, which connects to remote hosts.
                if (!uri.IsLoopback)
                {
                    Fail("Cannot connect to destination host");
                    return;
                }
                Task.Run(() => Http(uri, method, body, headers));
                return;
            }
            string path;
            if (scheme == "file")
            {
                Uri uri;
                path = Uri.TryCreate(url, UriKind.Absolute, out uri) ? uri.LocalPath : Uri.UnescapeDataString(url.Substring("file://".Length));
            }
            else if (scheme == null)
            {
                path = url;
            }
            else
            {
                Fail("Unsupported protocol");
                return;
            }
            try
            {
                Bytes = File.ReadAllBytes(path);
            }
            catch (Exception)
            {
                Error = "Couldn't open file " + path;
            }
            m_Finished = true;
        }

        private static string SchemeOf(string url)
        {
            if (string.IsNullOrEmpty(url))
                return null;
            int colon = url.IndexOf("://", StringComparison.Ordinal);
            if (colon <= 1)
                return null;
            return url.Substring(0, colon).ToLowerInvariant();
        }

        private void Fail(string error)
        {
            Error = error;
            m_Finished = true;
        }

        private async Task Http(Uri uri, string method, byte[] body, Dictionary<string, string> headers)
        {
            try
            {
                using (var request = new HttpRequestMessage(new HttpMethod(method), uri))
                {
                    string contentType = null;
                    if (headers != null)
                    {
                        foreach (KeyValuePair<string, string> h in headers)
                        {
                            if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
                                contentType = h.Value;
                            else
                                request.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                    }
                    if (body != null)
                    {
                        request.Content = new ByteArrayContent(body);
                        request.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                    }
                    using (HttpResponseMessage response = await s_Http.SendAsync(request, m_Cancel.Token).ConfigureAwait(false))
                    {
                        Bytes = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        if (!response.IsSuccessStatusCode)
                            Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Error = "Request aborted";
            }
            catch (Exception e)
            {
                Error = e.InnerException != null ? e.InnerException.Message : e.Message;
            }
            m_Finished = true;
        }

        public bool IsDone
        {
            get { return m_Finished && Time.frameCount > m_StartFrame; }
        }

        public void Abort()
        {
            if (m_Finished)
                return;
            m_Cancel.Cancel();
        }
    }
}

namespace UnityEngine
{
    public class WWWForm
    {
        private readonly List<KeyValuePair<string, object>> m_Fields = new List<KeyValuePair<string, object>>();
        private readonly List<string[]> m_FileInfo = new List<string[]>();
        private readonly string m_Boundary = "----UnityFormBoundary" + Guid.NewGuid().ToString("N");
        private bool m_Multipart;

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(new KeyValuePair<string, object>(fieldName, value ?? string.Empty));
            m_FileInfo.Add(null);
        }

        public void AddBinaryData(string fieldName, byte[] contents)
        {
            AddBinaryData(fieldName, contents, null, null);
        }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            m_Multipart = true;
            m_Fields.Add(new KeyValuePair<string, object>(fieldName, contents ?? new byte[0]));
            m_FileInfo.Add(new[] { fileName ?? fieldName + ".dat", mimeType ?? "application/octet-stream" });
        }

        public Dictionary<string, string> headers
        {
            get
            {
                var result = new Dictionary<string, string>();
                result["Content-Type"] = m_Multipart ? "multipart/form-data; boundary=\"" + m_Boundary + "\"" : "application/x-www-form-urlencoded";
                return result;
            }
        }

        public byte[] data
        {
            get
            {
                if (!m_Multipart)
                {
                    var sb = new StringBuilder();
                    foreach (KeyValuePair<string, object> f in m_Fields)
                    {
                        if (sb.Length > 0)
                            sb.Append('&');
                        sb.Append(WWW.EscapeURL(f.Key)).Append('=').Append(WWW.EscapeURL((string)f.Value));
                    }
                    return Encoding.UTF8.GetBytes(sb.ToString());
                }
                using (var stream = new MemoryStream())
                {
                    for (int i = 0; i < m_Fields.Count; i++)
                    {
                        KeyValuePair<string, object> f = m_Fields[i];
                        string[] file = m_FileInfo[i];
                        var head = new StringBuilder();
                        head.Append("--").Append(m_Boundary).Append("\r\n");
                        if (file == null)
                        {
                            head.Append("Content-Disposition: form-data; name=\"").Append(f.Key).Append("\"\r\n");
                            head.Append("Content-Type: text/plain; charset=\"utf-8\"\r\n\r\n");
                        }
                        else
                        {
                            head.Append("Content-Disposition: form-data; name=\"").Append(f.Key).Append("\"; filename=\"").Append(file[0]).Append("\"\r\n");
                            head.Append("Content-Type: ").Append(file[1]).Append("\r\n\r\n");
                        }
                        byte[] headBytes = Encoding.UTF8.GetBytes(head.ToString());
                        stream.Write(headBytes, 0, headBytes.Length);
                        byte[] body = file == null ? Encoding.UTF8.GetBytes((string)f.Value) : (byte[])f.Value;
                        stream.Write(body, 0, body.Length);
                        stream.Write(new byte[] { 13, 10 }, 0, 2);
                    }
                    byte[] tail = Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n");
                    stream.Write(tail, 0, tail.Length);
                    return stream.ToArray();
                }
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private readonly string m_Url;
        private readonly Download m_Download;
        private string m_Text;
        private Texture2D m_Texture;

        public WWW(string url)
        {
            m_Url = url;
            m_Download = new Download(url, "GET", null, null);
        }

        public WWW(string url, WWWForm form)
        {
            m_Url = url;
            m_Download = new Download(url, "POST", form == null ? null : form.data, form == null ? null : form.headers);
        }

        public WWW(string url, byte[] postData)
        {
            m_Url = url;
            m_Download = new Download(url, postData == null ? "GET" : "POST", postData, null);
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            m_Url = url;
            m_Download = new Download(url, postData == null ? "GET" : "POST", postData, headers);
        }

        public bool isDone
        {
            get { return m_Download.IsDone; }
        }

        public override bool keepWaiting
        {
            get { return !m_Download.IsDone; }
        }

        public float progress
        {
            // Reports only 0 or 1, unlike Unity, which reports fractional progress while the
            // download runs.
            get { return isDone ? 1f : 0f; }
        }

        public string error
        {
            get { return isDone ? m_Download.Error : null; }
        }

        public byte[] bytes
        {
            get { return isDone ? m_Download.Bytes : new byte[0]; }
        }

        public int bytesDownloaded
        {
            get { return bytes.Length; }
        }

        public string text
        {
            get
            {
                if (!isDone)
                    return string.Empty;
                if (m_Text == null)
                {
                    byte[] data = m_Download.Bytes;
                    int skip = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0;
                    m_Text = Encoding.UTF8.GetString(data, skip, data.Length - skip);
                }
                return m_Text;
            }
        }

        public Texture2D texture
        {
            get
            {
                // Gives a placeholder texture and never decodes the downloaded bytes, unlike
                // Unity, which builds the texture from the image data.
                if (m_Texture == null)
                    m_Texture = Engine.CreatePlaceholder(typeof(Texture2D), m_Url ?? string.Empty) as Texture2D;
                return m_Texture;
            }
        }

        public AssetBundle assetBundle
        {
            // Always null in this stub, unlike Unity, which loads an asset bundle from the
            // downloaded data.
            get { return null; }
        }

        public void Dispose()
        {
            m_Download.Abort();
        }

        public static string EscapeURL(string s)
        {
            return s == null ? null : WebUtility.UrlEncode(s);
        }

    }
}
