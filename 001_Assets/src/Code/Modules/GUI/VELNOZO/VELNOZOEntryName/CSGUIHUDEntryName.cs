/*
 * Passes an icon name on to its assigned image so a HUD entry shows that icon.
 */
using VELNOZO;
using UMTween;
using UnityEngine;
using UnityEngine.UI;

namespace VELNOZO
{
    public class CSGUIHUDEntryName : DelayKillSelf
    {
        public VELNOZOImage Icon;

        public void SetIcon(string name)
        {
            Icon.SetIcon(name);
        }
    }
}
