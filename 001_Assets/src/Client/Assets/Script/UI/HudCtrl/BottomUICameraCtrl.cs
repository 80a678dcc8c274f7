/*
 * Each frame, looks among the parent's children for a HUD name canvas and a floating-tip canvas,
 * caches each once found, switches it to ScreenSpaceCamera and points it at uicamera. After that,
 * each Update re-points a cached canvas at uicamera if its camera is missing or tagged
 * "UI_Camera", so any such camera swapped in elsewhere is replaced by the next frame.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 遍历父节点下的 canvas 设置uicamera
/// </summary>
public class BottomUICameraCtrl : MonoBehaviour 
{
    public Camera uicamera;
    public Canvas hudNameCanvas;
    public Canvas hudTipCanvas;

	void Update () 
    {
        if (hudNameCanvas == null)
        {
            // Until a canvas is found, this search repeats every Update: the plain clone name is
            // tried first, then the bundle-path clone name.
            Transform hpObj = this.transform.parent.Find("HUDHPNameCanvas(Clone)");
            if (hpObj == null)
            {
                // The bundle-path name contains slashes, which Transform.Find reads as a hierarchy
                // path, so children are compared by name one at a time instead.
                for (int i = 0; i < this.transform.parent.childCount; i++)
                {
                    Transform t = this.transform.parent.GetChild(i);
                    if (t.name == "preload/hud/hudhpnamecanvas.ab(Clone)")
                    {
                        hpObj = t;
                        break;
                    }
                }
            }
            if (hpObj != null)
            {
                hudNameCanvas = hpObj.GetComponent<Canvas>();
                hudNameCanvas.renderMode = RenderMode.ScreenSpaceCamera;
                hudNameCanvas.worldCamera = uicamera;
            }
        }
        if ( hudNameCanvas != null)
        {
            if( hudNameCanvas.worldCamera == null )
            {
                hudNameCanvas.worldCamera = uicamera;
            }
            // A camera tagged "UI_Camera" is swapped for uicamera; if uicamera itself carries that
            // tag, the same assignment simply repeats each frame.
            if (hudNameCanvas.worldCamera.tag == "UI_Camera")
            {
                hudNameCanvas.worldCamera = uicamera;
            }       
        }
        if (hudTipCanvas == null)
        {
            Transform obj = this.transform.parent.Find("HUDFlowCanvas(Clone)");
            if (obj == null)
            {
                for (int i = 0; i < this.transform.parent.childCount; i++)
                {
                    Transform t = this.transform.parent.GetChild(i);
                    if (t.name == "preload/hud/hudflowcanvas.ab(Clone)")
                    {
                        obj = t;
                        break;
                    }
                }
            }
            if (obj != null)
            {
                hudTipCanvas = obj.GetComponent<Canvas>();
                hudTipCanvas.renderMode = RenderMode.ScreenSpaceCamera;
                hudTipCanvas.worldCamera = uicamera;
            }
        }
        if (hudTipCanvas != null)
        {
            if (hudTipCanvas.worldCamera == null)
            {
                hudTipCanvas.worldCamera = uicamera;
            }
            if (hudTipCanvas.worldCamera.tag == "UI_Camera")
            {
                hudTipCanvas.worldCamera = uicamera;
            }
        }
	}
}
