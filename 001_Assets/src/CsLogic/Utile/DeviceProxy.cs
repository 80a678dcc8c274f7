/*
 * Bridges game code to native device code. DeviceProxy is a no-op default that returns null, while
 * AndroidDeviceProxy forwards commands to the current Unity activity and to a Java reflection
 * helper class. Initialize must run first; it hands an SDKProxy to the activity so Java can call
 * back into C#, and those callbacks land in DeviceHelper. Failing native calls come back as null
 * rather than as exceptions.
 */
using System;
using UnityEngine;


namespace Helpers
{
    public class DeviceProxy
    {
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Default for platforms without a native bridge: nothing runs and callers get null.
        /// </summary>
        public virtual string ExecCmd(string funcName, string jsonStr)
        {
            return null;
        }

        public virtual string ExecuteReflection(string javaIn, string className, string funcName, string args)
        {
            return null;
        }
    }

    public class AndroidDeviceProxy : DeviceProxy
    {
        private AndroidJavaClass m_reflectionHelper;
        private AndroidJavaObject m_androidJavaObject;
        public AndroidDeviceProxy()
        {
        }

        public override void Initialize()
        {
            // Java class names come from app config, falling back to the built-in defaults.
            string proxyClass = AppDataModel.AppConfig_GetString("device.sdkProxy", "com.solrizo.game.CSharpProxy");
            string reflectProxyClass = AppDataModel.AppConfig_GetString("device.reflectProxy", "com.solrizo.game.ReflectionHelper");

            //实例化Android的主Activity(UnityPlayerActivity)
            AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            m_androidJavaObject = jo.GetStatic<AndroidJavaObject>("currentActivity");

            //SetProxy把回调代理交给Android
            var proxy = new SDKProxy(proxyClass);
            // The activity keeps this proxy to call back into C#; the name passed to the base
            // constructor is the Java interface it implements.
            m_androidJavaObject.Call("SetProxy", proxy);

            m_reflectionHelper = new AndroidJavaClass(reflectProxyClass);

            // Hiding the splash is best-effort; a failure is only logged so initialization still
            // finishes.
            try
            {
                Debug.Log("HideCustomSplash-C#");
                ExecCmd("HideCustomSplash", string.Empty);
            }
            catch (Exception e)
            {
                Debug.Log(e.ToString());
            }
        }

        public override string ExecCmd(string funcName, string jsonStr)
        {
            // Any exception, including the one thrown if Initialize has not run, yields null, the
            // same result as a Java method that returns null.
            try
            {
                //Android执行函数
                return m_androidJavaObject.Call<string>("ExecCmd", funcName, jsonStr);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public override string ExecuteReflection(string javaIn, string className, string funcName, string args)
        {
            try
            {
                //Android执行函数
                return m_reflectionHelper.CallStatic<string>(javaIn, className, funcName, args);
            }
            catch (System.Exception)
            {
                return null;
            }
        }




        /// <summary>
        /// Unity routes calls on the Java interface to public methods of this class with matching
        /// names, so renaming them breaks the callbacks.
        /// </summary>
        public class SDKProxy : AndroidJavaProxy
        {
            public SDKProxy(string javaInterface) : base(javaInterface)
            {
            }

            //与Java.Interface之间定义的接口保持一致
            //接口名必须是OnDeviceEvent与OnDeviceMessage
            public void OnDeviceEvent(string funcName, string jsonStr)
            {
                DeviceHelper.OnDeviceEvent(funcName, jsonStr);
            }

            public void OnDeviceMessage(string funcName, string jsonStr)
            {
                DeviceHelper.OnDeviceMessage(funcName, jsonStr);
            }
            
            /// <summary>
            /// Takes the same path as OnDeviceMessage.
            /// </summary>
            public void Proxy(string funcName, string jsonStr)
            {
                OnDeviceMessage(funcName, jsonStr);
            }
        }
    }

}
