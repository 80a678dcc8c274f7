namespace ActorSystem
{
    // Life of an attachment slot: loading its model, loaded, shown on the actor, hidden, or parked.
    public enum AttachmentState
    {
        eNone,
        eLoading,
        eLoadFinish,
        eInActive,
        eActive,
        eHide,
    }
}
