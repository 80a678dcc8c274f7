// Stand-in for the script-object interfaces of the game's ToLua build (plug-in not available here): called members only. LuaFunction is an IScriptFunction; the game's Lua method tables are the key objects.
using System;

namespace UnityCommon
{
    // A script function called with arguments pushed one by one.
    public interface IScriptFunction : IDisposable
    {
        void BeginPCall();
        void PCall();
        void EndPCall();
        void Push(object o);
        void Push(bool b);
        void Push(int n);
        void Push(uint n);
        void Push(long n);
        void Push(ulong n);
        void Push(double d);
        void Push(string s);
        void Push(IScriptIntKeyObject o);
        void Push(IScriptStringKeyObject o);
    }

    // A script table whose methods are called by index.
    public interface IScriptIntKeyObject : IDisposable
    {
        void PushSelf();
        bool Callable(int index);
        bool Call(int index);
    }

    // A script table whose methods are called by name.
    public interface IScriptStringKeyObject : IDisposable
    {
        void PushSelf();
        IScriptFunction GetFunction(string name);
        bool Call(string name);
        bool Call<T0>(string name, T0 arg0);
        bool Call<T0, T1>(string name, T0 arg0, T1 arg1);
        bool Call<T0, T1, T2>(string name, T0 arg0, T1 arg1, T2 arg2);
        bool Call<T0, T1, T2, T3>(string name, T0 arg0, T1 arg1, T2 arg2, T3 arg3);
        bool Call<T0, T1, T2, T3, T4>(string name, T0 arg0, T1 arg1, T2 arg2, T3 arg3, T4 arg4);
    }
}
