// Stand-in for the Unity player loop (engine not available here): the one driver that runs frames, used by the Player and by tests.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        private static List<KeyValuePair<int, Action>> s_Scheduled = new List<KeyValuePair<int, Action>>();
        private static bool s_QuitDone;

        // Called with the scene's name when a scene loads, after the previous scene's objects are gone
        // and before sceneLoaded is raised: the Player sets it to create that scene's components.
        public static Action<string> SceneLoading;

        // Called with what appears on the screen: a UI text that a canvas draws (shown, or changed while
        // shown) with its Text; a filled image (a bar) with its fill in tenths ("60%") as it reaches each; an
        // immediate-mode GUI text drawn in a frame and not in the one before, with null. The Player can print the screen.
        public static Action<string, Object> Drawn;

        // Called when a UI text that was drawn leaves the screen (its object turned off or destroyed), with
        // the text and its Text.
        public static Action<string, Object> Hidden;

        // When true, Run sleeps so that each frame lasts at least its frame time in real time.
        public static bool Paced;

        internal static int MainThreadId = Thread.CurrentThread.ManagedThreadId;

        // Runs one frame: the device's input, scene loads, FixedUpdate, Start, Update, coroutines and Invoke, LateUpdate, OnGUI, destroys, end of frame.
        public static void Step()
        {
            if (Application.s_QuitRequested)
            {
                Quit();
                return;
            }
            MainThreadId = Thread.CurrentThread.ManagedThreadId;
            Debug.FlushThreaded();

            float frame = Time.FrameLength;
            float scaled = Math.Min(frame * Time.timeScale, Time.maximumDeltaTime);
            Time.s_FrameCount++;
            Time.s_UnscaledDeltaTime = frame;
            Time.s_UnscaledTime += frame;
            Time.s_DeltaTime = scaled;
            Time.s_Time += scaled;
            InputTimeline.Step();

            RunScheduled();

            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-6f && Time.timeScale > 0f)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_FixedUnscaledTime += Time.fixedDeltaTime / Time.timeScale;
                Lifecycle.RunStarts();
                Time.s_InFixedStep = true;
                try
                {
                    Lifecycle.RunPhase(Lifecycle.Phase.FixedUpdate);
                    Scheduler.Resume(Scheduler.Wait.FixedUpdate);
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }

            Lifecycle.RunStarts();
            Lifecycle.RunPhase(Lifecycle.Phase.Update);
            Scheduler.RunInvokes();
            Scheduler.Resume(Scheduler.Wait.NextFrame);
            Lifecycle.RunPhase(Lifecycle.Phase.LateUpdate);
            Canvas.ForceUpdateCanvases();
            Lifecycle.RunPhase(Lifecycle.Phase.OnGUI);
            GUI.EndFrame();
            Lifecycle.ProcessDestroyQueue();
            Scheduler.Resume(Scheduler.Wait.EndOfFrame);
            Lifecycle.ProcessDestroyQueue();

            if (Application.s_QuitRequested)
                Quit();
        }

        // Runs frames until `frames` have run or Application.Quit was called; returns the number of frames run.
        public static int Run(int frames)
        {
            int ran = 0;
            var clock = System.Diagnostics.Stopwatch.StartNew();
            while (ran < frames && !Application.s_QuitRequested)
            {
                Step();
                ran++;
                if (Paced)
                {
                    double due = ran * (double)Time.FrameLength;
                    double ahead = due - clock.Elapsed.TotalSeconds;
                    if (ahead > 0)
                        Thread.Sleep(TimeSpan.FromSeconds(ahead));
                }
            }
            if (Application.s_QuitRequested)
                Quit();
            return ran;
        }

        // Destroys every object (calling OnDisable/OnDestroy), and resets Time, scenes, the quit flag,
        // PlayerPrefs' cache, Screen, log and scene event handlers, so that a test starts clean.
        public static void Reset()
        {
            MainThreadId = Thread.CurrentThread.ManagedThreadId;
            Lifecycle.DestroyRoots(go => true);
            Lifecycle.Clear();
            Scheduler.Clear();
            Object.ResetRegistry();
            s_Scheduled = new List<KeyValuePair<int, Action>>();
            s_QuitDone = false;
            Time.Reset();
            SceneManager.Reset();
            Application.Reset();
            Screen.Reset();
            PlayerPrefs.ResetCache();
            Resources.ResetCache();
            Debug.Reset();
            WorldState.Reset();
            GUI.EndFrame(); // twice: the GUI has drawn nothing in either frame
            GUI.EndFrame();
        }

        // A blank placeholder asset of the asked type, named `name`: what code gets where Unity would load art.
        // GameObjects and components come on a GameObject that is in no scene (like a prefab); null for abstract types.
        public static Object CreatePlaceholder(Type type, string name)
        {
            if (type == null || !typeof(Object).IsAssignableFrom(type) || type.IsAbstract || type.ContainsGenericParameters)
                return null;
            if (type == typeof(GameObject))
                return new GameObject(name, 0);
            if (typeof(Component).IsAssignableFrom(type))
            {
                var holder = new GameObject(name, 0);
                if (typeof(Transform).IsAssignableFrom(type))
                    return type.IsInstanceOfType(holder.transform) ? holder.transform : Lifecycle.ReplaceTransform(holder, type);
                Component component = holder.AddComponent(type);
                FillSerializedFields(component, 0);
                return component;
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                ScriptableObject so = ScriptableObject.CreateUninitialised(type);
                if (so == null)
                    return null;
                so.name = name;
                FillSerializedFields(so, 0);
                ScriptableObject.Initialise(so);
                return so;
            }
            Object obj = NewObject(type);
            if (obj != null)
                obj.name = name;
            return obj;
        }

        // A loaded asset is deserialized: its serialized fields that are strings, arrays, lists or
        // [Serializable] classes are never null (empty when the asset holds nothing); object references stay null.
        internal static void FillSerializedFields(object target, int depth)
        {
            if (target == null || depth > 7)
                return;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (Type t = target.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic ? !f.IsNotSerialized : f.IsDefined(typeof(SerializeField), true);
                    if (!serialized || f.IsInitOnly || f.IsLiteral || f.GetValue(target) != null)
                        continue;
                    object value = SerializedDefault(f.FieldType);
                    if (value == null)
                        continue;
                    f.SetValue(target, value);
                    if (!(value is string) && !(value is Array) && !(value is System.Collections.IList))
                        FillSerializedFields(value, depth + 1);
                }
            }
        }

        // A list element as Unity deserialises one: a string, list or [Serializable] object is never null.
        internal static object SerializedInstance(Type type)
        {
            object value = SerializedDefault(type);
            if (value != null && !(value is string) && !(value is Array) && !(value is System.Collections.IList))
                FillSerializedFields(value, 1);
            return value;
        }

        private static object SerializedDefault(Type type)
        {
            if (type == typeof(string))
                return string.Empty;
            if (type.IsArray && type.GetArrayRank() == 1)
                return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                return Activator.CreateInstance(type);
            if (type.IsClass && !type.IsAbstract && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type)
                && (type.Attributes & TypeAttributes.Serializable) != 0 && type.GetConstructor(Type.EmptyTypes) != null)
            {
                try
                {
                    return Activator.CreateInstance(type);
                }
                catch (TargetInvocationException)
                {
                    return null;
                }
            }
            return null;
        }

        private static Object NewObject(Type type)
        {
            const BindingFlags ctorFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            try
            {
                if (type.GetConstructor(ctorFlags, null, Type.EmptyTypes, null) != null)
                    return (Object)Activator.CreateInstance(type, true);
                ConstructorInfo best = null;
                foreach (ConstructorInfo ctor in type.GetConstructors(BindingFlags.Instance | BindingFlags.Public))
                {
                    if (best == null || ctor.GetParameters().Length < best.GetParameters().Length)
                        best = ctor;
                }
                if (best != null)
                {
                    ParameterInfo[] ps = best.GetParameters();
                    var args = new object[ps.Length];
                    for (int i = 0; i < ps.Length; i++)
                    {
                        Type p = ps[i].ParameterType;
                        if (p == typeof(int))
                            args[i] = 1;
                        else if (p.IsValueType)
                            args[i] = Activator.CreateInstance(p);
                        else if (p == typeof(string))
                            args[i] = string.Empty;
                    }
                    return (Object)best.Invoke(args);
                }
                var obj = (Object)RuntimeHelpers.GetUninitializedObject(type);
                obj.Register();
                return obj;
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
                return null;
            }
        }

        // Runs `action` at the start of the frame `frames` frames from now (at least the next frame).
        internal static void Schedule(int frames, Action action)
        {
            s_Scheduled.Add(new KeyValuePair<int, Action>(Time.frameCount + Math.Max(1, frames), action));
        }

        private static void RunScheduled()
        {
            if (s_Scheduled.Count == 0)
                return;
            var due = new List<Action>();
            var keep = new List<KeyValuePair<int, Action>>();
            foreach (KeyValuePair<int, Action> entry in s_Scheduled)
            {
                if (entry.Key <= Time.frameCount)
                    due.Add(entry.Value);
                else
                    keep.Add(entry);
            }
            s_Scheduled = keep;
            foreach (Action action in due)
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // Stops the player as Unity does when it quits: OnApplicationQuit on every component, then every
        // object is destroyed. Application.Quit leads here at the end of its frame; the Player calls it after its frames.
        public static void Quit()
        {
            if (s_QuitDone)
                return;
            s_QuitDone = true;
            Lifecycle.ApplicationQuit();
            Application.s_IsPlaying = false;
            Lifecycle.DestroyRoots(go => true);
            PlayerPrefs.Save();
        }
    }
}
