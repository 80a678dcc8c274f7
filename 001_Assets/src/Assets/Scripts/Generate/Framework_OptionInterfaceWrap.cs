/*
 * Publishes a Lua library named OptionInterface with one function that forwards an integer array
 * to Framework.OptionInterface.
 */
using System;
using LuaInterface;

public class Framework_OptionInterfaceWrap
{
    public static void Register(LuaState L)
    {
        L.BeginStaticLibs("OptionInterface");
        L.RegFunction("SetMonsterTypesAboutTried", SetMonsterTypesAboutTried);
        L.EndStaticLibs();
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int SetMonsterTypesAboutTried(IntPtr L)
    {
        try
        {
            ToLua.CheckArgsCount(L, 1);
            // Converts the Lua table at position 1 into an int array; exactly one argument is
            // accepted.
            int[] arg0 = ToLua.CheckNumberArray<int>(L, 1);
            Framework.OptionInterface.SetMonsterTypesAboutTried(arg0);
            return 0;
        }
        catch (Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
}
