namespace Network.Defines
{
}

namespace Network.PkgDefines
{
}
