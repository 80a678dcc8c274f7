/*
 * Crash reporter interface that sets channel, version and package and can raise ANR, Java or
 * native crashes; excluded from Lua binding.
 */
using LuaInterface;
using UnityEngine;
using Debugger;
using Framework;

namespace Helpers
{
    [NoToLuaAttribute]
    public interface IBugly
    {
        void SetChannel(string channel);
        void SetAppVersion(string appVersion);
        void SetPackage(string package);

        void ANRCrash();
        void JavaCrash();
        void NativeCrash();
    }
}
