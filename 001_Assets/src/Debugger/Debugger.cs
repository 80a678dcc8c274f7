// The game's debugging helpers' namespace, which many files import.
namespace Debugger
{
}
