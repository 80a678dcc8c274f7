/*
 * Connects Lua-facing C# code with Android Java code in both directions. Initialize gets the
 * current Unity activity, builds an SDKProxy for the named Java interface and hands it to the
 * activity through SetProxy. Java then calls Proxy, and those calls are queued under a lock until
 * OnUpdate drains them into the callback on the caller's thread. ExecCmd goes the other way: it
 * calls the activity synchronously and returns its string, or null on failure.
 */
using UnityEngine;
using System;
using UnityEngine.Events;
using VELNOZO;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

namespace Helpers
{
    /// <summary>
    /// Unity's AndroidJavaProxy sends each Java call on the named interface to the public C# method
    /// with the same name, such as Proxy.
    /// </summary>
    public class SDKProxy : AndroidJavaProxy
    {
        // 事件队列
        private readonly Queue<string[]> m_eventQueue = new Queue<string[]>();

        // 事件通知Lua函数
        private UnityAction<string, string> _cbHandler;

        public SDKProxy(string javaInterface, UnityEngine.Events.UnityAction<string, string> callback) : base(javaInterface)
        {
            _cbHandler = callback;
        }

        public void OnUpdate()
        {
            // Each pass takes one event while holding the lock and calls the handler after
            // releasing it, so Java can keep enqueueing meanwhile. With two queued events, the
            // handler runs twice and the third pass breaks on Count 0.
            while (true)
            {
                string[] cbEvent;
                lock (m_eventQueue)
                {
                    if (m_eventQueue.Count == 0) break;
                    cbEvent = m_eventQueue.Dequeue();
                }
                CallLua(cbEvent[0], cbEvent[1]);
            }
        }

        /// <summary>
        /// Java调用Lua的代理函数
        /// </summary>
        public void Proxy(string funcName, string jsonStr)
        {
            //先记下来,然后在updata里面完成LuaFunction.Call调用
            lock (m_eventQueue) { m_eventQueue.Enqueue(new string[] { funcName, jsonStr }); }
        }

        public void CallLua(string funcName, string jsonStr)
        {
            _cbHandler(funcName, jsonStr);
        }
    }

    public class SDKPlatform
    {
        private bool m_isInitialized = false;
        private static SDKPlatform _instance;
        private AndroidJavaClass jc;
        private AndroidJavaObject jo;
        private SDKProxy m_sdkProxy;

        private SDKPlatform()
        {
        }

        /// <summary>
        /// The flag is set before any Java call, so a second call returns at once even if the first
        /// one threw.
        /// </summary>
        public void Initialize(UnityAction<string, string> callBackHandler, string SDKProxyClassName)
        {
            if (m_isInitialized == true)
            {
                return;
            }
            m_isInitialized = true;
            _instance.jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            _instance.jo = _instance.jc.GetStatic<AndroidJavaObject>("currentActivity");
            m_sdkProxy = new SDKProxy(SDKProxyClassName, callBackHandler);
            _instance.jo.Call("SetProxy", m_sdkProxy);

        }

        /// <summary>
        /// When initialization throws, this shows the exception as a toast for 3 seconds and
        /// returns null. Otherwise it returns the single shared instance.
        /// </summary>
        public static SDKPlatform CreateSDKPlatformInstance(UnityAction<string, string> callBackHandler, string SDKProxyClassName = "com.solrizo.game.CSharpProxy")
        {
            try
            {
                SDKPlatform.Instance.Initialize(callBackHandler, SDKProxyClassName);
            }
            catch (Exception e)
            {
                VELNOZOManager.Instance.ShowToast(e.ToString(), 3f);
                return null;
            }
            return _instance;
        }

        /// <summary>
        /// 当需要调用Android java接口的时候 使用单例访问接口
        /// </summary>
        public static SDKPlatform Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new SDKPlatform();

                return _instance;
            }
        }
        /// <summary>
        /// Returns null without calling Java when not yet initialized or when the Java call throws,
        /// and shows a toast in both cases.
        /// </summary>
        public string ExecCmd(string funcName, string jsonStr)
        {
            if (m_isInitialized == false)
            {
                VELNOZOManager.Instance.ShowToast("SDKPlatform is Not Initialized", 3f);
                return null;
            }
            try
            {
                return jo.Call<String>("ExecCmd", funcName, jsonStr);
            }
            catch (Exception e)
            {
                VELNOZOManager.Instance.ShowToast(e.ToString(), 3f);
                return null;
            }
        }

        /// <summary>
        /// Hidden from the Lua bindings. Queued Java events reach the handler only when this is
        /// called.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void OnUpdate()
        {
            if (m_isInitialized == false)
            {
                return;
            }
            m_sdkProxy.OnUpdate();
        }

        /// <summary>
        /// Unlike Proxy, this skips the queue and runs the handler right away on the calling
        /// thread.
        /// </summary>
        [LuaInterface.NoToLuaAttribute]
        public void CallLua(string funcName, string jsonStr)
        {
            if (m_isInitialized == false)
            {
                return;
            }
            m_sdkProxy.CallLua(funcName, jsonStr);
        }
    }
}
