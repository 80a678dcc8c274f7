using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;

namespace Game.Tests
{
    // The game's start as the Player runs it (README "Start"), after an install: MainEntry, then the
    // Loading scene's objects in the Player's short form, built by the stand-in as the Player builds them.
    internal static class Boot
    {
        internal static readonly Dictionary<string, List<string>> Scenes = new Dictionary<string, List<string>>
        {
            { "Loading", new List<string> { "GameDLLBridge.GameDLLLoader,VELNOZO.VELNOZOMaskManager", "PoolSystem.ContainerObjectPoolManager" } },
        };

        internal static string RepositoryRoot()
        {
            string dir = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Game.sln")))
                dir = Path.GetDirectoryName(dir);
            return dir;
        }

        // Marks the install as done, then runs MainEntry through the loading for `frames` frames.
        internal static void Run(int frames, Dictionary<string, List<string>> scenes = null)
        {
            scenes = scenes ?? Scenes;
            ClearGame();
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", Path.Combine(RepositoryRoot(), "Assets"));
            LuaConst.luaDir = Path.Combine(RepositoryRoot(), "Assets", "StreamingAssets", "Lua");
            Engine.SceneLoading = scene =>
            {
                if (scene == "Loading")
                    new GameObject("SoundRoot");
                List<string> specs;
                if (scenes.TryGetValue(scene, out specs))
                    specs.ForEach(spec => SceneObjects.Build(SceneObjects.TypeNames(spec)[0], spec, Application.dataPath));
            };
            Common.GamePath.Init();
            AppDataModel.SetResourceVersion(1);
            AppDataModel.SetVersionJsonByKey("UnityEngine.version", 1);
            AppDataModel.SetOpenAppCount(1);
            UnityCommon.Singleton<LocalPersistences.LocalPersistence>._mInstance = null;
            new GameObject("MainEntry").AddComponent<MainEntry>();
            Engine.Run(frames);
        }

        // What Run set that outlives the engine's reset.
        internal static void Clear()
        {
            Engine.SceneLoading = null;
            Engine.Reset();
            ClearGame();
            Environment.SetEnvironmentVariable("UNITY_DATA_PATH", null);
        }

        // The game's own statics that one run of the program sets once: a test's boot starts without
        // what an earlier test's boot left (its Lua listeners, the body-part names, the saved data).
        static void ClearGame()
        {
            ApplicationStateController.CurrentState = ApplicationStateController.eApplicationState.eNone;
            GameCore.MsgDispatcher.Instance.OnDestroy();
            UnityCommon.Singleton<Framework.ScriptEventInterface>.Instance().DestroyLuaReference();
            UnityCommon.Singleton<NetWorkUnit.NetWorkProtocolParser>.Instance().OnLuaQuit();
            NetWorkUnit.NetworkManager.Instance.SetOnSocketReceviePacketDelegate(null);
            Helpers.DeviceHelper.SetCallbacks(null, null);
            ActorSystem.ActorModelBuilder.s_SlotToTag.Clear();
            ActorSystem.ActorModelBuilder.TagRenderBody_Parts.Clear();
            UnityCommon.Singleton<AssetBundleBuilder.AssetbundleProperty>.Instance().ImportentAssetBundlePreloadList.Clear();
            UnityCommon.Singleton<AssetBundleBuilder.AssetbundleProperty>.Instance().GeneralAssetBundlePreloadList.Clear();
            UnityCommon.Singleton<LocalPersistences.LocalPersistence>._mInstance = null;
            AppDataModel.SetAppConfig(null);
        }
    }
}
