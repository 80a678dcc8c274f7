/*
 * Static holder for a nested state-type enum whose one member, MONSTER_OFFLINE, is 64.
 */
namespace ProtoTable
{
    public static class UnitTable
    {
        public enum eStateType
        {
            MONSTER_OFFLINE = 64,
        }
    }
}
