using ActorSystem;

namespace GameState.Command
{
    public static class CommandMove
    {
        // How a walk command moves: the animator state it plays.
        public enum MoveMode
        {
            Run = eAnimatorEnum.Run,
        }
    }
}
