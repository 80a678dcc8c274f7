/*
 * Sends fire-and-forget POSTs through WWWRequest; the callback discards both the result and the
 * error, and the request id is not kept.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityCommon;

namespace UpdateSystem
{
    public class WWWRequest_BISystem : SharedSingletonBehaviour<WWWRequest_BISystem>
    {
        public void HttpPostRequest(string url, Dictionary<string, string> postData)
        {
            WWWRequest.Instance.HttpPostRequest(url, postData, BISystem_Callback);
        }

        void BISystem_Callback(string result, string error)
        {

        }
    }
}
