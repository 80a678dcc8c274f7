/*
 * Team type enum whose sole member, TT_DromedaryViper, is fixed at 3.
 */
namespace ConfigData
{
    public enum eTeamType
    {
        TT_DromedaryViper = 3,
    }
}
