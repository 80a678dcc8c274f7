/*
 * Move mode enum whose run value is the animator's run value.
 */
using ActorSystem;

namespace GameState.Command
{
    public static class CommandMove
    {
        public enum MoveMode
        {
            Run = eAnimatorEnum.Run,
        }
    }
}
