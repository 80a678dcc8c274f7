namespace GameLogic
{
    public static class GlobalConst
    {
        // Animator state ids (0 idle, 1 the move state; see ActorAniNameIDs).
        public enum AnimatorState
        {
            IDLE = 0,
            RUN = ActorAniNameIDs.WALK,
        }

        // Body part names as ActorModelBuilder.GetPartName gives them.
        public static class BodyPart
        {
            public const string HP_WING = "HP_WING";
        }
    }
}
