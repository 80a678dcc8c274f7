using UnityEngine;

namespace Lua
{
    public static partial class UIManager
    {
        public delegate void GameObjectLoaded(string name, GameObject go, string abname);

        // Lua callbacks for finished window and object loads.
        public static GameObjectLoaded sOnVELNOZOWindowLuaLoaded;
        public static GameObjectLoaded sOnVELNOZOPreloadWindowLuaLoaded;
        public static GameObjectLoaded sOnGameObjectLoaded;

        // Debug toasts (scene changes, asset releases...) are shown only when the app config turns them on.
        public static bool supportToastLog = false;

        public static void ToastLog(string message, float duration)
        {
            if (!supportToastLog)
            {
                return;
            }
            Debug.LogFormat("[Toast {0:0.#}s] {1}", duration, message);
        }
    }
}
