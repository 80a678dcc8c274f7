// Implemented by the component beside an Animator that wants to hear when a state's animation ends
// (the state machine behaviours look it up on the animator's GameObject).
public interface IAnimationStateEvents
{
    ActorStateMachineControllerBase.MonoOnEndOfAnimation monoOnEndOfAnimation { get; }
}
