/*
 * Asks the Android side to restart the app: it gets an object from the Java class's static
 * GetStance and calls doRestart on it with 2000. Other platforms only get a player notification.
 */
using UnityEngine;

namespace Helpers
{
    public static class RebootHelper
    {
        public static void Reboot()
        {
            RuntimePlatform platform = Application.platform;
            switch (platform)
            {
                case RuntimePlatform.Android:
                    {
                        using (AndroidJavaClass jc = new AndroidJavaClass("j1.JF9"))
                        {
                            // Both Java handles are disposed by the using blocks once doRestart
                            // returns.
                            using (AndroidJavaObject jo = jc.CallStatic<AndroidJavaObject>("GetStance"))
                            {
                                jo.Call("doRestart", 2000);
                            }
                        }
                    }
                    break;
                default:
                    Framework.GameInterface.SendPlayerNotify("Reboot只对Android有效");
                    break;
            }


        }
    }
}
