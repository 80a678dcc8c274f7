// Stand-in for Unity's object life cycle (engine not available here): Awake/OnEnable/Start/Update/OnGUI/OnDisable/OnDestroy in Unity's order, by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine.StandIn
{
    internal sealed class MessageSet
    {
        public MethodInfo Awake;
        public MethodInfo OnEnable;
        public MethodInfo Start;
        public MethodInfo Update;
        public MethodInfo LateUpdate;
        public MethodInfo FixedUpdate;
        public MethodInfo OnGUI;
        public MethodInfo OnDisable;
        public MethodInfo OnDestroy;
        public MethodInfo OnApplicationQuit;
    }

    internal static class Lifecycle
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private static readonly Dictionary<Type, MessageSet> s_Messages = new Dictionary<Type, MessageSet>();
        private static readonly Dictionary<string, MethodInfo[]> s_Named = new Dictionary<string, MethodInfo[]>();

        internal static List<GameObject> s_GameObjects = new List<GameObject>();
        internal static List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static List<MonoBehaviour> s_StartQueue = new List<MonoBehaviour>();
        private static List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
        private static bool s_Dirty;

        internal static void Clear()
        {
            s_GameObjects = new List<GameObject>();
            s_Behaviours = new List<MonoBehaviour>();
            s_StartQueue = new List<MonoBehaviour>();
            s_DestroyQueue = new List<KeyValuePair<Object, float>>();
            s_Dirty = false;
        }

        // ---- messages -------------------------------------------------------------------------

        internal static MessageSet Messages(Type type)
        {
            MessageSet set;
            lock (s_Messages)
            {
                if (s_Messages.TryGetValue(type, out set))
                    return set;
            }
            set = new MessageSet();
            set.Awake = FindMessage(type, "Awake");
            set.OnEnable = FindMessage(type, "OnEnable");
            set.Start = FindMessage(type, "Start");
            set.Update = FindMessage(type, "Update");
            set.LateUpdate = FindMessage(type, "LateUpdate");
            set.FixedUpdate = FindMessage(type, "FixedUpdate");
            set.OnGUI = FindMessage(type, "OnGUI");
            set.OnDisable = FindMessage(type, "OnDisable");
            set.OnDestroy = FindMessage(type, "OnDestroy");
            set.OnApplicationQuit = FindMessage(type, "OnApplicationQuit");
            lock (s_Messages)
                s_Messages[type] = set;
            return set;
        }

        private static bool IsEngineBase(Type t)
        {
            return t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(Object)
                || t == typeof(ScriptableObject) || t == typeof(object);
        }

        private static MethodInfo FindMessage(Type type, string name)
        {
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, Declared, null, Type.EmptyTypes, null);
                if (m != null && !m.IsGenericMethodDefinition)
                    return m;
            }
            return null;
        }

        internal static MethodInfo[] NamedMethods(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + "|" + name;
            MethodInfo[] found;
            lock (s_Named)
            {
                if (s_Named.TryGetValue(key, out found))
                    return found;
            }
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Declared))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                    {
                        bool overridden = false;
                        foreach (MethodInfo seen in list)
                        {
                            if (seen.GetBaseDefinition() == m.GetBaseDefinition() && m.IsVirtual)
                                overridden = true;
                        }
                        if (!overridden)
                            list.Add(m);
                    }
                }
            }
            found = list.ToArray();
            lock (s_Named)
                s_Named[key] = found;
            return found;
        }

        internal static object Call(object target, MethodInfo method)
        {
            return Call(target, method, null);
        }

        internal static object Call(object target, MethodInfo method, object[] args)
        {
            if (method == null)
                return null;
            try
            {
                return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target as Object);
                return null;
            }
        }

        // Calls a method that takes no argument or one argument; returns whether one was found.
        internal static bool CallNamed(object target, string name, object value, bool startCoroutines, out object result)
        {
            result = null;
            MethodInfo[] candidates = NamedMethods(target.GetType(), name);
            MethodInfo chosen = null;
            object[] args = null;
            if (value != null)
            {
                foreach (MethodInfo m in candidates)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(value))
                    {
                        chosen = m;
                        args = new object[] { value };
                        break;
                    }
                }
            }
            if (chosen == null)
            {
                foreach (MethodInfo m in candidates)
                {
                    if (m.GetParameters().Length == 0)
                    {
                        chosen = m;
                        break;
                    }
                }
            }
            if (chosen == null && value == null)
            {
                foreach (MethodInfo m in candidates)
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1)
                    {
                        chosen = m;
                        args = new object[] { ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null };
                        break;
                    }
                }
            }
            if (chosen == null)
                return false;
            result = Call(target, chosen, args);
            MonoBehaviour mb = target as MonoBehaviour;
            if (startCoroutines && mb != null && result is IEnumerator)
                mb.StartCoroutine((IEnumerator)result);
            return true;
        }

        internal static IEnumerator CallForEnumerator(MonoBehaviour mb, string name, object value)
        {
            object result;
            if (!CallNamed(mb, name, value, false, out result))
                return null;
            return result as IEnumerator;
        }

        internal static bool SendMessageTo(GameObject go, string methodName, object value)
        {
            if (go == null || go.m_Destroyed)
                return false;
            bool received = false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                    continue;
                object result;
                if (CallNamed(mb, methodName, value, true, out result))
                    received = true;
            }
            return received;
        }

        // ---- creation ---------------------------------------------------------------------------

        internal static void RegisterGameObject(GameObject go)
        {
            s_GameObjects.Add(go);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (go == null || go.m_Destroyed)
                return null;
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type.IsInterface || type.ContainsGenericParameters)
            {
                Debug.LogError("AddComponent asking for invalid type " + (type == null ? "null" : type.FullName));
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(go.m_Transform))
                {
                    Debug.LogError("Can't add component '" + type.Name + "' to " + go.name + " because such a component is already added to the game object!");
                    return null;
                }
                return ReplaceTransform(go, type);
            }
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (needed != null && needed != type && !needed.IsAbstract && go.GetComponent(needed) == null)
                        AddComponent(go, needed);
                }
            }
            Component c;
            try
            {
                c = (Component)Activator.CreateInstance(type, true);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return null;
            }
            Attach(go, c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null && go.activeInHierarchy)
                AwakeAndEnable(mb);
            return c;
        }

        internal static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
                s_Behaviours.Add(mb);
        }

        internal static Transform ReplaceTransform(GameObject go, Type type)
        {
            Transform t = (Transform)Activator.CreateInstance(type, true);
            Transform old = go.m_Transform;
            t.m_GameObject = go;
            t.TakePlaceOf(old);
            go.m_Components[0] = t;
            go.m_Transform = t;
            old.m_Destroyed = true;
            old.Unregister();
            return t;
        }

        // ---- activation -------------------------------------------------------------------------

        private static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                Call(mb, Messages(mb.GetType()).Awake);
            }
            if (!mb.m_Destroyed && mb.m_Enabled && !mb.m_EnableCalled && mb.m_GameObject.activeInHierarchy)
                EnableNow(mb);
        }

        private static void EnableNow(MonoBehaviour mb)
        {
            mb.m_EnableCalled = true;
            if (!mb.m_Started && !mb.m_StartQueued)
            {
                mb.m_StartQueued = true;
                s_StartQueue.Add(mb);
            }
            Call(mb, Messages(mb.GetType()).OnEnable);
        }

        private static void DisableNow(MonoBehaviour mb)
        {
            mb.m_EnableCalled = false;
            Call(mb, Messages(mb.GetType()).OnDisable);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy)
                return;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed && go.activeInHierarchy)
                    AwakeAndEnable(mb);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                    Activate(child.m_GameObject);
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                    continue;
                if (mb.m_EnableCalled)
                    DisableNow(mb);
                Scheduler.StopAll(mb);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf)
                    Deactivate(child.m_GameObject);
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            GameObject go = mb.m_GameObject;
            if (go == null || mb.m_Destroyed || !mb.m_Awoken || !go.activeInHierarchy)
                return;
            if (mb.m_Enabled && !mb.m_EnableCalled)
                EnableNow(mb);
            else if (!mb.m_Enabled && mb.m_EnableCalled)
                DisableNow(mb);
        }

        // ---- frame phases -----------------------------------------------------------------------

        internal static void RunStarts()
        {
            for (int pass = 0; pass < 64 && s_StartQueue.Count > 0; pass++)
            {
                MonoBehaviour[] queue = s_StartQueue.ToArray();
                s_StartQueue.Clear();
                foreach (MonoBehaviour mb in queue)
                {
                    mb.m_StartQueued = false;
                    if (mb.m_Destroyed || mb.m_Started || !mb.m_EnableCalled)
                        continue;
                    mb.m_Started = true;
                    object result = Call(mb, Messages(mb.GetType()).Start);
                    IEnumerator routine = result as IEnumerator;
                    if (routine != null && !mb.m_Destroyed)
                        mb.StartCoroutine(routine);
                }
            }
        }

        internal enum Phase
        {
            Update,
            LateUpdate,
            FixedUpdate,
            OnGUI
        }

        internal static void RunPhase(Phase phase)
        {
            MonoBehaviour[] all = s_Behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
            {
                if (mb.m_Destroyed || !mb.m_Started || !mb.m_EnableCalled)
                    continue;
                MessageSet set = Messages(mb.GetType());
                MethodInfo m = phase == Phase.Update ? set.Update : phase == Phase.LateUpdate ? set.LateUpdate : phase == Phase.OnGUI ? set.OnGUI : set.FixedUpdate;
                if (m != null)
                    Call(mb, m);
            }
        }

        internal static void ApplicationQuit()
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.m_Awoken)
                    Call(mb, Messages(mb.GetType()).OnApplicationQuit);
            }
        }

        // ---- destruction ------------------------------------------------------------------------

        internal static void QueueDestroy(Object obj, float delay)
        {
            obj.m_DestroyQueued = true;
            s_DestroyQueue.Add(new KeyValuePair<Object, float>(obj, delay > 0f ? Time.time + delay : -1f));
        }

        internal static void ProcessDestroyQueue()
        {
            for (int pass = 0; pass < 64; pass++)
            {
                var due = new List<Object>();
                var keep = new List<KeyValuePair<Object, float>>();
                foreach (KeyValuePair<Object, float> entry in s_DestroyQueue)
                {
                    if (entry.Value < 0f || entry.Value <= Time.time)
                        due.Add(entry.Key);
                    else
                        keep.Add(entry);
                }
                if (due.Count == 0)
                    break;
                s_DestroyQueue = keep;
                foreach (Object obj in due)
                    DestroyNow(obj);
            }
            if (s_Dirty)
            {
                s_Dirty = false;
                s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
                s_GameObjects.RemoveAll(go => go.m_Destroyed);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.m_Destroyed)
                return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                // In this stub a Transform reaches DestroyComponent and is removed from its
                // GameObject like any other component. Unity does not do this: it refuses to
                // destroy a Transform and logs an error instead.
                DestroyComponent(c);
                return;
            }
            ScriptableObject so = obj as ScriptableObject;
            if (so != null)
            {
                MessageSet set = Messages(so.GetType());
                Call(so, set.OnDisable);
                Call(so, set.OnDestroy);
            }
            obj.m_Destroyed = true;
            obj.Unregister();
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go.activeInHierarchy)
                DisableTree(go);
            DestroyCallbacks(go);
            Transform t = go.m_Transform;
            if (t.m_Parent != null)
                t.m_Parent.m_Children.Remove(t);
            t.m_Parent = null;
            MarkDestroyed(go);
            s_Dirty = true;
        }

        private static void DisableTree(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.m_Destroyed && mb.m_EnableCalled)
                    DisableNow(mb);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                DisableTree(child.m_GameObject);
        }

        private static void DestroyCallbacks(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.m_Destroyed)
                    continue;
                Scheduler.StopAll(mb);
                Scheduler.CancelInvoke(mb, null);
                if (mb.m_Awoken)
                    Call(mb, Messages(mb.GetType()).OnDestroy);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
                DestroyCallbacks(child.m_GameObject);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            go.Unregister();
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
                c.Unregister();
            }
            foreach (Transform child in go.m_Transform.m_Children)
                MarkDestroyed(child.m_GameObject);
        }

        private static void DestroyComponent(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.m_EnableCalled)
                    DisableNow(mb);
                Scheduler.StopAll(mb);
                Scheduler.CancelInvoke(mb, null);
                if (mb.m_Awoken)
                    Call(mb, Messages(mb.GetType()).OnDestroy);
            }
            if (c.m_GameObject != null)
                c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
            c.Unregister();
            s_Dirty = true;
        }

        internal static void DestroyRoots(Predicate<GameObject> which)
        {
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && which(go))
                    DestroyGameObject(go);
            }
            s_Behaviours.RemoveAll(mb => mb.m_Destroyed);
            s_GameObjects.RemoveAll(go => go.m_Destroyed);
        }

        // ---- queries ----------------------------------------------------------------------------

        internal static List<GameObject> SceneGameObjects()
        {
            var list = new List<GameObject>();
            foreach (GameObject go in s_GameObjects.ToArray())
            {
                if (!go.m_Destroyed && go.SceneHandle != 0)
                    list.Add(go);
            }
            return list;
        }

        internal static GameObject FindGameObject(string name)
        {
            if (string.IsNullOrEmpty(name))
                return null;
            List<GameObject> all = SceneGameObjects();
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in all)
                {
                    if (go.name == name && go.activeInHierarchy)
                        return go;
                }
                return null;
            }
            bool rootOnly = name[0] == '/';
            string trimmed = name.TrimStart('/');
            int slash = trimmed.IndexOf('/');
            string first = slash < 0 ? trimmed : trimmed.Substring(0, slash);
            string rest = slash < 0 ? string.Empty : trimmed.Substring(slash + 1);
            foreach (GameObject go in all)
            {
                if (go.name != first || !go.activeInHierarchy || (rootOnly && go.m_Transform.m_Parent != null))
                    continue;
                if (rest.Length == 0)
                    return go;
                Transform t = go.m_Transform.Find(rest);
                if (t != null && t.m_GameObject.activeInHierarchy)
                    return t.m_GameObject;
            }
            return null;
        }

        internal static Object[] FindObjects(Type type, bool includeInactive)
        {
            var result = new List<Object>();
            if (type == null)
                return result.ToArray();
            if (typeof(GameObject).IsAssignableFrom(type) || typeof(Component).IsAssignableFrom(type) || type.IsInterface)
            {
                foreach (GameObject go in includeInactive ? s_GameObjects.ToArray() : SceneGameObjects().ToArray())
                {
                    if (go.m_Destroyed || (!includeInactive && !go.activeInHierarchy))
                        continue;
                    if (type.IsInstanceOfType(go))
                        result.Add(go);
                    foreach (Component c in go.m_Components)
                    {
                        if (!c.m_Destroyed && type.IsInstanceOfType(c))
                            result.Add(c);
                    }
                }
                return result.ToArray();
            }
            foreach (Object o in Object.LiveObjects())
            {
                if (o.IsAlive && type.IsInstanceOfType(o))
                    result.Add(o);
            }
            return result.ToArray();
        }

        // ---- root order -------------------------------------------------------------------------

        internal static void MoveToRootEnd(GameObject go)
        {
            s_GameObjects.Remove(go);
            s_GameObjects.Add(go);
        }

        internal static int RootSiblingIndex(GameObject go)
        {
            int index = 0;
            foreach (GameObject other in s_GameObjects)
            {
                if (ReferenceEquals(other, go))
                    return index;
                if (!other.m_Destroyed && other.m_Transform.m_Parent == null && other.m_Scene == go.m_Scene)
                    index++;
            }
            return -1;
        }

        internal static void SetRootSiblingIndex(GameObject go, int index)
        {
            s_GameObjects.Remove(go);
            int seen = 0;
            for (int i = 0; i < s_GameObjects.Count; i++)
            {
                GameObject other = s_GameObjects[i];
                if (other.m_Destroyed || other.m_Transform.m_Parent != null || other.m_Scene != go.m_Scene)
                    continue;
                if (seen == index)
                {
                    s_GameObjects.Insert(i, go);
                    return;
                }
                seen++;
            }
            s_GameObjects.Add(go);
        }
    }
}
