public interface IAnimationStateEvents
{
    ActorStateMachineControllerBase.MonoOnEndOfAnimation monoOnEndOfAnimation { get; }
}
