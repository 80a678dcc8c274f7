/*
 * Mirrors every GlobalEventType member into Lua as a constant named after the member and holding
 * its integer value.
 */
using System;
using LuaInterface;

public class GameCore_GlobalEventTypeWrap
{
    public static void Register(LuaState L)
    {
        L.BeginEnum(typeof(GameCore.GlobalEventType));
        foreach (GameCore.GlobalEventType value in Enum.GetValues(typeof(GameCore.GlobalEventType)))
        {
            L.RegConstant(value.ToString(), (int)value);
        }
        L.EndEnum();
    }
}
