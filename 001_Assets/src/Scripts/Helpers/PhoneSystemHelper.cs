/*
 * Device info interface: ROM and RAM total and free space, plus IMEI; kept out of Lua binding.
 */
using LuaInterface;
using Framework;

namespace Helpers
{
    [NoToLuaAttribute]
    public interface IPhoneNative
    {
        long GetROMTotalSpace();
        long GetROMFreeSpace();
        long GetRAMTotalSpace();
        long GetRAMFreeSpace();
        string GetIMEI();
    }
}
