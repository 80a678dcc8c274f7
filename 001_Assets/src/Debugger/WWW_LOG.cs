/*
 * Tracks downloads per backend for logging and adds each finished file's size to
 * UpdateDefines.totalGroupDownloaded. A start call records a request only when its group already
 * has a total entry. A finish call removes the first record holding the same request object and
 * adds the file size to that group's total. Start turns the component off unless
 * UpdateDefines.logWWW is set; that stops only Unity callbacks, and the public methods still work.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BestHTTP;

namespace UpdateSystem
{
public class WWWLogger : MonoBehaviour {

    public struct BestHttpLogStruct
    {
        public HTTPRequest downloader;
        public AssetBundleInfo dlcInfo;
    }

    public struct WWWLogStruct
    {
        public WWW downloader;
        public AssetBundleInfo dlcInfo;
    }

    private float timePassed;
    List<BestHttpLogStruct> m_bestHTTPLogList = new List<BestHttpLogStruct>();
    List<WWWLogStruct> m_wwwLogList = new List<WWWLogStruct>();

    void Start () {
        if (!UpdateDefines.logWWW)
        {
            this.enabled = false;
            return;
        }
	}

    public void StartWWWLog(HTTPRequest input, AssetBundleInfo dlc)
    {
        if (UpdateDefines.totalGroupDownloaded.ContainsKey(dlc.group))
        {
            m_bestHTTPLogList.Add(new BestHttpLogStruct() { downloader = input, dlcInfo = dlc });
        }
    }

    /// <summary>
    /// The total grows even when no matching record was found, as long as the group key exists; for
    /// example, a total of 1000 and a 500-byte file give 1500.
    /// </summary>
    public void FinishWWWLog(HTTPRequest input, AssetBundleInfo dlc)
    {
        for (Int32 i = 0; i < m_bestHTTPLogList.Count; i++)
        {
            if (m_bestHTTPLogList[i].downloader == input)
            {
                m_bestHTTPLogList.RemoveAt(i);
                break;
            }
        }

        if (UpdateDefines.totalGroupDownloaded.ContainsKey(dlc.group))
        {
            UpdateDefines.totalGroupDownloaded[dlc.group] += dlc.fileSize;
        }
    }

    public void StartWWWLog(WWW input, AssetBundleInfo dlc)
    {
        if (UpdateDefines.totalGroupDownloaded.ContainsKey(dlc.group))
        {
            m_wwwLogList.Add(new WWWLogStruct() { downloader = input, dlcInfo = dlc });
        }
    }

    public void FinishWWWLog(WWW input, AssetBundleInfo dlc)
    {
        for (Int32 i = 0; i < m_wwwLogList.Count; i++)
        {
            if (m_wwwLogList[i].downloader == input)
            {
                m_wwwLogList.RemoveAt(i);
                break;
            }
        }

        if (UpdateDefines.totalGroupDownloaded.ContainsKey(dlc.group))
        {
            UpdateDefines.totalGroupDownloaded[dlc.group] += dlc.fileSize;
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Only the list for the backend currently selected by useBestHTTP is cleared.
    /// </summary>
    public void Clear()
    {
        if (UpdateDefines.useBestHTTP)
        {
            m_bestHTTPLogList.Clear();   
        }
        else
        {
            m_wwwLogList.Clear();
        }
    }
}
}
