using UnityEngine;
using Framework;

public static class GameFrame
{
    // camera of the GUI, set by VELNOZOManager
    public static Camera UICamera;

    // the scene's camera root, set by MapCamera / ArenaCameraRoot while they live
    public static IMapCameraRoot mainMapCameraRoot;

    // set when the application quits; code run from destroy callbacks then skips its work
    public static bool IsAppQuitted = false;

    public static bool IsQuitted
    {
        get { return IsAppQuitted; }
    }

    public static Camera mainMapCamera
    {
        get
        {
            if (mainMapCameraRoot == null)
            {
                return null;
            }
            return mainMapCameraRoot.mapCamera;
        }
    }

    public static bool hasMapCamera
    {
        get { return mainMapCamera != null; }
    }

    public static bool hasUICamera
    {
        get { return UICamera != null; }
    }
}
