/*
 * Named integer codes, two of them negative and one positive.
 */
namespace NetWorkUnit
{
    public enum monster_def
    {
        P_MONSTER_TYPE = -400,
        P_PET_COLOR = -8,
        P_MONSTER_WEAPON = 54,
    }
}
