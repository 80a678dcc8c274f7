/*
 * Shows one of two objects for an on or off state and, when a window is assigned, calls its Lua
 * function named for that state.
 */
using UnityEngine;
using UnityEngine.UI;
using Lua;
public class VELNOZOToggleActiveSprite : MonoBehaviour
{

    public GameObject m_ActiveObj;
    public string CallFuncActive;
    public GameObject m_NoActiveObj;
    public string CallFuncNoActive;
    public VELNOZOWindowLua m_ActiveWindow;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// True shows m_ActiveObj and hides m_NoActiveObj, and false does the reverse; objects that are
    /// not assigned are skipped.
    /// </summary>
    public void SetActiveImage(bool isShow)
    {
        if (isShow)
        {
            if (m_ActiveObj != null)
            {
                m_ActiveObj.SetActive(true);
            }
            if (m_NoActiveObj != null)
            {
                m_NoActiveObj.SetActive(false);
            }
            // An empty function name skips the call, so a state can change the visuals without
            // calling Lua.
            if(m_ActiveWindow!=null&&CallFuncActive!=string.Empty)
            {
                m_ActiveWindow.CallLuaFunction(CallFuncActive);
            }
        }
        else
        {
            if (m_ActiveObj != null)
            {
                m_ActiveObj.SetActive(false);
            }
            if (m_NoActiveObj != null)
            {
                m_NoActiveObj.SetActive(true);
            }
            if (m_ActiveWindow != null && CallFuncNoActive != string.Empty)
            {
                m_ActiveWindow.CallLuaFunction(CallFuncNoActive);
            }
        }
    }

}
