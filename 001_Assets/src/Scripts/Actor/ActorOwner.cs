/*
 * Contract an actor owner implements to report whether its state is moving.
 */
namespace UnityCommon
{
    public interface ActorOwner
    {
        bool StateIsMoving();
    }
}
