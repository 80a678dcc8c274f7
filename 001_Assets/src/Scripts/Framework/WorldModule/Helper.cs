// The helpers' namespace, which the world module and the skill definitions import.
namespace Helper
{
}
