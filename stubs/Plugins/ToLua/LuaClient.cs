// Stand-in for ToLua's LuaClient (plug-in not available here): called members only. Owns the main LuaState; the game derives from it.
using LuaInterface;
using UnityEngine;

public class LuaClient : MonoBehaviour
{
    public static LuaClient Instance
    {
        get;
        protected set;
    }

    protected LuaState luaState = null;

    protected virtual void Awake()
    {
        Instance = this;
        Init();
    }

    protected virtual void Init()
    {
        luaState = new LuaState();
        OpenLibs();
        luaState.LuaSetTop(0);
        Bind();
        LoadLuaFiles();
    }

    protected virtual void OpenLibs()
    {
    }

    // Registers the C# classes that Lua may use (the game's binder and delegate factory).
    protected virtual void Bind()
    {
    }

    protected virtual void LoadLuaFiles()
    {
        OnLoadFinished();
    }

    protected virtual void OnLoadFinished()
    {
        luaState.Start();
        StartMain();
    }

    protected virtual void StartMain()
    {
        luaState.DoFile("Main.lua");
        CallMain();
    }

    protected void CallMain()
    {
        LuaFunction main = luaState.GetFunction("Main");
        if (main != null)
        {
            main.Call();
            main.Dispose();
        }
    }

    public virtual void Destroy()
    {
        if (luaState != null)
        {
            LuaState state = luaState;
            luaState = null;
            state.Dispose();
        }
        if (Instance == this)
        {
            Instance = null;
        }
    }

    protected virtual void OnDestroy()
    {
        Destroy();
    }

    protected virtual void OnApplicationQuit()
    {
        Destroy();
    }

    public static LuaState GetMainState()
    {
        return Instance == null ? null : Instance.luaState;
    }
}
