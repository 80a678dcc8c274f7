/*
 * Animator states, with run set to the walk animation id, and a body-part name string.
 */
namespace GameLogic
{
    public static class GlobalConst
    {
        public enum AnimatorState
        {
            IDLE = 0,
            RUN = ActorAniNameIDs.WALK,
        }

        public static class BodyPart
        {
            public const string HP_WING = "HP_WING";
        }
    }
}
