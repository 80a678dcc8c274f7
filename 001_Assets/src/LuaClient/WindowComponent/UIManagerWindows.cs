/*
 * Loads window prefabs from asset bundles and builds windows from them. LoadWindow and
 * PreLoadWindow share Load, which packs the name, the bundle and a preload flag into the loader's
 * argument array. OnWindowLoaded unpacks that array and hands the GameObject to either the preload
 * callback or the normal Lua callback. CreateWindow and CreateSubWindow then instantiate a prefab,
 * place it, and make sure it carries a VELNOZOWindowLua that records its bundle name. The HUD
 * helpers forward to their canvases when those exist.
 */
using AssetBundleBuilder;
using Loaders;
using UnityEngine;
using VELNOZO;

namespace Lua
{
    public static partial class UIManager
    {
        public delegate void VELNOZOWindowLuaLoaded(string name, VELNOZOWindowLua window, string abname);

        /// <summary>
        /// Counts up from zero, so the first Load returns 1.
        /// </summary>
        static int sLoadID;

        public static int LoadWindow(string name, string abname, string assetName, bool cache, bool important)
        {
            return Load(name, abname, assetName, cache, important, false);
        }

        public static void PreLoadWindow(string name, string abname, string assetName, bool cache, bool important)
        {
            Load(name, abname, assetName, cache, important, true);
        }

        static int Load(string name, string abname, string assetName, bool cache, bool important, bool preload)
        {
            int id = ++sLoadID;
            object[] args = new object[] { name, abname, preload };
            // cache maps to 1 or 0. Important loads go at eImportant and the rest at eMid.
            AssetLoader.LoadAssetAsGameObject(args, abname, assetName, false, cache ? 1 : 0, OnWindowLoaded, null,
                important ? eABLoadPriority.eImportant : eABLoadPriority.eMid);
            return id;
        }

        static void OnWindowLoaded(object[] args, GameObject go, IAssetRef assetRef)
        {
            string name = (string)args[0];
            string abname = (string)args[1];
            GameObjectLoaded callback = (bool)args[2] ? sOnVELNOZOPreloadWindowLuaLoaded : sOnVELNOZOWindowLuaLoaded;
            // A missing object is logged, but the callback still runs, with null.
            if (go == null)
            {
                Debug.LogErrorFormat("UIManager: window {0} not found in {1}", name, abname);
            }
            if (callback != null)
            {
                callback(name, go, abname);
            }
        }

        // Makes the window of the prefab on the canvas of that index (the UI root when it has none).
        public static VELNOZOWindowLua CreateWindow(GameObject prefab, int layer, string abname)
        {
            GameObject go = Object.Instantiate(prefab);
            // Drops the (Clone) suffix that Instantiate adds, so the object keeps the prefab's
            // name.
            go.name = prefab.name;
            if (VELNOZOManager.Instance != null)
            {
                // Without a VELNOZOManager the window stays at the scene root, yet CanvasIndex is
                // still set.
                VELNOZOManager.Instance.AddUIToCanvas(go.transform, layer);
            }
            VELNOZOWindowLua window = WindowOf(go, abname);
            window.CanvasIndex = layer;
            return window;
        }

        public static VELNOZOWindowLua CreateSubWindow(GameObject prefab, Transform parent, string abname)
        {
            GameObject go = Object.Instantiate(prefab);
            go.name = prefab.name;
            // Passing false keeps the prefab's local position, rotation and scale under the new
            // parent.
            go.transform.SetParent(parent, false);
            return WindowOf(go, abname);
        }

        static VELNOZOWindowLua WindowOf(GameObject go, string abname)
        {
            // Reuses the prefab's own component and adds one only when it has none.
            VELNOZOWindowLua window = go.GetComponent<VELNOZOWindowLua>();
            if (window == null)
            {
                window = go.AddComponent<VELNOZOWindowLua>();
            }
            window.refAssetBundleName = abname;
            return window;
        }

        // Fills the HUD pool of that entity type with count objects.
        public static void PreloadHUD(int typeIndex, int count)
        {
            if (HUDCanvas.Instance != null)
            {
                HUDCanvas.Instance.PreloadHUD(typeIndex, count);
            }
        }

        // Fills the pool of floating texts of that kind, under the HUD root of that index.
        public static void PreloadHUDFlowText(int which, int count, int parent)
        {
            if (CSGUIHUDTextCanvas.Instance != null)
            {
                // Argument order differs here: count comes first, then the kind, then the parent
                // index.
                CSGUIHUDTextCanvas.Instance.PreloadSpriteText(count, which, parent);
            }
        }
    }
}
