/*
 * Caches yield instructions so coroutines can reuse them instead of allocating new ones: one
 * shared WaitForEndOfFrame, and one WaitForSeconds per distinct duration.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Yielders
{
    static readonly WaitForEndOfFrame s_EndOfFrame = new WaitForEndOfFrame();
    static readonly Dictionary<float, WaitForSeconds> s_WaitForSeconds = new Dictionary<float, WaitForSeconds>();

    public static WaitForEndOfFrame EndOfFrame
    {
        get { return s_EndOfFrame; }
    }

    public static WaitForSeconds GetWaitForSeconds(float seconds)
    {
        WaitForSeconds wait;
        // The key is the exact float, so 0.1f and 0.1000001f get separate entries. Entries are
        // never removed.
        if (!s_WaitForSeconds.TryGetValue(seconds, out wait))
        {
            wait = new WaitForSeconds(seconds);
            s_WaitForSeconds.Add(seconds, wait);
        }
        return wait;
    }
}
