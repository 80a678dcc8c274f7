/*
 * Sync kinds: entity values 0 and 1, player values 256 and 257.
 */
namespace GameState
{
    internal enum eSyncType
    {
        ENTITY_SYNC_WALK = 0,
        ENTITY_SYNC_KICK = 1,
        PLAYER_SYNC = 256,
        PLAYER_PET_SYNC = 257,
    }
}
