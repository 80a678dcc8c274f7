/*
 * Pet constants, where CONST_ACTION_ID_IDLE is action id 1.
 */
namespace GameLogic
{
    public static class PetConstSet
    {
        public const int CONST_ACTION_ID_IDLE = 1;
    }
}
