// Stand-in for BestHTTP's HTTPManager and its update delegator (plug-in not available here): sends through HttpClient, finishes requests on the main thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
    [AddComponentMenu("")]
    public sealed class HTTPUpdateDelegator : MonoBehaviour
    {
        private void Update()
        {
            HTTPManager.OnUpdate();
        }

        private void OnDestroy()
        {
            HTTPManager.DelegatorDestroyed(this);
        }
    }

    public static class HTTPManager
    {
        private static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { ConnectTimeout = System.Threading.Timeout.InfiniteTimeSpan }) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        private static readonly ConcurrentQueue<System.Action> mainThread = new ConcurrentQueue<System.Action>();
        private static HTTPUpdateDelegator delegator;
        private static int generation;

        public static TimeSpan RequestTimeout = TimeSpan.FromSeconds(60);
        public static TimeSpan ConnectTimeout = TimeSpan.FromSeconds(20);

        public static HTTPRequest SendRequest(HTTPRequest request)
        {
            if (request.State == HTTPRequestStates.Queued || request.State == HTTPRequestStates.Processing)
            {
                return request;
            }
            EnsureDelegator();
            request.Response = null;
            request.Exception = null;
            request.State = HTTPRequestStates.Processing;
            if (request.Uri != null && request.Uri.IsAbsoluteUri && request.Uri.IsFile)
            {
                Task.Run(() => ReadFile(request));
            }
            else
            {
                Task.Run(() => Process(request));
            }
            return request;
        }

        public static void OnUpdate()
        {
            System.Action action;
            while (mainThread.TryDequeue(out action))
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void DelegatorDestroyed(HTTPUpdateDelegator destroyed)
        {
            if (!ReferenceEquals(delegator, destroyed))
            {
                return;
            }
            delegator = null;
            generation++;
            System.Action dropped;
            while (mainThread.TryDequeue(out dropped))
            {
            }
        }

        private static void EnsureDelegator()
        {
            if (delegator != null)
            {
                return;
            }
            var go = new GameObject("HTTP Update Delegator");
            delegator = go.AddComponent<HTTPUpdateDelegator>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }

        private static void ReadFile(HTTPRequest request)
        {
            try
            {
                string path = request.Uri.LocalPath;
                byte[] data = File.ReadAllBytes(path);
                var headers = new Dictionary<string, List<string>> { { "content-length", new List<string> { data.Length.ToString() } } };
                Finish(request, HTTPRequestStates.Finished, new HTTPResponse(200, "OK", data, headers), null);
            }
            catch (Exception e)
            {
                Finish(request, HTTPRequestStates.Finished, new HTTPResponse(404, "Not Found", new byte[0], new Dictionary<string, List<string>>()), e is FileNotFoundException || e is DirectoryNotFoundException ? null : e);
            }
        }

        private static async Task Process(HTTPRequest request)
        {
            var timeout = new CancellationTokenSource();
            if (request.Timeout > TimeSpan.Zero)
            {
                timeout.CancelAfter(request.Timeout);
            }
            var connect = new CancellationTokenSource();
            if (request.ConnectTimeout > TimeSpan.Zero)
            {
                connect.CancelAfter(request.ConnectTimeout);
            }
            bool headersReceived = false;
            using (CancellationTokenSource linked = CancellationTokenSource.CreateLinkedTokenSource(timeout.Token, connect.Token))
            {
                try
                {
                    using (HttpRequestMessage message = request.BuildMessage())
                    using (HttpResponseMessage response = await client.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, linked.Token).ConfigureAwait(false))
                    {
                        headersReceived = true;
                        connect.CancelAfter(System.Threading.Timeout.InfiniteTimeSpan);
                        var body = new MemoryStream();
                        using (Stream stream = await response.Content.ReadAsStreamAsync(linked.Token).ConfigureAwait(false))
                        {
                            var buffer = new byte[64 * 1024];
                            int read;
                            while ((read = await stream.ReadAsync(buffer, 0, buffer.Length, linked.Token).ConfigureAwait(false)) > 0)
                            {
                                body.Write(buffer, 0, read);
                            }
                        }
                        var headers = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
                        foreach (var pair in response.Headers.Concat(response.Content.Headers))
                        {
                            headers[pair.Key.ToLowerInvariant()] = pair.Value.ToList();
                        }
                        var result = new HTTPResponse((int)response.StatusCode, response.ReasonPhrase ?? string.Empty, body.ToArray(), headers);
                        Finish(request, HTTPRequestStates.Finished, result, null);
                    }
                }
                catch (Exception e)
                {
                    HTTPRequestStates state;
                    if (timeout.IsCancellationRequested)
                    {
                        state = HTTPRequestStates.TimedOut;
                    }
                    else if (connect.IsCancellationRequested && !headersReceived)
                    {
                        state = HTTPRequestStates.ConnectionTimedOut;
                    }
                    else
                    {
                        state = HTTPRequestStates.Error;
                    }
                    Finish(request, state, null, state == HTTPRequestStates.Error ? e : null);
                }
                finally
                {
                    timeout.Dispose();
                    connect.Dispose();
                }
            }
        }

        private static void Enqueue(System.Action action)
        {
            int current = generation;
            mainThread.Enqueue(() =>
            {
                if (current == generation)
                {
                    action();
                }
            });
        }

        private static void Finish(HTTPRequest request, HTTPRequestStates state, HTTPResponse response, Exception exception)
        {
            Enqueue(() =>
            {
                request.Response = response;
                request.Exception = exception;
                request.State = state;
                if (request.Callback != null)
                {
                    request.Callback(request, response);
                }
            });
        }
    }
}
