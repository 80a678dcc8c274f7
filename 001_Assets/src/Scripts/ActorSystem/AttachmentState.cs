namespace ActorSystem
{
    // Life of an attachment slot: loading its model, loaded, shown on the actor, hidden, parked, or taken off the actor.
    public enum AttachmentState
    {
        eNone,
        eLoading,
        eLoadFinish,
        eInActive,
        eActive,
        eHide,
        eRemove,
    }
}
