/*
 * Runs HTTP GET and POST requests as coroutines, through BestHTTP or WWW depending on
 * UpdateDefines.useBestHTTP, and hands the response text and error to an optional callback. Each
 * request gets an increasing integer id, and its coroutine is stored under that id so
 * CancelHttpRequest can stop it; a cancelled request does not call its callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using VELNOZO;
using UnityCommon;
using BestHTTP;

namespace UpdateSystem
{
    public class WWWRequest : SharedSingletonBehaviour<WWWRequest>
    {
        /// <summary>
        /// Last id handed out; ids start at 1 and rise with every request, GET or POST.
        /// </summary>
        private int m_guid = 0;
        private Dictionary<int, Coroutine> m_Requests = new Dictionary<int, Coroutine>();

        /// <summary>
        /// Returns the new id, which the caller keeps in order to cancel the request.
        /// </summary>
        public int HttpPostRequest(string url, Dictionary<string, string> postData, Action<string, string> callback = null)
        {
            ++m_guid;
            Coroutine request = StartCoroutine(Post(m_guid, url, postData, callback));
            m_Requests.Add(m_guid, request);
            return this.m_guid;
        }

        public int HttpGetRequest(string url, Action<string, string> callback = null)
        {
            ++m_guid;
            Coroutine request = StartCoroutine(Get(m_guid, url, callback));
            m_Requests.Add(m_guid, request);
            return this.m_guid;
        }

        IEnumerator Post(int guid, string url, Dictionary<string, string> postData, Action<string, string> callback = null)
        {
            string error = null;
            string text = null;
            if (UpdateDefines.useBestHTTP)
            {
                Uri uri = null;
                if (Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out uri))
                {
                    HTTPRequest bestRequest = new HTTPRequest(uri);
                    bestRequest.MethodType = HTTPMethods.Post;
                    // With null postData the BestHTTP request is sent without form fields.
                    if (postData != null)
                    {
                        WWWForm form = new WWWForm();
                        foreach (var pair in postData)
                        {
                            form.AddField(pair.Key, pair.Value);
                        }
                        bestRequest.SetFields(form);
                    }

                    bestRequest.Send();
                    yield return bestRequest;
                    // OnBestHTTPReceived turns the finished request into an error string; the text
                    // is read only when that string is null or empty.
                    error = UpdateDefines.OnBestHTTPReceived(bestRequest);
                    if (String.IsNullOrEmpty(error))
                    {
                        text = bestRequest.Response.DataAsText;
                    }
                }
                else
                {
                    error = string.Format("Uri.TryCreate failed {0}", url);
                }
            }
            else
            {
                WWW www = null;
                if (postData != null)
                {
                    // The fields are sent as a WWW form; the WWW is disposed after its error and
                    // text have been copied out.
                    WWWForm form = new WWWForm();
                    foreach (var pair in postData)
                    {
                        form.AddField(pair.Key, pair.Value);
                    }
                    www = new WWW(url, form);
                }
                else
                {
                    www = new WWW(url);
                }
                yield return www;
                error = www.error;
                text = www.text;
                www.Dispose();
            }
            // Post logs an error on both backends, while Get logs one only on the WWW backend.
            if (error != null)
            {
                Debug.LogErrorFormat("error is :{0}", error);
            }

            // The id is removed before the callback runs, so cancelling it from inside the
            // callback has no effect.
            m_Requests.Remove(guid);

            if (callback != null)
            {
                // The callback receives the text first, then the error; the text stays null when
                // the BestHTTP path fails.
                callback(text, error);
            }
        }

        IEnumerator Get(int guid, string url, Action<string, string> callback = null)
        {
            string error = null;
            string text = null;
            if (UpdateDefines.useBestHTTP)
            {
                Uri uri = null;
                if (Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out uri))
                {
                    HTTPRequest bestRequest = new HTTPRequest(uri);
                    bestRequest.MethodType = HTTPMethods.Get;
                    bestRequest.Send();
                    yield return bestRequest;
                    error = UpdateDefines.OnBestHTTPReceived(bestRequest);
                    if (String.IsNullOrEmpty(error))
                    {
                        text = bestRequest.Response.DataAsText;
                    }
                }
                else
                {
                    error = string.Format("Uri.TryCreate failed {0}", url);
                }
            }
            else
            {
                WWW www = new WWW(url);
                yield return www;
                error = www.error;
                text = www.text;
                www.Dispose();

                if (error != null)
                {
                    Debug.LogErrorFormat("{0} error is :{1}", url, error);
                }
            }

            m_Requests.Remove(guid);

            if (callback != null)
            {
                callback(text, error);
            }
        }

        /// <summary>
        /// Unknown or already finished ids are ignored; after StopCoroutine the callback is not
        /// called.
        /// </summary>
        public void CancelHttpRequest(int id)
        {
            Coroutine request = null;
            if (this.m_Requests.TryGetValue(id, out request))
            {
                StopCoroutine(request);
                this.m_Requests.Remove(id);
            }
        }

        /// <summary>
        /// StopAllCoroutines stops every coroutine on this component, including any that these
        /// methods did not start.
        /// </summary>
        public void CancelAllHttpRequest()
        {
            m_Requests.Clear();
            StopAllCoroutines();
        }
    }
}
