/*
 * Loads game script types either from an assembly read at runtime out of an asset bundle or from
 * the assemblies already loaded, and attaches the update component to this object. Start sets the
 * shared static assembly and LoadScriptType. The static GetType then searches that assembly, falls
 * back to Type.GetType until the assembly is set, and caches each type it finds by name.
 */
namespace GameDLLBridge
{
    using BehaviorDesigner.Runtime;
    using BehaviorDesigner.Runtime.Tasks;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using UnityEngine;

    public class GameDLLLoader : MonoBehaviour
    {
        public string DLLAssetBundleName;
        public string DLLAssetName;
        public string DLLLoadScriptClassName = "GameDLL.LoadingScript";
        public string DLLUpdateScriptClassName = "GameDLL.UpdateScript";
        public bool LoadFromDLL = false;
        [SerializeField]
        public Transform[] prefabs;
        public Component gameDLLComponent;

        [HideInInspector]
        private static Assembly s_gameDLLAssembly;
        [HideInInspector]
        public static Type LoadScriptType;

        /// <summary>
        /// Holds found types only. A name that fails to resolve is not stored, so every later
        /// lookup repeats the search and logs again.
        /// </summary>
        private static Dictionary<string, Type> s_typeLookup = new Dictionary<string, Type>();

        public static Type GetType(string className)
        {
            Type t = null;
            if (s_typeLookup.TryGetValue(className, out t))
            {
                return t;
            }

            // Lookups made before Start has loaded the bundle assembly go through Type.GetType,
            // and their results stay cached after it loads.
            t = s_gameDLLAssembly != null ? s_gameDLLAssembly.GetType(className) : Type.GetType(className);
            if (t == null)
            {
                Debug.LogErrorFormat("GetType {0} not found", className);
                return null;
            }
            s_typeLookup.Add(className, t);
            return t;
        }

        private void Awake()
        {
            // Keeps the loader, and the update component added to it, alive across scene loads.
            DontDestroyOnLoad(gameObject);
        }

        private IEnumerator Start()
        {
            string DLLBundlePath = AppDataModel.AppConfig_GetString("DLLAssetBundleName", string.Empty);
            DLLAssetBundleName = DLLBundlePath;
            // Code is loaded from the bundle only on Android with a configured bundle name; other
            // platforms and an empty setting use types already present.
            if (Application.platform == RuntimePlatform.Android && !string.IsNullOrEmpty(DLLAssetBundleName))
            {
                DLLAssetBundleName = Common.GamePath.WritableAssetBundlePath + DLLAssetBundleName;
                TextAsset DLLTextAsset = null;
                AssetBundleCreateRequest assetBundleCreateRequest = null;
                assetBundleCreateRequest = AssetBundle.LoadFromFileAsync(DLLAssetBundleName);
                yield return assetBundleCreateRequest;
                DLLTextAsset = assetBundleCreateRequest.assetBundle.LoadAsset<TextAsset>(DLLAssetName);
                s_gameDLLAssembly = Assembly.Load(DLLTextAsset.bytes);
                // This runs after Assembly.Load has read the bytes, because unloading with true
                // also destroys the loaded TextAsset.
                assetBundleCreateRequest.assetBundle.Unload(true);
                LoadScriptType = s_gameDLLAssembly.GetType(DLLLoadScriptClassName);
                gameDLLComponent = gameObject.AddComponent(s_gameDLLAssembly.GetType(DLLUpdateScriptClassName));
            }
            else
            {
                LoadScriptType = Type.GetType(DLLLoadScriptClassName);
                gameObject.AddComponent(Type.GetType(DLLUpdateScriptClassName));
            }
        }
    }

}
