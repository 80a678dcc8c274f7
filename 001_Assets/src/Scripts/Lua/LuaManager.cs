using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;

namespace Lua
{
    public class LuaManager : LuaClient
    {
        // Errors raised in Lua are logged with the Lua stack trace.
        public static bool dumpStack = true;

        public static LuaManager Singleton
        {
            get;
            private set;
        }

        readonly List<ILuaReference> mLuaReferences = new List<ILuaReference>();

        // Creates the Lua virtual machine under the managers' root and runs the main script.
        // With reload, a machine that already runs is closed first and made anew.
        public static LuaManager Create(Transform root, bool reload)
        {
            if (Singleton != null)
            {
                if (!reload)
                {
                    return Singleton;
                }
                Singleton.DOApplicationQuit();
                UnityEngine.Object.Destroy(Singleton.gameObject);
                Singleton = null;
            }
            GameObject go = new GameObject("LuaManager");
            if (root != null)
            {
                go.transform.SetParent(root, false);
            }
            else
            {
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            return go.AddComponent<LuaManager>();
        }

        protected override void Awake()
        {
            Singleton = this;
            base.Awake();
        }

        protected override void Init()
        {
            luaState = new LuaState();
            // scripts in the writable folder's Lua/ (installed or updated ones) come before the packaged ones
            luaState.AddSearchPath(Application.persistentDataPath + "/Lua");
            luaState.AddSearchPath(LuaConst.luaDir);
            luaState.LuaSetTop(0);
            Bind();
            LoadLuaFiles();
        }

        protected override void Bind()
        {
            LuaBinder.Bind(luaState);
            DelegateFactory.Init();
        }

        protected override void StartMain()
        {
            try
            {
                luaState.DoFile(LuaConst.mainScript);
                CallMain();
            }
            catch (LuaException e)
            {
                Debug.LogError(dumpStack ? e.Message : FirstLine(e.Message));
            }
        }

        static string FirstLine(string message)
        {
            int end = message.IndexOf('\n');
            return end < 0 ? message : message.Substring(0, end);
        }

        // Gives the object the running state; it lets go of it when the application quits.
        public void AddLuaReference(ILuaReference reference)
        {
            if (reference == null || mLuaReferences.Contains(reference))
            {
                return;
            }
            mLuaReferences.Add(reference);
            reference.AttachLuaReference(luaState);
        }

        public void DOApplicationQuit()
        {
            for (int i = mLuaReferences.Count - 1; i >= 0; i--)
            {
                mLuaReferences[i].DestroyLuaReference();
            }
            mLuaReferences.Clear();
            Destroy();
            if (Singleton == this)
            {
                Singleton = null;
            }
        }

        protected override void OnDestroy()
        {
            if (Singleton == this)
            {
                DOApplicationQuit();
            }
            base.OnDestroy();
        }
    }
}
