/*
 * Enums for game mode names, Lua application events and scene map types; LuaAppEvent.Max is 5, its
 * event count.
 */
namespace GameState
{
    public enum GameModeName
    {
        none,
        arpg,
        home,
        explore,
    }

    public enum LuaAppEvent
    {
        onQuitApplication,
        onAppPause,
        onAppResume,
        onAppStart,
        onEvent,
        Max,
    }

    public enum SceneMapType
    {
        eNone,
        eMainCity,
        ePVE_Single,
        ePVE_Multi,
        ePVP,
        eAreana,
    }
}
