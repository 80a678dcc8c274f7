/*
 * Named integer codes in actor_def. P_MAX_MP is an alias of P_MAXMP, both 14, so the two names are
 * interchangeable.
 */
namespace NetWorkUnit
{
    public enum actor_def
    {
        P_HP = 8,
        P_MP = 10,
        P_MAXHP = 12,
        P_MAXMP = 14,
        P_MAX_MP = P_MAXMP,
        P_STATE = 47,
        P_STAND_POINT = 49,
        P_WEAPON = 51,
        P_MOUNT = 52,
        P_HAIR_MODEL = 53,
        P_PK_MOD = 54,
        P_WING = 56,
        P_GEM = 57,
        P_GUILD_ID = 68,
        P_TEAM_ID = 69,
        P_SOCIAL = 70,
        P_ACTOR_STATE = 78,
        P_FIGHT_VALUE = 87,
        P_SHOW_INFO = 95,
        P_PK_VALUE = 101,
        P_HALO = 108,
        P_RUNE = 109,
    }
}
