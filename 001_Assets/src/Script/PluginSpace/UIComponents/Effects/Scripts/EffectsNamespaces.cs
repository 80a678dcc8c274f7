namespace Priveza
{
}

namespace Rennolia.Game
{
}
