/*
 * Exposes the NetworkManager singleton to Lua as a read-only Instance property. Registering
 * NetworkManagerBase as its base gives Lua access to Connect and the delegate setters.
 */
using System;
using LuaInterface;

public class NetWorkUnit_NetworkManagerWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(NetWorkUnit.NetworkManager), typeof(NetWorkUnit.NetworkManagerBase));
        L.RegVar("Instance", get_Instance, null);
        L.EndClass();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_Instance(IntPtr L)
    {
        try
        {
            ToLua.PushObject(L, NetWorkUnit.NetworkManager.Instance);
            return 1;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
