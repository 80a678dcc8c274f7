// Stand-in for Unity's UnityEngine.SceneManagement (engine not available here): scenes hold no objects of their own;
// what a loaded scene holds comes from the Engine.SceneLoading hook.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene : IEquatable<Scene>
    {
        internal int m_Handle;

        internal Scene(int handle)
        {
            m_Handle = handle;
        }

        public string name
        {
            get
            {
                SceneManager.SceneData data = SceneManager.Data(m_Handle);
                return data == null ? null : data.Name;
            }
        }

        public bool isLoaded
        {
            get { return SceneManager.Data(m_Handle) != null; }
        }

        public bool IsValid()
        {
            return SceneManager.Data(m_Handle) != null;
        }

        public bool Equals(Scene other)
        {
            return m_Handle == other.m_Handle;
        }

        public override bool Equals(object other)
        {
            return other is Scene && Equals((Scene)other);
        }

        public override int GetHashCode()
        {
            return m_Handle;
        }

        public static bool operator ==(Scene lhs, Scene rhs)
        {
            return lhs.m_Handle == rhs.m_Handle;
        }

        public static bool operator !=(Scene lhs, Scene rhs)
        {
            return lhs.m_Handle != rhs.m_Handle;
        }
    }

    public class SceneManager
    {
        internal const string StartSceneName = "Main";

        internal sealed class SceneData
        {
            public int Handle;
            public string Name;
            public int BuildIndex;
        }

        private static readonly Dictionary<int, SceneData> s_Scenes = new Dictionary<int, SceneData>();
        private static readonly List<int> s_Loaded = new List<int>();
        private static readonly List<string> s_BuildNames = new List<string>();
        private static int s_NextHandle;
        private static int s_Active;
        private static int s_Creating;
        private static int s_DontDestroy;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static event UnityAction<Scene> sceneUnloaded;

        public static event UnityAction<Scene, Scene> activeSceneChanged;

        static SceneManager()
        {
            Reset();
        }

        internal static void Reset()
        {
            s_Scenes.Clear();
            s_Loaded.Clear();
            s_BuildNames.Clear();
            s_NextHandle = 0;
            s_Creating = 0;
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
            SceneData dontDestroy = new SceneData { Handle = ++s_NextHandle, Name = "DontDestroyOnLoad", BuildIndex = -1 };
            s_Scenes[dontDestroy.Handle] = dontDestroy;
            s_DontDestroy = dontDestroy.Handle;
            s_Active = AddScene(StartSceneName).Handle;
        }

        internal static SceneData Data(int handle)
        {
            SceneData data;
            return handle != 0 && s_Scenes.TryGetValue(handle, out data) ? data : null;
        }

        internal static Scene SceneFromHandle(int handle)
        {
            return new Scene(handle);
        }

        // The scene that new GameObjects go to.
        internal static int ActiveHandle
        {
            get { return s_Creating != 0 ? s_Creating : s_Active; }
        }

        internal static int DontDestroyOnLoadHandle
        {
            get { return s_DontDestroy; }
        }

        private static SceneData AddScene(string name)
        {
            // Any name is accepted and is added to the build list the first time it is loaded, so
            // build indices follow load order, whereas Unity rejects scenes that are not in the
            // build settings and keeps their fixed order.
            int index = s_BuildNames.IndexOf(name);
            if (index < 0)
            {
                s_BuildNames.Add(name);
                index = s_BuildNames.Count - 1;
            }
            var data = new SceneData { Handle = ++s_NextHandle, Name = name, BuildIndex = index };
            s_Scenes[data.Handle] = data;
            s_Loaded.Add(data.Handle);
            return data;
        }

        public static int sceneCount
        {
            get { return s_Loaded.Count; }
        }

        public static Scene GetActiveScene()
        {
            return new Scene(s_Active);
        }

        public static bool SetActiveScene(Scene scene)
        {
            if (!s_Loaded.Contains(scene.m_Handle))
            {
                Debug.LogError("SceneManager.SetActiveScene failed; scene '" + scene.name + "' is not loaded and therefore cannot be set active");
                return false;
            }
            if (scene.m_Handle != s_Active)
            {
                Scene old = new Scene(s_Active);
                s_Active = scene.m_Handle;
                Raise(activeSceneChanged, old, scene);
            }
            return true;
        }

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= s_Loaded.Count)
                throw new ArgumentException("Invalid scene index: " + index);
            return new Scene(s_Loaded[index]);
        }

        public static Scene GetSceneByName(string name)
        {
            foreach (int handle in s_Loaded)
            {
                if (s_Scenes[handle].Name == name)
                    return new Scene(handle);
            }
            return new Scene(0);
        }

        public static void LoadScene(string sceneName)
        {
            LoadScene(sceneName, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            LoadSceneAsync(sceneName, mode);
        }

        public static void LoadScene(int sceneBuildIndex)
        {
            LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
        {
            LoadSceneAsync(sceneBuildIndex, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return LoadSceneAsync(sceneName, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= s_BuildNames.Count)
            {
                Debug.LogError("Scene with build index: " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            return LoadSceneAsync(s_BuildNames[sceneBuildIndex], mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (string.IsNullOrEmpty(sceneName))
            {
                Debug.LogError("Cannot load scene: Invalid scene name (empty string) and invalid build index -1");
                return null;
            }
            var op = new AsyncOperation();
            Action poll = null;
            poll = () =>
            {
                if (!op.allowSceneActivation)
                {
                    op.SetProgress(0.9f);
                    Engine.Schedule(1, poll);
                    return;
                }
                Load(sceneName, mode);
                op.Complete();
            };
            Engine.Schedule(1, poll);
            return op;
        }

        private static void Load(string sceneName, LoadSceneMode mode)
        {
            Scene old = new Scene(s_Active);
            if (mode == LoadSceneMode.Single)
            {
                // All loaded scenes are unloaded, and sceneUnloaded is raised for each, before the
                // new scene is added.
                foreach (int handle in s_Loaded.ToArray())
                    Unload(handle);
            }
            SceneData data = AddScene(sceneName);
            Scene scene = new Scene(data.Handle);
            if (mode == LoadSceneMode.Single)
            {
                s_Active = data.Handle;
                Time.s_LevelLoadTime = Time.s_Time;
            }
            int previous = s_Creating;
            // While the hook runs, new GameObjects go to the scene being loaded, even though it is
            // not yet active in Additive mode.
            s_Creating = data.Handle;
            try
            {
                Action<string> hook = Engine.SceneLoading;
                if (hook != null)
                    hook(sceneName);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_Creating = previous;
            }
            Raise(sceneLoaded, scene, mode);
            if (mode == LoadSceneMode.Single)
                Raise(activeSceneChanged, old, scene);
        }

        private static void Unload(int handle)
        {
            SceneData data = Data(handle);
            if (data == null)
                return;
            Lifecycle.DestroyRoots(go => go.m_Scene == handle);
            s_Loaded.Remove(handle);
            Scene scene = new Scene(handle);
            Raise(sceneUnloaded, scene);
            s_Scenes.Remove(handle);
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            return UnloadSceneAsync(GetSceneByName(sceneName));
        }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            if (!s_Loaded.Contains(scene.m_Handle))
            {
                Debug.LogError("Scene to unload is invalid");
                return null;
            }
            if (s_Loaded.Count <= 1)
            {
                Debug.LogError("Unloading the last loaded scene " + scene.name + ", is not supported");
                return null;
            }
            int handle = scene.m_Handle;
            var op = new AsyncOperation();
            Engine.Schedule(1, () =>
            {
                bool wasActive = handle == s_Active;
                Unload(handle);
                if (wasActive && s_Loaded.Count > 0)
                {
                    s_Active = s_Loaded[0];
                    Raise(activeSceneChanged, new Scene(handle), new Scene(s_Active));
                }
                op.Complete();
            });
            return op;
        }

        private static void Raise(UnityAction<Scene, LoadSceneMode> handler, Scene scene, LoadSceneMode mode)
        {
            if (handler == null)
                return;
            foreach (UnityAction<Scene, LoadSceneMode> one in handler.GetInvocationList())
            {
                try
                {
                    one(scene, mode);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static void Raise(UnityAction<Scene> handler, Scene scene)
        {
            if (handler == null)
                return;
            foreach (UnityAction<Scene> one in handler.GetInvocationList())
            {
                try
                {
                    one(scene);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        private static void Raise(UnityAction<Scene, Scene> handler, Scene a, Scene b)
        {
            if (handler == null)
                return;
            foreach (UnityAction<Scene, Scene> one in handler.GetInvocationList())
            {
                try
                {
                    one(a, b);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
