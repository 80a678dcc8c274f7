// The game state's caches' namespace, which entity modules import.
namespace GameState.Cache
{
}
