/*
 * States of an attachment, numbered 0 to 6 in declared order from eNone to eRemove.
 */
namespace ActorSystem
{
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
