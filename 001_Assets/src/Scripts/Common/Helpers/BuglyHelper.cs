/*
 * Routes crash-reporter setup and test crashes to a platform-specific backend. The static
 * constructor of TencentBugly runs on first use of that type. It picks BuglyForAndroid on Android
 * and BuglyForDefault elsewhere, and stores the choice in the shared static Instance; only the
 * Android choice is given Init. Every TencentBugly object then forwards each call to that one
 * Instance. On Android the calls become static calls on the Java class whose name Init received,
 * while NativeCrash calls the native Boom import; the default backend ignores every call.
 */
using System.Runtime.InteropServices;
using UnityEngine;

namespace Helpers
{
    [LuaInterface.NoToLuaAttribute]
	public class BuglyForAndroid : BuglyAbstractClass, IBugly
	{

        /// <summary>
        /// Assigned only in Init, so SetChannel, SetAppVersion, SetPackage, ANRCrash and JavaCrash
        /// need Init to have run first or they dereference a null class handle.
        /// </summary>
        static AndroidJavaClass _jc;

        [DllImport("MyC")]
        [LuaInterface.NoToLuaAttribute]
        static extern int Boom();

        public override void Init(string input)
        {
            _jc = new AndroidJavaClass (input);
            // Turned on inside Init, so it happens once for each backend that is created and
            // initialised.
            BuglyAgent.EnableExceptionHandler();
        }

        public void SetChannel(string channel)
        {
            _jc.CallStatic ("SetChannel", channel);
        }

        public void SetAppVersion(string appVersion)
        {
            _jc.CallStatic ("SetVersion", appVersion);
        }

        public void SetPackage(string package)
        {
            _jc.CallStatic ("SetPackage", package);
        }

        public void ANRCrash()
        {
            _jc.CallStatic ("testANRCrash");
        }

        public void JavaCrash()
        {
            _jc.CallStatic ("testJavaCrash");
        }

        public void NativeCrash()
        {
            // Reaches the crash through the native import declared above instead of through the
            // Java class, unlike ANRCrash and JavaCrash.
            Boom ();
        }

    }

    [LuaInterface.NoToLuaAttribute]
    public class BuglyForDefault :BuglyAbstractClass,IBugly
    {
        public void SetChannel(string channel)
        {
        }

        public void SetAppVersion(string appVersion)
        {
        }

        public void SetPackage(string package)
        {
        }

        public override void Init(string input)
        {
        }

        public void ANRCrash()
        {
        }

        public void JavaCrash()
        {
        }

        public void NativeCrash()
        {
        }
    }

    [LuaInterface.NoToLuaAttribute]
    public abstract class BuglyAbstractClass
    {
        public abstract void Init (string input);
    }

    [LuaInterface.NoToLuaAttribute]
    public class TencentBugly:IBugly
    {
        /// <summary>
        /// Shared by all TencentBugly objects; every forwarding method below reads this one field.
        /// </summary>
        public static IBugly Instance;
        private static string ActivityName;
        static TencentBugly()
        {
            ActivityName = "com.solrizo.game.TencentBugly";
            if(Application.platform == RuntimePlatform.Android)
            {
                // Init runs right after creation, so the Android backend has its Java class bound
                // before any forwarding call can reach it.
                Instance = new BuglyForAndroid();
                (Instance as BuglyAbstractClass).Init(ActivityName);
            }
            else
            {
                // The default backend is never given Init; all its methods are empty, so it needs
                // none.
                Instance = new BuglyForDefault();
            }
        }

        public void SetChannel(string channel)
        {
            Instance.SetChannel(channel);
        }

        public void SetAppVersion(string appVersion)
        {
            Instance.SetAppVersion(appVersion);
        }

        public void SetPackage(string package)
        {
            Instance.SetPackage(package);
        }

        public void ANRCrash()
        {
            Instance.ANRCrash();
        }

        public void JavaCrash()
        {
            Instance.JavaCrash();
        }

        public void NativeCrash()
        {
            Instance.NativeCrash();
        }

    }

}
