using LuaInterface;

// Registers the generated wraps with a Lua state, each under its namespace's module.
public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        L.BeginModule(null);
        Helpers_DeviceHelperWrap.Register(L);
        L.BeginModule("UnityEngine");
        UnityEngine_RectTransformUtilityWrap.Register(L);
        L.EndModule();
        L.EndModule();
    }
}
