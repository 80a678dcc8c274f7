/*
 * Named integer codes; several share their values with actor_def.
 */
namespace NetWorkUnit
{
    public enum creature_def
    {
        P_LEVEL = 7,
        P_HP = 8,
        P_SPEED = 11,
        P_MAXHP = 12,
        P_STATE = 47,
        P_MODELID = 48,
    }
}
