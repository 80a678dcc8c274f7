namespace GameState.Cache
{
}
