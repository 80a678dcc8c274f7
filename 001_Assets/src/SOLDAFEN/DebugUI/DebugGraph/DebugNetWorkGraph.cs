/*
 * Feeds the base graph with network traffic. A coroutine started in Start wakes every SampleTime
 * seconds and records how much the NetTCP download and upload counters grew since the previous
 * tick, as a white and a yellow sample.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DebugNetworkGraph : DebugGraphBase
{
    public int LAST_S_UPLOADED;
    public int LAST_S_DOWNLOADED;
    protected override void Start()
    {
        base.Start();
        StartCoroutine(SampleFunction());
    }

    IEnumerator SampleFunction()
    {
        while (true)
        {
            yield return new WaitForSeconds(SampleTime);
            int dl = NetWorkUnit.NetTCP.S_DOWNLOADED - LAST_S_DOWNLOADED;
            int ul = NetWorkUnit.NetTCP.S_UPLOADED - LAST_S_UPLOADED;
            Samples.Add(new Sample { timestamp = Time.unscaledTime, value = dl, color = Color.white });
            Samples.Add(new Sample { timestamp = Time.unscaledTime, value = ul, color = Color.yellow });
            // Storing the current totals makes each later sample a per-interval delta; since both
            // fields start at 0, the first samples show the full totals.
            LAST_S_UPLOADED = NetWorkUnit.NetTCP.S_UPLOADED;
            LAST_S_DOWNLOADED = NetWorkUnit.NetTCP.S_DOWNLOADED;
        }
    }
}
