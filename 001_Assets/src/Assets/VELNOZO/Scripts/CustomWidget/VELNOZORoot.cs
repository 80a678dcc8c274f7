/*
 * Each frame, while ShowNetWorkStats is set, writes average upload and download rates and byte
 * totals from NetWorkUnit.NetTCP to a Text. The rates are averaged over the time since Start.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using AdvancedInspector;
using Assets.Scripts.Common;

namespace VELNOZO
{
    public class VELNOZORoot : MonoBehaviour
    {
        #region 网络

        [Inspect,Group("network")]
        public Text NetworkText;
        [Inspect, Group("network")]
        public bool ShowNetWorkStats;

       
        [Inspect, Group("network")]
        public float StartTime;
        #endregion

        #region 方法

        void Start()
        {
            StartTime = Time.time;
        }

        void Update()
        {
            if (!ShowNetWorkStats)
                return;
            var elapsedTime = Time.time - StartTime;
            // Skips the first frame, when Time.time still equals StartTime and the division would
            // be by zero.
            if (elapsedTime > 0)
            {
                // Bytes per second divided by 1024. For example, 204800 bytes over 10 s shows
                // 20.0K/s.
                var ups = NetWorkUnit.NetTCP.S_UPLOADED / elapsedTime / 1024;
                var downs = NetWorkUnit.NetTCP.S_DOWNLOADED / elapsedTime / 1024;
                NetworkText.text =
                    String.Format("↑{0:F1}K/s ↓{1:F1}K/s ↑{2}K ↓{3}K", ups, downs,
                        NetWorkUnit.NetTCP.S_UPLOADED / 1024, NetWorkUnit.NetTCP.S_DOWNLOADED / 1024);
               
            }


           
           
        }
        #endregion
    }
}
