// Namespaces of the network definitions that the Lua data props, the world and the skill helpers
// import and that no file of the project declares.
namespace Network.Defines
{
}

namespace Network.PkgDefines
{
}
