/*
 * Delivers native device events and key presses to script-side callbacks. Native code pushes
 * (function, json) pairs into a locked queue, and DeviceComponent's Update drains one pair per
 * frame, invoking onDeviceEvent on the main thread. Key presses seen in OnGUI go straight to
 * onKeyPressEvent. Initialize must run before ExecCmd or ExecuteReflection, because both forward
 * to the proxy it creates: AndroidDeviceProxy on Android, a base DeviceProxy elsewhere.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Helpers
{
    public class DeviceComponent : MonoBehaviour
    {
        void Update()
        {
            DeviceHelper.ProcessDeviceEvent();
        }

        void OnGUI()
        {
            // OnGUI can run several times per frame, so checking both anyKeyDown and evt.isKey
            // forwards only keyboard events. The key is passed as its KeyCode name, such as
            // "Space".
            if (Input.anyKeyDown)
            {
                var evt = Event.current;
                if(null != evt && evt.isKey)
                {
                    DeviceHelper.OnKeyPressEvent(evt.keyCode.ToString());
                }
            }
        }
    }

    public static class DeviceHelper
    {
        public static Action<string, string> onDeviceEvent = null;
        public static Action<string> onKeyPressEvent = null;

        private static System.Collections.Generic.Queue<string[]> s_deviceEvents = new System.Collections.Generic.Queue<string[]>();
        private static DeviceProxy s_deviceProxy = null;

        public static void SetCallbacks(Action<string, string> onDeviceEventCallback, Action<string> onKeyPressEventCallback)
        {
            onDeviceEvent = onDeviceEventCallback;
            onKeyPressEvent = onKeyPressEventCallback;
        }

        public static string ExecCmd(string funcName, string jsonStr)
        {
            return s_deviceProxy.ExecCmd(funcName, jsonStr);
        }

        [LuaInterface.NoToLua]
        public static void Initialize()
        {
            if (UnityEngine.Application.platform == RuntimePlatform.Android)
            {
                s_deviceProxy = new AndroidDeviceProxy();
            }
            else
            {
                s_deviceProxy = new DeviceProxy();
            }
            s_deviceProxy.Initialize();
        }

        [LuaInterface.NoToLua]
        public static void OnDeviceEvent(string func, string json)
        {
            // Queued even when no callback is set, so these events wait until SetCallbacks
            // supplies one.
            lock (s_deviceEvents) { s_deviceEvents.Enqueue(new string[] { func, json }); }
        }

        [LuaInterface.NoToLua]
        public static void OnDeviceMessage(string func, string json)
        {
            // Unlike OnDeviceEvent, a message that arrives before a callback is set is dropped.
            if (null != onDeviceEvent)
            {
                lock (s_deviceEvents) { s_deviceEvents.Enqueue(new string[] { func, json }); }
            }
        }

        [LuaInterface.NoToLua]
        public static void ProcessDeviceEvent()
        {
            // Returning here leaves the queue untouched, so pending events survive until a
            // callback exists.
            if (null == onDeviceEvent)
            {
                return;
            }

            string[] param = null;
            // Only one event is dequeued per call, so a burst of three takes three frames. The
            // callback runs outside the lock, so a slow handler never holds up threads that are
            // enqueueing.
            lock (s_deviceEvents)
            {
                if (s_deviceEvents.Count > 0)
                {
                    param = s_deviceEvents.Dequeue();
                }
            }
            if (param != null)
            {
                onDeviceEvent(param[0], param[1]);
            }
        }

        public static string ExecuteReflection(string javaIn, string className, string funcName, string args)
        {
            return s_deviceProxy.ExecuteReflection(javaIn, className, funcName, args);
        }

        [LuaInterface.NoToLua]
        public static void OnKeyPressEvent(string KeyCode)
        {
            if (null != onKeyPressEvent)
            {
                onKeyPressEvent(KeyCode);
            }
        }
    }
}
