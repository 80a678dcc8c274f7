/*
 * Shows the loading window on the same GameObject when it wakes, exposes itself as a static
 * Instance, and closes that window through CloseUI.
 */
using UnityEngine;
using Lua;

public class UIApplicationStartup : MonoBehaviour
{
    public static UIApplicationStartup Instance;
    private VELNOZOWindowLua m_applicationLoading;

    void Awake()
    {
        Instance = this;
        m_applicationLoading = gameObject.GetComponent<VELNOZOWindowLua>();
        m_applicationLoading.Show();
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void CloseUI()
    {
        m_applicationLoading.Close();
    }

}
