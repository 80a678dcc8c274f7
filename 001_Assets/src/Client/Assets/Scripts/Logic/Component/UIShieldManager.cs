/*
 * Toggles UI visibility in two ways: SetVisibleState activates or deactivates the HUD text canvas,
 * HUD canvas and system message tip found under the VELNOZOManager object, while
 * SetAllVisibleState masks or unmasks windows through VELNOZOMaskManager. Each returns false and
 * changes nothing when its manager instance is null.
 */
using UnityEngine;
using VELNOZO;
using CoClass;
using ConfigData;
using Common;

public class UIShieldManager : MonoBehaviour
{
    /// <summary>
    /// 设置是否可见，默认情况同时屏蔽Hud
    /// </summary>
    /// <returns><c>true</c>, if visible state as a whole was setd, <c>false</c> otherwise.</returns>
    public bool SetVisibleState(bool isVisible)
    {
        bool result = false;
        if (VELNOZOManager.Instance != null)
        {
            // The true argument includes inactive children, so components hidden by an earlier
            // call can still be found and shown again.
            CSGUIHUDTextCanvas hudText = VELNOZOManager.Instance.gameObject.GetComponentInChildren<CSGUIHUDTextCanvas>(true);
            HUDCanvas hudCavans = VELNOZOManager.Instance.gameObject.GetComponentInChildren<HUDCanvas>(true);
            SystemMsgTip msgTip = VELNOZOManager.Instance.gameObject.GetComponentInChildren<SystemMsgTip>(true);
            // All three must be found; if any is missing, none is toggled and the result stays
            // false.
            if ((null != hudText) && (null != hudCavans)&&(null != msgTip))
            {
                result = true;
                hudText.gameObject.SetActive(isVisible);
                hudCavans.gameObject.SetActive(isVisible);
                msgTip.gameObject.SetActive(isVisible);
            }
        }
        return result;
    }

    /// <summary>
    /// 是否将所有UI屏蔽，包括弹窗和主界面，以及HUD
    /// </summary>
    public bool SetAllVisibleState(bool isVisible)
    {
        bool result = false;

        if (VELNOZOMaskManager.Instance != null) 
        {
            // True only means the mask manager exists; the outcome of the mask call is not
            // checked.
            result = true;

            if (isVisible)
            {
                VELNOZOMaskManager.Instance.UnMaskWindow(new GUIWindowType[]{GUIWindowType.None});
            }
            else 
            {
                VELNOZOMaskManager.Instance.MaskWindow(new GUIWindowType[]{GUIWindowType.None});
            }
        }
        return result;
    }
}
