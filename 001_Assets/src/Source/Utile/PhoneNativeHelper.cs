using LuaInterface;
using UnityEngine;

namespace Helpers
{
    [NoToLua]
    public class PhoneNativeHelperAndroid : IPhoneNative
    {
        static string jc1Name = "com.solrizo.game.ToolActivity";

        static AndroidJavaClass jc1 = null;

        public PhoneNativeHelperAndroid()
        {
            jc1 = new AndroidJavaClass(jc1Name);
        }

        public long GetROMTotalSpace()
        {
#if UNITY_EDITOR
            return 0;
#else
           return jc1.CallStatic<long>("GetROMTotalSpace");
#endif
        }

        public long GetROMFreeSpace()
        {
#if UNITY_EDITOR
            return 0;
#else
            return jc1.CallStatic<long>("GetROMFreeSpace");
#endif
        }

        public long GetRAMTotalSpace()
        {
#if UNITY_EDITOR
            return 0;
#else
            return jc1.CallStatic<long>("GetRAMTotalSpace");
#endif
        }

        public long GetRAMFreeSpace()
        {
#if UNITY_EDITIOR
            return 0;
#else
            return jc1.CallStatic<long>("GetRAMFreeSpace");
#endif
        }

        public string GetIMEI()
        {
#if UNITY_EDITIOR
            return null;
#else
            return jc1.CallStatic<string>("GetIMEI");
#endif
        }
    }



    [NoToLua]
    public class PhoneNativeHelperDefault : IPhoneNative
    {
        public long GetROMTotalSpace()
        {
            return 0;
        }
        public long GetROMFreeSpace()
        {
            return 0;
        }
        public long GetRAMTotalSpace()
        {
            return 0;
        }
        public long GetRAMFreeSpace()
        {
            return 0;
        }
        public string GetIMEI()
        {
            return string.Empty;
        }
    }


    [NoToLua]
    public class PhoneNativeHelperManager : IPhoneNative
    {
        private PhoneNativeHelperManager()
        {
            RuntimePlatform platform = Application.platform;
            
            if (platform == RuntimePlatform.Android)
            {
                _instance = new PhoneNativeHelperAndroid();
            }
            else
            {
                _instance = new PhoneNativeHelperDefault();
            }
        }

        public long GetROMTotalSpace()
        {
            return _instance.GetROMTotalSpace();
        }

        public long GetROMFreeSpace()
        {
            return _instance.GetROMFreeSpace();
        }

        public long GetRAMTotalSpace()
        {
            return _instance.GetRAMTotalSpace();
        }

        public long GetRAMFreeSpace()
        {
            return _instance.GetRAMFreeSpace();
        }

        public string GetIMEI()
        {
            return _instance.GetIMEI();
        }

        private IPhoneNative _instance;

        public static readonly PhoneNativeHelperManager Instance = new PhoneNativeHelperManager();
    }
}
