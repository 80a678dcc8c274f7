/*
 * Lazily created singleton with two release paths. One is a static unload of unreferenced engine
 * assets; the other is a forced release that also clears the memory manager and collects garbage.
 * Either path shows a toast when supportToastLog is on.
 */
using UnityEngine;

public class ReleaseAssetController
{
    public static bool supportToastLog = false;

    static ReleaseAssetController s_Instance;

    public static ReleaseAssetController Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new ReleaseAssetController();
            }
            return s_Instance;
        }
    }

    // The engine's unload of unreferenced assets; a coroutine can wait for the returned operation.
    public static AsyncOperation UnloadUnusedAssets()
    {
        if (supportToastLog)
        {
            Lua.UIManager.ToastLog("ReleaseAsset: UnloadUnusedAssets", 2f);
        }
        return Resources.UnloadUnusedAssets();
    }

    public void FroceReleaseAsset()
    {
        if (supportToastLog)
        {
            Lua.UIManager.ToastLog("ReleaseAsset: force release", 2f);
        }
        Common.MemoryManagement.Instance.ReleaseAll();
        // The unload is started but not awaited, so the GC.Collect below can run while it is still
        // in progress.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }
}
