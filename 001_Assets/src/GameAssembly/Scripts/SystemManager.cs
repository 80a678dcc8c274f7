/*
 * A lazily created singleton whose Init runs once: it sets the target frame rate to 30 and logs
 * the device model, device type and memory sizes.
 */
using UnityEngine;

public class SystemManager
{
    public const int DefaultFrameRate = 30;

    static SystemManager s_Instance;

    public static SystemManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new SystemManager();
            }
            return s_Instance;
        }
    }

    bool m_Initialized = false;

    public void Init()
    {
        // Later calls to Init return at once, so the frame rate and the log line are set only on
        // the first call.
        if (m_Initialized)
        {
            return;
        }
        m_Initialized = true;
        Application.targetFrameRate = DefaultFrameRate;
        Debug.LogFormat("SystemManager: device {0} ({1}), memory {2} MB, graphics memory {3} MB",
            SystemInfo.deviceModel, SystemInfo.deviceType, SystemInfo.systemMemorySize, SystemInfo.graphicsMemorySize);
    }
}
